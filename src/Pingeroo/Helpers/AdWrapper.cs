/*
 * Creates a banner AdView with a given size and unit ID, then loads it with a default ad request;
 * the view needs both steps before it can show an ad.
 */
using Android.Gms.Ads;

namespace TorlaLia
{
	public static class AdWrapper
    {
		public static AdView ConstructStandardBanner (Android.Content.Context con, AdSize adsize, string UnitID)
		{
			AdView ad = new AdView (con);
			ad.AdSize = adsize;
			ad.AdUnitId = UnitID;
            return ad;
        }

		public static AdView CustomBuild (this AdView ad)
		{
			AdRequest.Builder builder = new AdRequest.Builder();
			
			ad.LoadAd(builder.Build());
			return ad;
		}
	}
}
