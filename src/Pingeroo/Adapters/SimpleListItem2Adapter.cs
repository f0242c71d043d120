/*
 * Binds a list of bookmarks to the platform's two-line list item, with the name on top and the
 * host below, for the bookmarks ListView.
 */
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Views;
using Android.Widget;

namespace TorlaLia.CustomObjects
{
    public class SimpleListItem2Adapter : BaseAdapter<Bookmark>
    {
        readonly List<Bookmark> _bookmarks;
        readonly Activity _activity;

        public SimpleListItem2Adapter(Activity activity, IEnumerable<Bookmark> bookmarks)
            : base()
        {
            // Copies the sequence into a list so that position lookups and Count don't run the
            // ordered database query again.
            _bookmarks = bookmarks.ToList();
            _activity = activity;
        }

        public override long GetItemId(int position)
        {
            // IDs here are list positions, not database IDs; the database ID is kept in each row's
            // Tag instead.
            return position;
        }

        public override Bookmark this[int index]
        {
            get { return _bookmarks[index]; }
        }

        public override int Count
        {
            get { return _bookmarks.Count; }
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var view = convertView;
            // A recycled row is reused as it is, and only its two texts and its Tag are
            // overwritten.
            if (view == null)
            {
                view = _activity.LayoutInflater.Inflate(Android.Resource.Layout.SimpleListItem2, null);
            }

            var bookmark = _bookmarks[position];            
            view.Tag = bookmark.ID;
            
            var txtName = view.FindViewById<TextView>(Android.Resource.Id.Text1);
            txtName.Text = bookmark.Name;

			var txtHost = view.FindViewById<TextView>(Android.Resource.Id.Text2);
			txtHost.Text = bookmark.Host;
            
            return view;
        }
    }
}
