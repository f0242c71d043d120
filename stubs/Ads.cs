// Stand-in for Google Play Services Ads, an ad service that is not rebuilt: no ad is fetched; the banner shows on the screen as one line with its unit id.
using Android.Content;
using Android.Views;

namespace Android.Gms.Ads
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
		public class Builder
		{
			public AdRequest Build() => new AdRequest();
		}
	}

	public class AdView : View
	{
		public AdView(Context context) { }
		public AdSize AdSize { get; set; }
		public string AdUnitId { get; set; }
		/// <summary>
		/// Fetches nothing, unlike the real AdView.
		/// </summary>
		public void LoadAd(AdRequest request) { }
		public void Resume() { }
		public void Pause() { }
		internal override string Line => "ad banner " + AdUnitId;
	}
}
