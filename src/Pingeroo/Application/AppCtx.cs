/*
 * Holds app-wide billing state: the product details and purchases loaded by MainActivity, plus the
 * premium check.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Graphics;
using Xamarin.InAppBilling;

namespace TorlaLia
{
	public class AppCtx : Application
	{
		#region properties
        /// <summary>
        /// True if a premium purchase is in memory or the saved "Reg" flag is set, so it holds
        /// before billing reconnects.
        /// </summary>
        public static bool IsPremium
        {
            get
            {
				var prefs = Application.Context.GetSharedPreferences("UserInfo", FileCreationMode.Private);
				return Purchased.Any (x => x.ProductId == "pingeroo_premium_paid") || prefs.GetBoolean ("Reg", false);
            }
        }
		#endregion

		public static List<Product> Products = new List<Product>();
		public static List<Purchase> Purchased = new List<Purchase>();
	}

}
