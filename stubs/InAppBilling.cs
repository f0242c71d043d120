// Stand-in for the Xamarin.InAppBilling component, a billing service that is not rebuilt: there is no store, the user owns nothing and nothing is bought.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Stubs;

namespace Xamarin.InAppBilling
{
	public class Product
	{
		public string ProductId { get; set; }
	}

	public class Purchase
	{
		public string ProductId { get; set; }
	}

	public delegate void OnProductPurchasedDelegate(int response, Purchase purchase, string purchaseData, string purchaseSignature);

	public class InAppBillingServiceConnection
	{
		public InAppBillingServiceConnection(Activity activity, string publicKey) { }
		public event Action OnConnected;
		public InAppBillingHandler BillingHandler { get; private set; }

		/// <summary>
		/// Raises OnConnected at once, inside Connect; the real connection raises it later, once
		/// the billing service is bound.
		/// </summary>
		public void Connect()
		{
			BillingHandler = InAppBillingHandler.Current = new InAppBillingHandler();
			OnConnected?.Invoke();
		}

		public void Disconnect() { }
	}

	public class InAppBillingHandler
	{
		// The handler of the newest connection: a test's own call completes a purchase through it.
		public static InAppBillingHandler Current { get; internal set; }
		public event OnProductPurchasedDelegate OnProductPurchased;

		public IList<Purchase> GetPurchases(string itemType) => new List<Purchase>();
		public Task<IList<Product>> QueryInventoryAsync(IList<string> skuList, string itemType) => Task.FromResult<IList<Product>>(skuList.Select(s => new Product { ProductId = s }).ToList());
		public void BuyProduct(Product product) => Device.Print("billing: no store on this device, " + product.ProductId + " was not bought");
		public void HandleActivityResult(int requestCode, Result resultCode, Intent data) { }
		public void CompletePurchase(string productId) => OnProductPurchased?.Invoke(0, new Purchase { ProductId = productId }, "", "");
	}
}

namespace InAppBilling.Utilities
{
	public static class Security
	{
		public static string Unify(string[] parts, int[] order) => string.Concat(order.Select(i => parts[i]));
	}
}
