/*
 * Shows and saves the ping timeout kept in the app's private "UserInfo" preferences. OnCreate
 * finds the text box before loading the stored value into it, and OnDestroy writes the box back
 * when the activity closes.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Widget;
using Android.Views;

namespace TorlaLia
{
    [Activity(Label = "SettingsActivity")]
    public class SettingsActivity : Activity
    {
        EditText _txtPingTimeout;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.settings);

            _txtPingTimeout = FindViewById<EditText>(Resource.Id.txtPingTimeout);
            _load();
        }
        protected override void OnDestroy()
        {
            _save();
            base.OnDestroy();
        }

        private void _load()
        {
            var myPrefs = Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
            // Falls back to 5 when no timeout has been saved yet.
            _txtPingTimeout.Text = myPrefs.GetInt("PingTimeout", 5).ToString();
        }
        private void _save()
        {
            int pingTimeout;
            // Text that isn't an integer, such as "abc" or an empty box, leaves the stored timeout
            // unchanged.
            if (!int.TryParse(_txtPingTimeout.Text, out pingTimeout))
                return;

            var myPrefs = Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
            var prefEditor = myPrefs.Edit();
            prefEditor.PutInt("PingTimeout", pingTimeout);
            prefEditor.Commit();
        }
    }
}
