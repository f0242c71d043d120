/*
 * Lists saved bookmarks sorted by name. Tapping one opens MainActivity with that bookmark's host.
 * A long press asks for confirmation, then deletes the bookmark and reloads the list from the
 * database.
 */
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;

using TorlaLia.CustomObjects;

namespace TorlaLia
{
	[Activity(Label = "Bookmarks")]			
	public class BookmarksActivity : Activity
	{
		ListView _lv;
		protected override void OnCreate (Bundle bundle)
		{
			base.OnCreate (bundle);

			SetContentView (Resource.Layout.bookmarks);

			_buildList ();

			_lv.ItemClick += (s, e) => {
				var intent = new Intent(this, typeof(MainActivity));
				// GetItem hands back a Java wrapper, and Cast unwraps it to the Bookmark the
				// adapter holds.
				var b = _lv.Adapter.GetItem(e.Position).Cast<Bookmark>();
				intent.PutExtra("Host", b.Host);
				StartActivity(intent);
			};

            _lv.ItemLongClick += (s, e) => {
                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetTitle("Confirm");
                builder.SetMessage("Are you sure you wish to delete the selected Bookmark?");
                builder.SetPositiveButton("Yes", delegate
                {
                    var b = _lv.Adapter.GetItem(e.Position).Cast<Bookmark>();
                    API.Instance.DeleteBookmark(b.ID);
                    // Rebuilding fetches the rows again, so the deleted bookmark drops out of the
                    // list.
                    _buildList();
                });
                builder.SetNeutralButton("No", delegate { });

                builder.Show();
            };
		}

		/// <summary>
		/// Runs at start and after each delete. In OnCreate it must run before the click handlers
		/// are attached, because it is what assigns _lv.
		/// </summary>
		private void _buildList()
		{
			_lv = FindViewById<ListView>(Resource.Id.lvBookmarks);
			var model = API.Instance.GetAllBookmarks();
			_lv.Adapter = new SimpleListItem2Adapter(this, model.OrderBy(x => x.Name));
		}
	}
}
