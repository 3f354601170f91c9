// Stand-in for the Windows Phone 7 SDK (Microsoft.Phone.*): the members the parts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{
	/// <summary>
	/// Navigate here runs synchronously: the page is built, and OnNavigatedFrom, OnNavigatedTo and
	/// Navigated all run before Navigate returns, whereas Silverlight navigates asynchronously.
	/// </summary>
	public class PhoneApplicationPage : UserControl
	{
		internal Uri Source;

		public IDictionary<string, object> State { get; } = new Dictionary<string, object>();
		public NavigationService NavigationService { get; internal set; }
		public NavigationContext NavigationContext { get; internal set; }
		public ApplicationBar ApplicationBar { get; set; }

		protected internal virtual void OnNavigatedTo(NavigationEventArgs e) { }

		protected internal virtual void OnNavigatedFrom(NavigationEventArgs e) { }
	}

	public class PhoneApplicationFrame : FrameworkElement
	{
		readonly Stack<PhoneApplicationPage> backStack = new Stack<PhoneApplicationPage>();

		public object Content { get; private set; }
		public bool CanGoBack => backStack.Count > 0;
		public Uri CurrentSource => (Content as PhoneApplicationPage)?.Source;
		public event EventHandler<NavigationEventArgs> Navigated;
		public event EventHandler<NavigationFailedEventArgs> NavigationFailed;

		public bool Navigate(Uri source)
		{
			string[] parts = source.OriginalString.Split('?');
			var page = Xaml.CreatePage(parts[0].TrimStart('/'));
			if (page == null)
			{
				NavigationFailed?.Invoke(this, new NavigationFailedEventArgs { Uri = source });
				return false;
			}
			page.Source = source;
			page.NavigationService = new NavigationService { Frame = this };
			page.NavigationContext = new NavigationContext
			{
				QueryString = parts.Skip(1).SelectMany(q => q.Split('&')).Select(p => p.Split('='))
					.ToDictionary(p => p[0], p => Uri.UnescapeDataString(p.Length > 1 ? p[1] : ""))
			};
			var current = Content as PhoneApplicationPage;
			if (current != null)
			{
				current.OnNavigatedFrom(new NavigationEventArgs { Uri = source, Content = page });
				backStack.Push(current);
			}
			Show(page);
			return true;
		}

		public void GoBack()
		{
			var page = backStack.Pop();
			((PhoneApplicationPage)Content).OnNavigatedFrom(new NavigationEventArgs { Uri = page.Source, Content = page });
			Show(page);
		}

		void Show(PhoneApplicationPage page)
		{
			Content = page;
			var e = new NavigationEventArgs { Uri = page.Source, Content = page };
			page.OnNavigatedTo(e);
			Navigated?.Invoke(this, e);
		}
	}

	public class Pivot : FrameworkElement { }

	public class PivotItem : FrameworkElement { }
}

namespace Microsoft.Phone.Shell
{
	public class ApplicationBar
	{
		public IList Buttons { get; } = new ArrayList();
	}

	public class ApplicationBarIconButton
	{
		public string Text { get; set; }
		public Uri IconUri { get; set; }
		public event EventHandler Click;

		internal void RaiseClick() => Click?.Invoke(this, EventArgs.Empty);
	}

	public enum IdleDetectionMode { Enabled, Disabled }

	public class PhoneApplicationService
	{
		public PhoneApplicationService() => Current = this;

		public static PhoneApplicationService Current { get; private set; }
		public IdleDetectionMode UserIdleDetectionMode { get; set; }
		public event EventHandler<LaunchingEventArgs> Launching;
		public event EventHandler<ActivatedEventArgs> Activated;
		public event EventHandler<DeactivatedEventArgs> Deactivated;
		public event EventHandler<ClosingEventArgs> Closing;

		internal void Launch() => Launching?.Invoke(this, new LaunchingEventArgs());

		internal void Close() => Closing?.Invoke(this, new ClosingEventArgs());
	}

	public class LaunchingEventArgs : EventArgs { }

	public class ActivatedEventArgs : EventArgs { }

	public class DeactivatedEventArgs : EventArgs { }

	public class ClosingEventArgs : EventArgs { }
}

namespace Microsoft.Phone.Scheduler
{
	public class ScheduledTask
	{
		public string Name { get; internal set; }
	}

	public abstract class ScheduledTaskAgent
	{
		bool completed;

		protected abstract void OnInvoke(ScheduledTask task);

		/// <summary>
		/// NotifyComplete only sets a flag that Run reads once OnInvoke returns, so a call made
		/// later, such as from a callback, is never seen here, unlike the real agent, which may
		/// call it at any time before its time runs out.
		/// </summary>
		protected void NotifyComplete() => completed = true;

		internal bool Run(ScheduledTask task)
		{
			OnInvoke(task);
			return completed;
		}
	}
}

namespace Microsoft.Phone.Tasks
{
	public class PhoneCallTask { }
}
