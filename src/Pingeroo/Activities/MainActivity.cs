/*
 * Main screen. The user enters a host and presses Go to ping it through PingUtil, and each reply
 * or failure is appended to an on-screen log. Go is disabled while a ping is in flight, and either
 * PingUtil event enables it again after being marshalled onto the UI thread. The activity also
 * connects to in-app billing and fills AppCtx's purchase and product lists. It shows a banner ad
 * unless AppCtx.IsPremium, and its menu leads to bookmarks, settings, about or the premium
 * purchase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Gms.Ads;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Xamarin.InAppBilling;
using Xamarin.ActionbarSherlockBinding.App;

using TorlaLia.CustomObjects;
using TorlaLia.NetUtils;

namespace TorlaLia
{
	[Activity(Label = "Pingeroo", Icon = "@drawable/ic_launcher")]
	public class MainActivity : SherlockActivity, IDialogInterfaceOnDismissListener
	{
		private AdView _bannerad = null;
		private Button _btnGo;
		private Button _btnBookmark;
		private EditText _txtHost;
		private TextView _txtConsole;

		private int _pingTimeout = Const.DEFAULT_PING_TIMEOUT;

		private int _backPressed = 0;
		private string _appKey = "";
		private InAppBillingServiceConnection _serviceConnection;
		private List<Product> _products = new List<Product>();

		/// <summary>
		/// Shares the "UserInfo" file with SettingsActivity and AppCtx; it holds the ping timeout
		/// and the "Reg" premium flag.
		/// </summary>
		private ISharedPreferences prefs = Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);

		protected override void OnCreate(Bundle bundle)
		{
			_appKey = InAppBilling.Utilities.Security.Unify(new string[] {
				"<BILLING_KEY_PART_1>",
				"<BILLING_KEY_PART_2>",
				"<BILLING_KEY_PART_3>",
				"<BILLING_KEY_PART_4>"
			}, new int[] { 3, 1, 0, 2 });

			_serviceConnection = new InAppBillingServiceConnection(this, _appKey);
			_serviceConnection.OnConnected += _serviceConnection_OnConnected;
			// Connecting is asynchronous, so the purchase handler is only attached once
			// OnConnected fires.
			_serviceConnection.Connect();

			// The theme has to be set before base.OnCreate for it to apply to the window.
			SetTheme(Resource.Style.Theme_Day);

			base.OnCreate (bundle);

			SupportActionBar.SetDisplayShowTitleEnabled(false);
			SetContentView (Resource.Layout.main);

			//pull out the stuffs
			_btnGo = FindViewById<Button> (Resource.Id.btnGo);
			_btnBookmark = FindViewById<Button>(Resource.Id.btnBookmark);
			_txtHost = FindViewById<EditText>(Resource.Id.txtHost);			
			_txtConsole = FindViewById<TextView>(Resource.Id.txtConsole);
			_txtConsole.Text = "> ready\r\n";

			// Falls back to the default of 5 when Settings has never saved a value.
			_pingTimeout = prefs.GetInt(Const.PING_TIMEOUT, Const.DEFAULT_PING_TIMEOUT);

			// Set when BookmarksActivity starts this screen with a chosen bookmark's host.
			if (!string.IsNullOrEmpty(Intent.GetStringExtra("Host")))
				_txtHost.Text = Intent.GetStringExtra("Host");

			_txtConsole.LongClick += (sender, e) => {
				AlertDialog.Builder builder = new AlertDialog.Builder(this);
				builder.SetTitle("Confirm");
				builder.SetMessage("Are you sure you wish to clear the log?");
				builder.SetPositiveButton("Yes", (s, x) => { 
					_txtConsole.Text = string.Empty;
				});
				builder.SetNeutralButton("No", (s, x) => {});
				builder.Show();
			};

			// These handlers sit on a shared singleton and are removed in OnDestroy, so a
			// destroyed activity is not called back.
			PingUtil.Instance.PingFailed += Instance_PingFailed;
			PingUtil.Instance.PingReply += Instance_PingReply;

			_btnBookmark.Click += (sender, e) => {
				var trans = FragmentManager.BeginTransaction();
				var dialog = new Dialog_Bookmark { Bookmark = new Bookmark { Host = _txtHost.Text } };
				dialog.Show (trans, "New Bookmark");
			};

			_btnGo.Click += (sender, e) => {
				// Disabling Go first means no second ping can start until a reply or failure
				// handler enables it again.
				if(_validate()) {
                    _handleButton (false);
					_writeToConsole(string.Format("> ping {0}", _txtHost.Text));
					PingUtil.Instance.Ping(_txtHost.Text, _pingTimeout);
				}
			};

			// Premium users get no ad view, which leaves _bannerad null; OnResume and OnPause
			// check for that.
			if (!AppCtx.IsPremium) {
				_bannerad = AdWrapper.ConstructStandardBanner(this, AdSize.SmartBanner, "<ADMOB_BANNER_UNIT_ID>");
				_bannerad.CustomBuild();

				LinearLayout layout = FindViewById<LinearLayout> (Resource.Id.llAds);
				layout.AddView (_bannerad);
			}
		}

		/// <summary>
		/// Hides the ad area and persists "Reg" so IsPremium stays true across restarts. Recreate
		/// then rebuilds the screen and menu without the ad and without Remove Ads.
		/// </summary>
		void BillingHandler_OnProductPurchased (int response, Purchase purchase, string purchaseData, string purchaseSignature)
		{
			_bannerad = null;
			LinearLayout layout = FindViewById<LinearLayout> (Resource.Id.llAds);
			layout.Visibility = ViewStates.Gone;
			var editor = prefs.Edit();
			editor.PutBoolean("Reg", true);
			editor.Commit();
			AppCtx.Purchased.Add (purchase);
			Recreate ();
		}

		/// <summary>
		/// Runs once billing connects. It records existing purchases and the premium product's
		/// details, which IsPremium and the Remove Ads item rely on.
		/// </summary>
		async void _serviceConnection_OnConnected ()
		{
			_serviceConnection.BillingHandler.OnProductPurchased += BillingHandler_OnProductPurchased;

			IList<Purchase> purchases = _serviceConnection.BillingHandler.GetPurchases ("inapp");
			IList<Product> remoteproducts = await _serviceConnection.BillingHandler.QueryInventoryAsync (new List<string> () { "pingeroo_premium_paid" }, "inapp");
			foreach (Purchase p in purchases)
				AppCtx.Purchased.Add (p);
			foreach (Product p in remoteproducts)
				AppCtx.Products.Add (p);
		}
		
		/// <summary>
		/// The counter is only reset on the second press. The first press shows a toast, and the
		/// next press goes to the home screen, however much later it comes.
		/// </summary>
		public override void OnBackPressed ()
		{
            _backPressed++;
			if (_backPressed == 2) 
			{
				_backPressed = 0;
				Intent intent = new Intent ("android.intent.action.MAIN");
				intent.AddCategory ("android.intent.category.HOME");
				StartActivity (intent);
			} else 
				Toast.MakeText (this, "Press Back Again to Exit", ToastLength.Short).Show ();
		}

		/// <summary>
		/// IDs 0 to 3 are matched in OnOptionsItemSelected, and Remove Ads (2) is left out for
		/// premium users.
		/// </summary>
		public override bool OnCreateOptionsMenu(Xamarin.ActionbarSherlockBinding.Views.IMenu menu)
		{
			menu.Add(0, 0, 0, "Bookmarks");
			menu.Add(0, 1, 0, "Settings");
            if (!AppCtx.IsPremium)
				menu.Add(0, 2, 0, "Remove Ads");
            menu.Add(0, 3, 0, "About");

			return base.OnCreateOptionsMenu(menu);
		}

		void IDialogInterfaceOnDismissListener.OnDismiss(IDialogInterface dialog) {}

		public override bool OnOptionsItemSelected(Xamarin.ActionbarSherlockBinding.Views.IMenuItem item)
		{
			switch (item.ItemId)
			{
			case 0:
				StartActivity (typeof(BookmarksActivity));
				return true;
			case 1:
				StartActivity (typeof(SettingsActivity));
				return true;
			case 2:
				// If the premium product was not loaded from inventory, BuyProduct receives an
				// empty Product.
				Product productToBuy = new Product();
				foreach (Product p in AppCtx.Products)
				{
					if (p.ProductId == "pingeroo_premium_paid")
					{
						productToBuy = p;
						break;
					}
				}
				_serviceConnection.BillingHandler.BuyProduct(productToBuy);
				return true;
			case 3:
				StartActivity (typeof(AboutActivity));
				return true;
			default:
				return base.OnOptionsItemSelected(item);
			}
		}

		protected override void OnActivityResult (int requestCode, Result resultCode, Intent data)
		{
			// Passes the purchase screen's result on so the billing handler can complete the
			// purchase.
			_serviceConnection.BillingHandler.HandleActivityResult (requestCode, resultCode, data);
		}

		protected override void OnResume ()
		{
			// Read again so a timeout changed in SettingsActivity takes effect on return.
			_pingTimeout = prefs.GetInt(Const.PING_TIMEOUT, Const.DEFAULT_PING_TIMEOUT);

			if (!AppCtx.IsPremium && _bannerad != null)
				_bannerad.Resume ();

			base.OnResume ();
		}

		protected override void OnPause ()
		{
			if (!AppCtx.IsPremium && _bannerad != null)
				_bannerad.Pause ();

			base.OnPause ();
		}

		protected override void OnDestroy ()
		{
			if (_serviceConnection != null)
				_serviceConnection.Disconnect ();

			PingUtil.Instance.PingFailed -= Instance_PingFailed;
			PingUtil.Instance.PingReply -= Instance_PingReply;

			base.OnDestroy ();
		}
		
		private void _handleButton (bool enable)
		{
			_btnGo.Enabled = enable;
		}	

		/// <summary>
		/// The log shows lines such as "&gt; 23ms | TTL=57 | 32b", where the last figure is the
		/// reply buffer length in bytes.
		/// </summary>
		void Instance_PingReply (System.Net.NetworkInformation.PingReply pr, EventArgs e)
		{
			RunOnUiThread (() => 
			{
				_writeToConsole (string.Format ("> reply from {0}\r\n> {1}ms | TTL={2} | {3}b", 
				                                pr.Address, 
				                                pr.RoundtripTime, 
				                                pr.Options.Ttl, 
				                                pr.Buffer.Length));

				_handleButton (true);
			});
		}

		void Instance_PingFailed (string error, EventArgs e)
		{
			RunOnUiThread (() => 
			{
				_writeToConsole (string.Format ("> failure: {0}", error));
				_handleButton(true);
			});
		}

		protected void _writeToConsole (string text)
		{
			_txtConsole.Append (text + "\r\n");
		}

		private bool _validate ()
		{
			bool valid = true;

			// Input that is only whitespace counts as empty, and a valid entry clears any earlier
			// error.
			if (string.IsNullOrEmpty (_txtHost.Text.Trim ())) 
			{
				valid = false;
				_txtHost.Error = string.Format ("Please enter a {0}", _txtHost.Hint);
			} else 
				_txtHost.SetError ((string)null, null);

			return valid;
		}
	}
}
