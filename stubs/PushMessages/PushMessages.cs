// Small working replacement for the push helper library: POSTs each message to its channel in MPNS form.
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace WindowsPhone.Recipes.Push.Messasges
{
	public abstract class PushNotificationMessage
	{
		static readonly XNamespace Wp = "WPNotification";

		internal abstract byte[] Payload();

		internal abstract string Target { get; }

		internal abstract int NotificationClass { get; }

		internal static byte[] Notification(string kind, params object[] content) => Encoding.UTF8.GetBytes(
			new XElement(Wp + "Notification", new XAttribute(XNamespace.Xmlns + "wp", Wp), new XElement(Wp + kind, content)).ToString(SaveOptions.DisableFormatting));

		internal static XElement Element(string name, object value) => new XElement(Wp + name, value);

		public Task SendAsync(Uri uri)
		{
			var client = new WebClient();
			// Always the immediate class for each kind; MPNS also defines delayed classes, which
			// this stub never sends.
			client.Headers["X-NotificationClass"] = NotificationClass.ToString();
			if (Target != null)
				client.Headers["X-WindowsPhone-Target"] = Target;
			client.Headers["Content-Type"] = Target == null ? "application/octet-stream" : "text/xml";
			// The task ends without reading the X-NotificationStatus and related headers MPNS
			// replies with.
			return client.UploadDataTaskAsync(uri, "POST", Payload());
		}
	}

	public class RawPushNotificationMessage : PushNotificationMessage
	{
		public byte[] RawData { get; set; }
		internal override string Target => null;
		internal override int NotificationClass => 3;
		internal override byte[] Payload() => RawData;
	}

	public class ToastPushNotificationMessage : PushNotificationMessage
	{
		public string Title { get; set; }
		public string SubTitle { get; set; }
		internal override string Target => "toast";
		internal override int NotificationClass => 2;
		internal override byte[] Payload() => Notification("Toast", Element("Text1", Title), Element("Text2", SubTitle));
	}

	public class TilePushNotificationMessage : PushNotificationMessage
	{
		public string Title { get; set; }
		public Uri BackgroundImageUri { get; set; }
		public int Count { get; set; }
		internal override string Target => "token";
		internal override int NotificationClass => 1;
		internal override byte[] Payload() => Notification("Tile", Element("BackgroundImage", BackgroundImageUri), Element("Count", Count), Element("Title", Title));
	}
}
