// Stand-in for an Android device: a text-mode host that starts the app's launcher activity, takes taps and typing from standard input and prints the screen after each command.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Xamarin.ActionbarSherlockBinding.App;
using Xamarin.ActionbarSherlockBinding.Views;

namespace Stubs
{
	public static class Device
	{
		internal static readonly Dictionary<string, int> Ids = Constants("Id"), Layouts = Constants("Layout");
		static readonly BlockingCollection<Action> _uiQueue = new BlockingCollection<Action>();
		static readonly StringBuilder _output = new StringBuilder();
		internal static bool Running;
		internal static AlertDialog.Builder Alert;
		internal static DialogFragment Fragment;

		public static void Main()
		{
			Console.Write(Launch());
			string line;
			while (Running && (line = Console.ReadLine()) != null)
			{
				try
				{
					Console.Write(Run(line));
				}
				catch (Exception ex)
				{
					Console.WriteLine("error: " + ex.Message);
				}
			}
		}

		public static string Launch()
		{
			Activity.Stack.Clear();
			Alert = null;
			Fragment = null;
			while (_uiQueue.TryTake(out _)) { }
			Running = true;
			var launcher = typeof(Device).Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
			Application.Context.StartActivity(launcher);
			return Flush();
		}

		public static string Run(string command)
		{
			var words = command.Split(' ', 3);
			var rest = command.Substring(words[0].Length).Trim();
			switch (words[0])
			{
				case "type":
					var field = (TextView)View(words[1]);
					field.Text = words.Length > 2 ? words[2] : "";
					field.Error = null;
					break;
				case "tap": View(rest).Tap(); break;
				case "hold": View(rest).Hold(); break;
				case "item": case "hold-item": Activity.Top.Content.Children.OfType<ListView>().First().Item(int.Parse(rest), words[0] == "hold-item"); break;
				case "menu": Menu(rest); break;
				case "press":
					var button = Alert.Buttons.First(b => b.Label == rest);
					Alert = null;
					button.Handler(null, EventArgs.Empty);
					break;
				case "back":
					if (Alert != null) Alert = null;
					else if (Fragment != null) Fragment.Dismiss();
					else Activity.Top.OnBackPressed();
					break;
				case "wait":
					// Posted work runs only while a command drains the queue. wait blocks up to 10
					// s for the first item, then keeps going until 200 ms pass with nothing new.
					// An Android looper runs posted work as it arrives.
					if (_uiQueue.TryTake(out var work, 10000))
						do work(); while (_uiQueue.TryTake(out work, 200));
					break;
				default: Print("unknown command: " + command); break;
			}
			while (_uiQueue.TryTake(out var work))
				work();
			return Flush();
		}

		public static string Screen()
		{
			if (!Running)
				return "(left the app)\n";
			var screen = new StringBuilder("== " + Activity.Top.Info.Label + " ==\n");
			Show(Activity.Top.Content, screen);
			if (Fragment != null)
				Show(Fragment.View, screen.Append("-- dialog --\n"));
			if (Alert != null)
				screen.Append($"-- {Alert.Title}: {Alert.Message} [{string.Join("] [", Alert.Buttons.Select(b => b.Label))}]\n");
			return screen.ToString();
		}

		internal static void Print(string line) => _output.AppendLine(line);
		internal static void Post(Action action) => _uiQueue.Add(action);
		internal static string Name(Dictionary<string, int> names, int id) => names.First(n => n.Value == id).Key;

		static View View(string id) => Fragment?.View.Find(Ids[id]) ?? Activity.Top.Content.Find(Ids[id]);

		static void Menu(string title)
		{
			var activity = (SherlockActivity)Activity.Top;
			var menu = new Menu();
			activity.OnCreateOptionsMenu(menu);
			if (title == "")
				Print("menu: " + string.Join(", ", menu.Items.Select(i => i.Title)));
			else
				activity.OnOptionsItemSelected(menu.Items.First(i => i.Title == title));
		}

		static void Show(View view, StringBuilder screen)
		{
			if (view.Visibility == ViewStates.Gone)
				return;
			var line = view.Line;
			if (line != null)
				screen.Append(view.Id == 0 ? "" : Name(Ids, view.Id) + ": ").Append(line).AppendLine(view.Enabled ? "" : " (disabled)");
			foreach (var child in view.Children)
				Show(child, screen);
		}

		static string Flush()
		{
			var text = _output + Screen();
			_output.Clear();
			return text;
		}

		static Dictionary<string, int> Constants(string kind) => typeof(Device).Assembly.GetTypes()
			.Where(t => t.Name == kind && t.DeclaringType?.Name == "Resource")
			.SelectMany(t => t.GetFields()).ToDictionary(f => f.Name, f => (int)f.GetValue(null));
	}
}
