/*
 * Drives Pingeroo through the text-mode device: xUnit builds a fresh instance for each test, whose
 * constructor relaunches the app, and each test sends user commands and checks the printed screen
 * text. Preferences, bookmarks and AppCtx.Purchased outlive a single test. So the constructor
 * records the timeout, the Reg flag and the existing bookmark IDs, and Dispose writes those values
 * back, empties Purchased and deletes only the bookmarks the test added.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content;
using Stubs;
using TorlaLia.CustomObjects;
using TorlaLia.NetUtils;
using Xamarin.InAppBilling;
using Xunit;

namespace TorlaLia.Tests
{
	public class AppTests : IDisposable
	{
		/// <summary>
		/// The stub keeps one Preferences object per name, so this is the same "UserInfo" object
		/// that any other caller of that name gets, with unsaved Put calls visible too.
		/// </summary>
		readonly ISharedPreferences _prefs = Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
		readonly int _timeout;
		readonly bool _reg;
		readonly string _launch;
		readonly int[] _bookmarkIds;

		public AppTests()
		{
			// The defaults 5 and false apply only when the key was never stored; whatever is read
			// here is committed again in Dispose.
			_timeout = _prefs.GetInt("PingTimeout", 5);
			_reg = _prefs.GetBoolean("Reg", false);
			_launch = Device.Launch();
			// These are the IDs present before the test, and Dispose deletes any bookmark whose ID
			// is not among them.
			_bookmarkIds = API.Instance.GetAllBookmarks().Select(b => b.ID).ToArray();
		}

		public void Dispose()
		{
			_prefs.Edit().PutInt("PingTimeout", _timeout).PutBoolean("Reg", _reg).Commit();
			AppCtx.Purchased.Clear();
			foreach (var bookmark in API.Instance.GetAllBookmarks().Where(b => !_bookmarkIds.Contains(b.ID)).ToList())
				API.Instance.DeleteBookmark(bookmark.ID);
		}

		/// <summary>
		/// ToList makes every command run in order; only the screen printed after the last one is
		/// returned, and earlier output is dropped.
		/// </summary>
		static string Run(params string[] commands) => commands.Select(Device.Run).ToList().Last();
		/// <summary>
		/// ListView's Line writes "[i] " before each row, so "[1] aa-test | localhost" gives "1";
		/// with no match the group value is an empty string.
		/// </summary>
		static string Row(string screen, string name) => Regex.Match(screen, @"\[(\d+)\] " + name).Groups[1].Value;
		/// <summary>
		/// A field-like event keeps its handlers in a private field of the same name, so this also
		/// reads an event's delegate, as well as plain fields such as _pingTimeout.
		/// </summary>
		static object Field(object target, string name) => target.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(target);

		[Fact]
		public void LaunchCreatesTheBookmarkTableAndOpensMain()
		{
			Assert.NotEmpty(API._conn.GetTableInfo("Bookmark"));
			Assert.StartsWith("== Pingeroo ==", _launch);
			// The ad banner row comes straight after the console's "> ready", so ads show at
			// launch.
			Assert.Contains("txtConsole: > ready\nad banner", _launch);
		}

		[Fact]
		public void GoChecksTheHostThenShowsThePingReply()
		{
			var screen = Run("tap btnGo");
			// An empty host puts an error on txtHost, and no ping line is written.
			Assert.Contains("txtHost:  (error: Please enter a Host)", screen);
			Assert.DoesNotContain("> ping", screen);
			Assert.Contains("> ping localhost\nad banner", Run("type txtHost localhost", "tap btnGo"));
			// Go stays disabled until the reply has been handled. The reply appears only after
			// wait, which runs the work posted from the ping task.
			Assert.Contains("btnGo: Go (disabled)", Device.Screen());
			screen = Run("wait");
			// The second reply line is indented by two spaces because TextView's Line indents
			// continuation lines; 32b is the size of the buffer PingUtil sends.
			Assert.Matches(@"> reply from 127\.0\.0\.1\n  > \d+ms \| TTL=\d+ \| 32b\n", screen);
			Assert.Contains("btnGo: Go\n", screen);
		}

		[Fact]
		public void GoShowsWhyAHostCannotBePinged()
		{
			// A host under the .invalid domain never resolves, so this ping always ends in a
			// failure line, and Go must be enabled again afterwards.
			var screen = Run("type txtHost no.such.host.invalid", "tap btnGo", "wait");
			Assert.Contains("> failure: ", screen);
			Assert.Contains("btnGo: Go\n", screen);
		}

		[Fact]
		public void HoldingTheConsoleAsksBeforeClearingIt()
		{
			Assert.Contains("-- Confirm: Are you sure you wish to clear the log? [Yes] [No]", Run("hold txtConsole"));
			Assert.Contains("txtConsole: > ready", Run("press No"));
			// After Yes the console is empty, so its line ends right after the field name.
			Assert.Contains("txtConsole: \n", Run("hold txtConsole", "press Yes"));
		}

		[Fact]
		public void BookmarkSavesTheCurrentHost()
		{
			// The dialog opens with the main screen's host copied into txtBookmarkHost and an
			// empty name.
			Assert.Contains("-- dialog --\ntxtName: \ntxtBookmarkHost: localhost\n", Run("type txtHost localhost", "tap btnBookmark"));
			Assert.DoesNotContain("-- dialog --", Run("type txtName home", "tap btnBookmarkSave"));
			Assert.Contains(API.Instance.GetAllBookmarks(), b => b.Name == "home" && b.Host == "localhost");
		}

		[Fact]
		public void BookmarkRefusesAnEmptyNameOrHost()
		{
			Assert.Contains("txtName:  (error: Please enter a Name)", Run("type txtHost localhost", "tap btnBookmark", "tap btnBookmarkSave"));
			// "type" with no text sets txtBookmarkHost to an empty string. Neither refusal may add
			// a bookmark.
			Assert.Contains("txtBookmarkHost:  (error: Please enter a Host)", Run("type txtName home", "type txtBookmarkHost", "tap btnBookmarkSave"));
			Assert.Equal(_bookmarkIds.Length, API.Instance.GetAllBookmarks().Count());
		}

		[Fact]
		public void BookmarksAreListedByNameOpenedAndDeleted()
		{
			// These are saved through the API rather than the UI. zz is inserted before aa, so the
			// order check proves the list is sorted by name, not by insertion.
			API.Instance.SaveBookmark(new Bookmark { Name = "zz-test", Host = "no.such.host.invalid" });
			API.Instance.SaveBookmark(new Bookmark { Name = "aa-test", Host = "localhost" });
			var screen = Run("menu Bookmarks");
			Assert.True(screen.IndexOf("aa-test | localhost") < screen.IndexOf("zz-test | no.such.host.invalid"));
			Assert.Contains("delete the selected Bookmark?", Run("hold-item " + Row(screen, "aa-test")));
			Assert.Contains("aa-test", Run("press No"));
			// The old screen's row index is still valid here because No changed nothing.
			screen = Run("hold-item " + Row(screen, "aa-test"), "press Yes");
			Assert.DoesNotContain("aa-test", screen);
			Assert.DoesNotContain(API.Instance.GetAllBookmarks(), b => b.Name == "aa-test");
			// The index is read again from the screen taken after the deletion, because removing
			// aa-test can shift zz-test's row. Tapping a row returns to the main screen with its
			// host filled in.
			Assert.Contains("== Pingeroo ==\ntxtHost: no.such.host.invalid", Run("item " + Row(screen, "zz-test")));
		}

		[Fact]
		public void SettingsSavesTheTimeoutOnBack()
		{
			Assert.Contains("txtPingTimeout: 5", Run("menu Settings"));
			Assert.Contains("== Pingeroo ==", Run("type txtPingTimeout 2", "back"));
			Assert.Equal(2, _prefs.GetInt("PingTimeout", 0));
			// Top is internal, so it is read by reflection; the main activity's own _pingTimeout
			// must hold 2 after back, not only the preferences.
			Assert.Equal(2, Field(typeof(Activity).GetProperty("Top", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null), "_pingTimeout"));
			Assert.Contains("txtPingTimeout: 2", Run("menu Settings"));
		}

		[Fact]
		public void SettingsRefusesATimeoutThatIsNotPositive()
		{
			// Neither 0 nor a non-number may be stored, so the value read with default 5 must
			// still be 5.
			Run("menu Settings", "type txtPingTimeout 0", "back", "menu Settings", "type txtPingTimeout abc", "back");
			Assert.Equal(5, _prefs.GetInt("PingTimeout", 5));
		}

		[Fact]
		public void AboutShowsTheAppName()
		{
			Assert.Contains("== About ==\nPingeroo", Run("menu About"));
			Assert.Contains("== Pingeroo ==", Run("back"));
		}

		[Fact]
		public void RemoveAdsBuysNothingWithoutTheStore()
		{
			Assert.Contains("menu: Bookmarks, Settings, Remove Ads, About", Run("menu"));
			var screen = Run("menu Remove Ads");
			// The stub store only prints that nothing was bought, so the banner stays.
			Assert.Contains("pingeroo_premium_paid was not bought", screen);
			Assert.Contains("ad banner", screen);
		}

		[Fact]
		public void APurchaseRemovesTheAdsForGood()
		{
			// Counting the PingReply handlers before and after the purchase checks that handling
			// it adds no further handler.
			var listeners = ((Delegate)Field(PingUtil.Instance, "PingReply")).GetInvocationList().Length;
			// This raises OnProductPurchased with response 0, as a finished store purchase would.
			InAppBillingHandler.Current.CompletePurchase("pingeroo_premium_paid");
			Assert.Equal(listeners, ((Delegate)Field(PingUtil.Instance, "PingReply")).GetInvocationList().Length);
			var screen = Run("menu");
			Assert.Contains("menu: Bookmarks, Settings, About\n", screen);
			Assert.DoesNotContain("ad banner", screen);
			Assert.True(_prefs.GetBoolean("Reg", false));
			// Emptying the in-memory list leaves only the stored Reg flag, so the fresh launch
			// below must hide the banner because of that flag alone.
			AppCtx.Purchased.Clear();
			Assert.DoesNotContain("ad banner", Device.Launch());
		}

		[Fact]
		public void BackTwiceLeavesTheApp()
		{
			// The first back only shows a toast. The second one leaves the app, and the device
			// then prints nothing but "(left the app)".
			Assert.Contains("toast: Press Back Again to Exit\n== Pingeroo ==", Run("back"));
			Assert.Equal("(left the app)\n", Run("back"));
		}
	}
}
