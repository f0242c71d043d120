// Stand-in for Mono.Android, the Android framework's binding: only the members that Pingeroo calls, hosted by the text-mode device in Device.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Stubs;

namespace Java.Lang
{
	public class Object
	{
		public static implicit operator Object(int value) => new JavaObject(value);
	}
}

namespace Android.Runtime
{
	public class JavaObject : Java.Lang.Object
	{
		public JavaObject(object instance) => Instance = instance;
		public object Instance { get; }
	}
}

namespace Android.OS
{
	public class Bundle { }
}

namespace Android.Graphics.Drawables
{
	public class Drawable { }
}

namespace Android.Content.PM { }

namespace Android
{
	public class Resource
	{
		public class Layout { public const int SimpleListItem2 = 0x01090004; }
		public class Id { public const int Text1 = 0x01020014, Text2 = 0x01020015; }
	}
}

namespace Android.Content
{
	public enum FileCreationMode { Private }

	public class Context
	{
		public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) => Preferences.Get(name);
		public void StartActivity(Type type) => StartActivity(new Intent(this, type));
		public void StartActivity(Intent intent) => App.Activity.Start(intent);
	}

	public class Intent
	{
		readonly Dictionary<string, string> _extras = new Dictionary<string, string>();
		internal Type Type;
		internal string Action, Category;

		public Intent(Context context, Type type) => Type = type;
		public Intent(string action) => Action = action;
		public Intent PutExtra(string name, string value) { _extras[name] = value; return this; }
		public string GetStringExtra(string name) => _extras.GetValueOrDefault(name);
		public Intent AddCategory(string category) { Category = category; return this; }
	}

	public interface ISharedPreferences
	{
		int GetInt(string key, int defValue);
		bool GetBoolean(string key, bool defValue);
		ISharedPreferencesEditor Edit();
	}

	public interface ISharedPreferencesEditor
	{
		ISharedPreferencesEditor PutInt(string key, int value);
		ISharedPreferencesEditor PutBoolean(string key, bool value);
		bool Commit();
	}

	class Preferences : ISharedPreferences, ISharedPreferencesEditor
	{
		static readonly Dictionary<string, Preferences> _byName = new Dictionary<string, Preferences>();
		readonly Dictionary<string, string> _values = new Dictionary<string, string>();
		readonly string _file;

		Preferences(string name)
		{
			_file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), name + ".prefs");
			if (File.Exists(_file))
				foreach (var pair in File.ReadAllLines(_file).Select(line => line.Split('=', 2)))
					_values[pair[0]] = pair[1];
		}

		internal static Preferences Get(string name) => _byName.TryGetValue(name, out var p) ? p : _byName[name] = new Preferences(name);
		public int GetInt(string key, int defValue) => _values.TryGetValue(key, out var v) ? int.Parse(v) : defValue;
		public bool GetBoolean(string key, bool defValue) => _values.TryGetValue(key, out var v) ? bool.Parse(v) : defValue;
		/// <summary>
		/// Edit returns the preferences themselves, so each Put can be read at once, even before
		/// Commit; on Android, edits stay hidden until they are committed or applied.
		/// </summary>
		public ISharedPreferencesEditor Edit() => this;
		public ISharedPreferencesEditor PutInt(string key, int value) { _values[key] = value.ToString(); return this; }
		public ISharedPreferencesEditor PutBoolean(string key, bool value) { _values[key] = value.ToString(); return this; }

		public bool Commit()
		{
			File.WriteAllLines(_file, _values.Select(kv => kv.Key + "=" + kv.Value));
			return true;
		}
	}

	public interface IDialogInterface { }

	public interface IDialogInterfaceOnDismissListener
	{
		void OnDismiss(IDialogInterface dialog);
	}
}

