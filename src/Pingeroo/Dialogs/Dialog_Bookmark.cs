/*
 * Dialog for naming and saving a bookmark, showing the Bookmark the caller sets; that property
 * must be set before the view is created. On Save it copies the edited fields back into that
 * object, inserts it through API and dismisses. On dismiss it passes the event on to the hosting
 * activity, which must implement IDialogInterfaceOnDismissListener.
 */
using System;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

using TorlaLia.CustomObjects;

namespace TorlaLia
{
	public class Dialog_Bookmark : DialogFragment, IDialogInterfaceOnDismissListener
	{
		private EditText _txtName;
		private EditText _txtHost;
		private Button _btnSave;

		public Bookmark Bookmark { get; set; }

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			base.OnCreateView(inflater, container, savedInstanceState);
			View view = inflater.Inflate(Resource.Layout.dialog_bookmark, container, false);

			_txtName = view.FindViewById<EditText>(Resource.Id.txtName);
			_txtHost = view.FindViewById<EditText>(Resource.Id.txtBookmarkHost);
			_btnSave = view.FindViewById<Button>(Resource.Id.btnBookmarkSave);
			
			_txtName.Text = Bookmark.Name;
			_txtHost.Text = Bookmark.Host;

			_btnSave.Click += (sender, e) => 
			{ 
				if(_validate())
				{
					Bookmark.Host = _txtHost.Text;
					Bookmark.Name = _txtName.Text;
					API.Instance.SaveBookmark (Bookmark);
					Dismiss();
				}
			};

			return view;
		}

		/// <summary>
		/// Both fields are checked even when the first one fails, so both errors can show at once.
		/// </summary>
		private bool _validate()
		{
			bool valid = true;
			
			if (string.IsNullOrEmpty(_txtHost.Text.Trim()))
			{
				valid = false;
				_txtHost.Error = string.Format("Please enter a {0}", _txtHost.Hint);
			} else 
				_txtHost.SetError((string)null, null);
			
			if (string.IsNullOrEmpty(_txtName.Text.Trim()))
			{
				valid = false;
				_txtName.Error = string.Format("Please enter a {0}", _txtName.Hint);
			} else 
				_txtName.SetError((string)null, null);
			
			return valid;
		}

		public override void OnActivityCreated(Bundle savedInstanceState) 
		{  
			// RequestFeature must run before the dialog's content is set, and
			// base.OnActivityCreated sets it, hence this order.
			Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
			base.OnActivityCreated(savedInstanceState);
			Dialog.Window.Attributes.WindowAnimations = Resource.Style.SlideUpDown; 
		}

		public override void OnDismiss(IDialogInterface dialog) 
		{ 
			base.OnDismiss(dialog); 
			var activity = Activity as IDialogInterfaceOnDismissListener; 
			activity.OnDismiss(dialog); 
		}
	}
}
