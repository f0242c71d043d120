// Stand-in for ActionBarSherlock's Xamarin binding: the action bar and the options menu that the device's menu commands go through.
using System.Collections.Generic;
using Android.App;
using Xamarin.ActionbarSherlockBinding.Views;

namespace Xamarin.ActionbarSherlockBinding.Views
{
	public interface IMenuItem
	{
		int ItemId { get; }
	}

	public interface IMenu
	{
		IMenuItem Add(int groupId, int itemId, int order, string title);
	}

	class MenuItem : IMenuItem
	{
		public int ItemId { get; set; }
		public string Title;
	}

	class Menu : IMenu
	{
		internal readonly List<MenuItem> Items = new List<MenuItem>();

		public IMenuItem Add(int groupId, int itemId, int order, string title)
		{
			var item = new MenuItem { ItemId = itemId, Title = title };
			Items.Add(item);
			return item;
		}
	}
}

namespace Xamarin.ActionbarSherlockBinding.App
{
	public class ActionBar
	{
		/// <summary>
		/// This stub has an empty body, so the title is neither shown nor hidden; the library's
		/// action bar switches its title on or off.
		/// </summary>
		public void SetDisplayShowTitleEnabled(bool showTitle) { }
	}

	public class SherlockActivity : Activity
	{
		public ActionBar SupportActionBar { get; } = new ActionBar();
		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
	}
}