namespace Android.App
{
	public class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Theme { get; set; }
		public string Icon { get; set; }
		public bool MainLauncher { get; set; }
		public bool NoHistory { get; set; }
	}

	public class Application : Context
	{
		public static Context Context { get; } = new Application();
	}

	public enum Result { Canceled = 0, Ok = -1 }

	public class Activity : Context
	{
		internal static readonly List<Activity> Stack = new List<Activity>();
		internal View Content;

		internal static Activity Top => Stack.LastOrDefault();
		internal ActivityAttribute Info => GetType().GetCustomAttribute<ActivityAttribute>();
		public Intent Intent { get; private set; }
		public LayoutInflater LayoutInflater => new LayoutInflater();
		public FragmentManager FragmentManager => new FragmentManager { Activity = this };

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
		public virtual void OnBackPressed() => Finish(this);
		/// <summary>
		/// This stub has an empty body, so the theme is ignored; Android applies it to the
		/// activity.
		/// </summary>
		public void SetTheme(int resid) { }
		public void SetContentView(int layoutResID) => Content = LayoutInflater.Inflate(layoutResID, null);
		public T FindViewById<T>(int id) where T : View => Content.FindViewById<T>(id);
		/// <summary>
		/// The action is always queued until the device drains its queue, even when called on the
		/// UI thread; Android runs it at once in that case.
		/// </summary>
		public void RunOnUiThread(Action action) => Device.Post(action);

		public void Recreate()
		{
			Finish(this);
			// The new instance's OnCreate gets a null bundle, and the activity below is resumed
			// and then paused in between; Android recreates with the saved state and leaves the
			// activity below alone.
			Start(Intent);
		}

		internal static void Start(Intent intent)
		{
			if (intent.Action == "android.intent.action.MAIN" && intent.Category == "android.intent.category.HOME")
			{
				Device.Running = false;
				return;
			}
			var below = Top;
			var activity = (Activity)Activator.CreateInstance(intent.Type);
			activity.Intent = intent;
			below?.OnPause();
			Stack.Add(activity);
			// OnCreate runs synchronously inside StartActivity, and no OnStart or OnStop exists
			// here; on Android the start is asynchronous and passes through both.
			activity.OnCreate(null);
			if (below != null && below.Info.NoHistory)
			{
				below.OnDestroy();
				Stack.Remove(below);
			}
			if (Top == activity)
				activity.OnResume();
		}

		static void Finish(Activity activity)
		{
			activity.OnPause();
			activity.OnDestroy();
			Stack.Remove(activity);
			Top?.OnResume();
		}
	}

	public class AlertDialog
	{
		public class Builder
		{
			internal string Title, Message;
			internal readonly List<(string Label, EventHandler Handler)> Buttons = new List<(string, EventHandler)>();

			public Builder(Context context) { }
			public Builder SetTitle(string title) { Title = title; return this; }
			public Builder SetMessage(string message) { Message = message; return this; }
			public Builder SetPositiveButton(string text, EventHandler handler) { Buttons.Add((text, handler)); return this; }
			public Builder SetNeutralButton(string text, EventHandler handler) { Buttons.Add((text, handler)); return this; }
			public void Show() => Device.Alert = this;
		}
	}

	public class Dialog : IDialogInterface
	{
		public Window Window { get; } = new Window();
	}

	public class DialogFragment
	{
		internal View View;
		public Activity Activity { get; private set; }
		public Dialog Dialog { get; } = new Dialog();

		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnDismiss(IDialogInterface dialog) { }

		public void Show(FragmentTransaction transaction, string tag)
		{
			Activity = transaction.Activity;
			View = OnCreateView(Activity.LayoutInflater, null, null);
			OnActivityCreated(null);
			Device.Fragment = this;
		}

		public void Dismiss()
		{
			Device.Fragment = null;
			OnDismiss(Dialog);
		}
	}

	public class FragmentManager
	{
		internal Activity Activity;
		public FragmentTransaction BeginTransaction() => new FragmentTransaction { Activity = Activity };
	}

	public class FragmentTransaction
	{
		internal Activity Activity;
	}
}

namespace Android.Views
{
	public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

	public enum WindowFeatures { NoTitle = 1 }

	public class Window
	{
		public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();
		public bool RequestFeature(WindowFeatures featureId) => true;
	}

	public class WindowManagerLayoutParams
	{
		public int WindowAnimations { get; set; }
	}

