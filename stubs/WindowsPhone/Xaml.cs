// Stand-in for Silverlight's XAML loader: elements, x:Name fields, events, literal properties and {Binding}s.
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows.Data;
using System.Xml.Linq;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;

namespace System.Windows
{
	static class Xaml
	{
		static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";

		internal static void Load(object root)
		{
			var a = root.GetType().Assembly;
			var xaml = a.GetManifestResourceNames().Where(n => n.EndsWith(".xaml"))
				.Select(n => XElement.Load(a.GetManifestResourceStream(n)))
				.First(x => (string)x.Attribute(X + "Class") == root.GetType().FullName);
			Fill(root, root, xaml);
		}

		// Creates the page whose XAML lies at this path, in the app's own assembly first, or null when no part has one.
		internal static PhoneApplicationPage CreatePage(string path)
		{
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).OrderBy(a => a != Application.Current.GetType().Assembly))
			{
				var stream = a.GetManifestResourceStream(path);
				if (stream == null)
					continue;
				var xaml = XElement.Load(stream);
				var className = (string)xaml.Attribute(X + "Class");
				if (className != null)
					return (PhoneApplicationPage)Activator.CreateInstance(a.GetType(className, true));
				return (PhoneApplicationPage)Create(null, xaml);
			}
			return null;
		}

		static object Create(object root, XElement x)
		{
			string ns = x.Name.NamespaceName;
			var names = ns.StartsWith("clr-namespace:") ? new[] { ns.Substring(14).Split(';')[0] } : new[] { "System.Windows.Controls" };
			var type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => names.Select(n => a.GetType(n + "." + x.Name.LocalName))).First(t => t != null);
			var obj = Activator.CreateInstance(type);
			Fill(root ?? obj, obj, x);
			return obj;
		}

		static void Fill(object root, object obj, XElement x)
		{
			var type = obj.GetType();
			foreach (var attribute in x.Attributes())
			{
				string name = attribute.Name.LocalName, value = attribute.Value;
				if (attribute.Name == X + "Name")
				{
					if (obj is FrameworkElement named)
						named.Name = value;
					root.GetType().GetField(value, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)?.SetValue(root, obj);
				}
				// Attached properties such as Grid.Row and attributes in any XML namespace are
				// dropped here, and a value starting with a brace that is not a Binding sets
				// nothing, whereas Silverlight's loader applies attached properties and resolves
				// markup extensions such as StaticResource.
				if (attribute.Name.Namespace != XNamespace.None || name.Contains("."))
					continue;
				var e = type.GetEvent(name);
				var p = type.GetProperty(name);
				if (e != null)
					e.AddEventHandler(obj, Delegate.CreateDelegate(e.EventHandlerType, root, value));
				else if (value.StartsWith("{Binding") && p != null && obj is FrameworkElement element)
				{
					string path = value.Trim('{', '}').Substring(7).Split(',')[0].Trim().Replace("Path=", "");
					element.Bindings.Add(new BindingExpression { Target = element, Property = p, Path = path == "" ? null : path, TwoWay = value.Contains("TwoWay") });
				}
				else if (p != null && p.CanWrite && !value.StartsWith("{"))
					p.SetValue(obj, p.PropertyType == typeof(Uri) ? new Uri(value, UriKind.RelativeOrAbsolute)
						: p.PropertyType.IsEnum ? Enum.Parse(p.PropertyType, value) : Convert.ChangeType(value, p.PropertyType, CultureInfo.InvariantCulture));
			}
			foreach (var child in x.Elements())
			{
				int dot = child.Name.LocalName.IndexOf('.');
				var p = dot < 0 ? null : type.GetProperty(child.Name.LocalName.Substring(dot + 1));
				if (dot < 0)
					Add(obj, Create(root, child));
				else if (p != null)
					foreach (var item in child.Elements().Select(c => Create(root, c)))
					{
						if (p.GetValue(obj) is IList list)
							list.Add(item);
						else
							p.SetValue(obj, item);
					}
			}
		}

		static void Add(object parent, object child)
		{
			if (parent is ApplicationBar bar)
				bar.Buttons.Add(child);
			else if (parent is FrameworkElement element && child is FrameworkElement c)
			{
				element.Children.Add(c);
				c.Parent = element;
			}
		}
	}
}
