/*
 * Launcher screen that creates the SQLite database and then opens the main screen; NoHistory keeps
 * it off the back stack, so Back never returns here.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using TorlaLia;
using AR = Android.Resource;

namespace TorlaLia
{
    [Activity(Theme = "@style/Theme.Splash", MainLauncher = true, NoHistory = true)]
    public class SplashActivity : Activity
    {
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // create our sqlite db
            API.Instance.CreateDB();
            
            // Runs only after the database call returns.
            StartActivity(typeof(MainActivity));
        }
    }
}