	public class View : Java.Lang.Object
	{
		internal int Id;
		internal readonly List<View> Children = new List<View>();
		public Java.Lang.Object Tag { get; set; }
		public ViewStates Visibility { get; set; }
		public bool Enabled { get; set; } = true;
		public event EventHandler Click, LongClick;

		internal virtual string Line => null;
		internal void Tap() { if (Enabled) Click?.Invoke(this, EventArgs.Empty); }
		/// <summary>
		/// LongClick fires here even when the view is disabled; Android delivers no long clicks to
		/// disabled views.
		/// </summary>
		internal void Hold() => LongClick?.Invoke(this, EventArgs.Empty);
		internal View Find(int id) => Id == id ? this : Children.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
		public T FindViewById<T>(int id) where T : View => (T)Find(id);
	}

	public class ViewGroup : View
	{
		public void AddView(View child) => Children.Add(child);
	}

	public class LayoutInflater
	{
		static readonly XNamespace _android = "http://schemas.android.com/apk/res/android";

		public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, false);

		public View Inflate(int resource, ViewGroup root, bool attachToRoot)
		{
			if (resource != Resource.Layout.SimpleListItem2)
				return Build(XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", Device.Name(Device.Layouts, resource) + ".axml")));
			var row = new LinearLayout();
			row.AddView(new TextView { Id = Resource.Id.Text1 });
			row.AddView(new TextView { Id = Resource.Id.Text2 });
			return row;
		}

		static View Build(XElement element)
		{
			var view = (View)Activator.CreateInstance(Type.GetType("Android.Widget." + element.Name.LocalName));
			var id = (string)element.Attribute(_android + "id");
			if (id != null)
				view.Id = Device.Ids[id.Substring(id.IndexOf('/') + 1)];
			if (view is TextView text)
			{
				// The attribute text is used literally, so a reference such as @string/name is not
				// resolved as it would be on Android.
				text.Text = (string)element.Attribute(_android + "text");
				text.Hint = (string)element.Attribute(_android + "hint");
			}
			foreach (var child in element.Elements())
				view.Children.Add(Build(child));
			return view;
		}
	}
}

namespace Android.Widget
{
	public class TextView : View
	{
		string _text = "";
		public string Text { get => _text; set => _text = value ?? ""; }
		public string Hint { get; set; }
		public string Error { get; set; }

		public void Append(string text) => Text += text;
		public void SetError(string error, Drawable icon) => Error = error;
		internal override string Line => Text.Replace("\r\n", "\n").TrimEnd('\n').Replace("\n", "\n  ") + (Error == null ? "" : " (error: " + Error + ")");
	}

	public class EditText : TextView { }

	public class Button : TextView { }

	public class LinearLayout : ViewGroup { }

	public class ListView : ViewGroup
	{
		public class ItemEventArgs : EventArgs
		{
			public int Position { get; set; }
		}

		public BaseAdapter Adapter { get; set; }
		public event EventHandler<ItemEventArgs> ItemClick, ItemLongClick;

		internal void Item(int position, bool hold) => (hold ? ItemLongClick : ItemClick)?.Invoke(this, new ItemEventArgs { Position = position });
		internal override string Line => string.Concat(Enumerable.Range(0, Adapter.Count).Select(i => $"\n  [{i}] " + string.Join(" | ", Adapter.GetView(i, null, this).Children.Select(c => c.Line))));
	}

	public abstract class BaseAdapter
	{
		public abstract int Count { get; }
		public abstract Java.Lang.Object GetItem(int position);
		public abstract long GetItemId(int position);
		public abstract View GetView(int position, View convertView, ViewGroup parent);
	}

	public abstract class BaseAdapter<T> : BaseAdapter
	{
		public abstract T this[int position] { get; }
		public override Java.Lang.Object GetItem(int position) => new JavaObject(this[position]);
	}

	public enum ToastLength { Short, Long }

	public class Toast
	{
		string _text;
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast { _text = text };
		public void Show() => Device.Print("toast: " + _text);
	}
}
