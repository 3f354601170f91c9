// The phone shell: starts a part's app (or runs its agent) and reads its user's actions one a line.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Scheduler;

namespace Microsoft.Phone.Shell
{
	public static class PhoneShell
	{
		public static int Main(string[] args) => Run(args, Console.In);

		// args: the part's assembly, then the start page. Actions: tap NAME, type NAME TEXT, pick NAME N,
		// answer ok|cancel, back, show.
		public static int Run(string[] args, TextReader input)
		{
			string path = File.Exists(args[0]) ? args[0] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, args[0]);
			var types = Assembly.LoadFrom(path).GetTypes();
			var agent = types.FirstOrDefault(t => t.IsSubclassOf(typeof(ScheduledTaskAgent)));
			if (agent != null)
			{
				bool completed = ((ScheduledTaskAgent)Activator.CreateInstance(agent)).Run(new ScheduledTask { Name = agent.Name });
				Console.WriteLine("agent " + agent.Name + (completed ? " completed" : " did not call NotifyComplete"));
				return completed ? 0 : 1;
			}
			FocusManager.Focused = null;
			MessageBox.Answers.Clear();
			var appType = types.FirstOrDefault(t => t.IsSubclassOf(typeof(Application)));
			var app = appType == null ? new Application() : (Application)Activator.CreateInstance(appType);
			var frame = appType?.GetProperty("RootFrame")?.GetValue(app) as PhoneApplicationFrame ?? (app.RootVisual = new PhoneApplicationFrame()) as PhoneApplicationFrame;
			frame.NavigationFailed += (s, e) => Console.WriteLine("navigation failed: no page at " + e.Uri);
			PhoneApplicationService.Current?.Launch();
			bool running = Do(app, frame, () => frame.Navigate(new Uri(args.Length > 1 ? args[1] : "/MainPage.xaml", UriKind.Relative)));
			for (string line; running && (line = input.ReadLine()) != null;)
			{
				string[] w = line.Trim().Split(new[] { ' ' }, 3);
				var page = (PhoneApplicationPage)frame.Content;
				var element = w.Length > 1 ? page.FindName(w[1]) : null;
				if (w[0] == "back" && !frame.CanGoBack)
					break;
				running = Do(app, frame, () =>
				{
					switch (w[0])
					{
						case "tap":
							var button = page.ApplicationBar?.Buttons.Cast<ApplicationBarIconButton>().FirstOrDefault(b => b.Text == w[1]);
							if (button != null)
								button.RaiseClick();
							else
								((FrameworkElement)element).RaiseTap();
							break;
						case "type":
							((TextBox)element).Focus();
							((TextBox)element).Text = w.Length > 2 ? w[2] : "";
							break;
						case "pick":
							((ListBox)element).SelectedIndex = int.Parse(w[2]);
							((ListBox)element).RaiseTap();
							break;
						case "answer":
							MessageBox.Answers.Enqueue(w[1] == "ok" ? MessageBoxResult.OK : MessageBoxResult.Cancel);
							break;
						case "back":
							frame.GoBack();
							break;
						case "show":
							Console.WriteLine(page.GetType().Name + ": " + Describe(page.DataContext));
							foreach (var e in page.Descendants().Where(e => e.Name != null && (e is ListBox || e is TextBox || e is TextBlock)))
								Console.WriteLine("  " + e.Name + ": " + (e is ListBox list ? string.Join(" | ", list.ItemsSource?.Cast<object>().Select(Describe) ?? new string[0])
									: Describe(e.GetType().GetProperty("Text")?.GetValue(e))));
							break;
						default:
							Console.WriteLine("unknown action: " + line);
							break;
					}
				});
			}
			PhoneApplicationService.Current?.Close();
			Console.WriteLine("app closed");
			return running ? 0 : 1;
		}

		// Runs one action, then what it posts to the dispatcher until a second passes with nothing.
		static bool Do(Application app, PhoneApplicationFrame frame, Action action)
		{
			for (; action != null; Dispatcher.Queue.TryTake(out action, 1000))
			{
				try
				{
					action();
				}
				catch (Exception e)
				{
					if (app.Handle(e.GetBaseException()))
						continue;
					Console.WriteLine("unhandled exception, the app ends: " + e.GetBaseException().Message);
					return false;
				}
			}
			Console.WriteLine("page " + frame.CurrentSource);
			return true;
		}

		static string Describe(object o)
		{
			if (o == null || o is string || o.GetType().IsPrimitive)
				return "" + o;
			return string.Join(", ", o.GetType().GetProperties().Where(p => p.PropertyType.IsValueType || p.PropertyType == typeof(string))
				.Select(p => p.Name + "=" + p.GetValue(o)));
		}
	}
}
