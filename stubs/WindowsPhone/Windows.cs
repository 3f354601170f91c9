// Stand-in for Silverlight on Windows Phone 7 (System.Windows and below): the members the parts call.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Phone.Controls;

namespace System.Windows
{
	public class Application
	{
		public Application() => Current = this;

		public static Application Current { get; private set; }
		public FrameworkElement RootVisual { get; set; }
		public SilverlightHost Host { get; } = new SilverlightHost();
		public IList ApplicationLifetimeObjects { get; } = new ArrayList();
		public event EventHandler<ApplicationUnhandledExceptionEventArgs> UnhandledException;

		protected void InitializeComponent() => Xaml.Load(this);

		internal bool Handle(Exception e)
		{
			var args = new ApplicationUnhandledExceptionEventArgs { ExceptionObject = e };
			UnhandledException?.Invoke(this, args);
			return args.Handled;
		}
	}

	public class SilverlightHost
	{
		public Settings Settings { get; } = new Settings();
	}

	public class Settings
	{
		public bool EnableFrameRateCounter { get; set; }
	}

	public class ApplicationUnhandledExceptionEventArgs : EventArgs
	{
		public Exception ExceptionObject { get; internal set; }
		public bool Handled { get; set; }
	}

	public enum MessageBoxButton { OK, OKCancel }

	public enum MessageBoxResult { None, OK, Cancel }

	public static class MessageBox
	{
		// The shell's "answer" command queues what the user will press; with none queued the box is dismissed.
		internal static readonly Queue<MessageBoxResult> Answers = new Queue<MessageBoxResult>();

		/// <summary>
		/// Show never displays anything or waits here: it prints caption, text and result to the
		/// console and returns at once, and it ignores the button argument, so even a
		/// MessageBoxButton.OK box can give Cancel; Silverlight's Show blocks until the user closes
		/// the box.
		/// </summary>
		public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
		{
			var result = Answers.Count > 0 ? Answers.Dequeue() : MessageBoxResult.Cancel;
			Console.WriteLine("message box '" + caption + "': " + messageBoxText + " -> " + result);
			return result;
		}
	}

	public class Dispatcher
	{
		internal static readonly BlockingCollection<Action> Queue = new BlockingCollection<Action>();

		/// <summary>
		/// BeginInvoke only adds the action to one static queue shared by every element's
		/// Dispatcher, and nothing runs until the shell drains it, whereas Silverlight runs it
		/// later on the UI thread.
		/// </summary>
		public void BeginInvoke(Action a) => Queue.Add(a);
	}

	public class DependencyProperty
	{
		internal string Name;
	}

	public class FrameworkElement
	{
		object dataContext;
		bool hasDataContext;
		internal readonly List<BindingExpression> Bindings = new List<BindingExpression>();
		internal readonly List<FrameworkElement> Children = new List<FrameworkElement>();

		public string Name { get; set; }
		public FrameworkElement Parent { get; internal set; }
		public Dispatcher Dispatcher { get; } = new Dispatcher();
		public event EventHandler<GestureEventArgs> Tap;
		public event EventHandler<MouseButtonEventArgs> MouseLeftButtonUp;

		public object DataContext
		{
			get { return hasDataContext ? dataContext : Parent?.DataContext; }
			set
			{
				dataContext = value;
				hasDataContext = true;
				Refresh();
			}
		}

		internal void Refresh()
		{
			Bindings.ForEach(b => b.Apply());
			Children.ForEach(c => c.Refresh());
		}

		internal IEnumerable<FrameworkElement> Descendants()
		{
			return Children.SelectMany(c => new[] { c }.Concat(c.Descendants()));
		}

		public object FindName(string name) => Descendants().FirstOrDefault(e => e.Name == name);

		public BindingExpression GetBindingExpression(DependencyProperty dp) => Bindings.Find(b => b.Property.Name == dp.Name);

		protected void InitializeComponent() => Xaml.Load(this);

		internal void RaiseTap()
		{
			Tap?.Invoke(this, new GestureEventArgs());
			MouseLeftButtonUp?.Invoke(this, new MouseButtonEventArgs());
		}
	}
}

namespace System.Windows.Controls
{
	public class UserControl : FrameworkElement { }

	public class Grid : FrameworkElement { }

	public class StackPanel : FrameworkElement { }

	public class TextBlock : FrameworkElement
	{
		public string Text { get; set; }
	}

	public class TextBox : FrameworkElement
	{
		public static readonly DependencyProperty TextProperty = new DependencyProperty { Name = "Text" };

		public string Text { get; set; }

		// A TextBox pushes its TwoWay bindings back when it loses focus, as Silverlight does.
		internal void Focus()
		{
			var old = FocusManager.Focused as TextBox;
			FocusManager.Focused = this;
			if (old != null && old != this)
				old.Bindings.Where(b => b.TwoWay).ToList().ForEach(b => b.UpdateSource());
		}
	}

	public class ListBox : FrameworkElement
	{
		int selectedIndex = -1;

		public IEnumerable ItemsSource { get; set; }
		public object SelectedItem { get; private set; }
		public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

		public int SelectedIndex
		{
			get { return selectedIndex; }
			// Every assignment raises SelectionChanged, even one to the index already selected,
			// while Silverlight raises it only when the selection changes; here only AddedItems is
			// filled.
			set
			{
				selectedIndex = value;
				SelectedItem = value < 0 ? null : ItemsSource.Cast<object>().ElementAt(value);
				SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { AddedItems = SelectedItem == null ? new object[0] : new[] { SelectedItem } });
			}
		}
	}

	public class SelectionChangedEventArgs : EventArgs
	{
		public IList AddedItems { get; internal set; }
	}
}

namespace System.Windows.Data
{
	public class BindingExpression
	{
		internal FrameworkElement Target;
		internal PropertyInfo Property;
		internal string Path;
		internal bool TwoWay;

		PropertyInfo SourceProperty => Target.DataContext?.GetType().GetProperty(Path ?? "");

		internal void Apply()
		{
			object value = Target.DataContext;
			foreach (var name in (Path ?? "").Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries))
				value = value?.GetType().GetProperty(name)?.GetValue(value);
			Property.SetValue(Target, Property.PropertyType == typeof(string) ? value?.ToString() : value);
		}

		public void UpdateSource() => SourceProperty?.SetValue(Target.DataContext, Convert.ChangeType(Property.GetValue(Target), SourceProperty.PropertyType));
	}
}

namespace System.Windows.Input
{
	public static class FocusManager
	{
		internal static object Focused;

		public static object GetFocusedElement() => Focused;
	}

	public class MouseButtonEventArgs : EventArgs { }

	public class GestureEventArgs : EventArgs { }
}

namespace System.Windows.Navigation
{
	public class NavigationService
	{
		internal PhoneApplicationFrame Frame;

		public bool Navigate(Uri source) => Frame.Navigate(source);

		public void GoBack() => Frame.GoBack();
	}

	public class NavigationContext
	{
		public IDictionary<string, string> QueryString { get; internal set; }
	}

	public class NavigationEventArgs : EventArgs
	{
		public Uri Uri { get; internal set; }
		public object Content { get; internal set; }
	}

	public class NavigationFailedEventArgs : EventArgs
	{
		public Uri Uri { get; internal set; }
		public bool Handled { get; set; }
	}
}

namespace System.Windows.Ink
{
	public class Stroke { }
}

namespace System.Windows.Media.Animation
{
	public class Storyboard { }
}

namespace System.Device.Location
{
	public class GeoCoordinate { }
}
