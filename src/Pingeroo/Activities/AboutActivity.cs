/*
 * Shows the static about layout and has no behaviour beyond inflating it.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

namespace TorlaLia
{
	[Activity (Label = "About")]			
	public class AboutActivity : Activity
	{
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.about);
		}
	}
}
