/*
 * Lets the user edit the ping timeout and saves it to the shared "UserInfo" preferences when Back
 * is pressed. Const holds the preference key and its default of 5.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;

using Xamarin.ActionbarSherlockBinding.App;

namespace TorlaLia
{
	[Activity (Label = "Pingeroo Settings")]			
	public class SettingsActivity : SherlockActivity
	{
		private ISharedPreferences _prefs = Application.Context.GetSharedPreferences ("UserInfo", FileCreationMode.Private);

		protected override void OnCreate (Bundle bundle)
		{
			SetTheme (Resource.Style.Theme_Day);

			base.OnCreate (bundle);

			SetContentView (Resource.Layout.settings);

			EditText txtPingTimeout = FindViewById<EditText> (Resource.Id.txtPingTimeout);
			txtPingTimeout.Text = _prefs.GetInt (Const.PING_TIMEOUT, Const.DEFAULT_PING_TIMEOUT).ToString ();
		}

		public override void OnBackPressed ()
		{
			EditText txtPingTimeout = FindViewById<EditText> (Resource.Id.txtPingTimeout);
			int timeout = 0;
			// Only whole numbers above zero are saved. Input such as "0", "-3" or "abc" leaves the
			// stored value unchanged, and the screen still closes.
			if (Int32.TryParse (txtPingTimeout.Text, out timeout) && timeout > 0)
			{
				ISharedPreferencesEditor editor = _prefs.Edit();
				editor.PutInt(Const.PING_TIMEOUT, timeout);
				editor.Commit();
			}

			base.OnBackPressed ();
		}
	}

	public static class Const
	{
		public const string PING_TIMEOUT = "PingTimeout";
		public const int DEFAULT_PING_TIMEOUT = 5;
	}
}
