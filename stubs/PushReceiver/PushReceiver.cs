// Small receiver standing in for the push notification service and the phones: prints each POST.
using System;
using System.IO;
using System.Net;

static class PushReceiver
{
	static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : "http://localhost:8324/";
		var listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		Console.WriteLine("push receiver at " + prefix);
		while (true)
		{
			var context = listener.GetContext();
			var request = context.Request;
			string kind = request.Headers["X-WindowsPhone-Target"] == "token" ? "tile" : request.Headers["X-WindowsPhone-Target"] ?? "raw";
			Console.WriteLine("channel " + request.Url.AbsolutePath + ": " + kind + " " + new StreamReader(request.InputStream).ReadToEnd());
			// Always Received, with no subscription or device status headers, which MPNS also
			// sends.
			context.Response.AddHeader("X-NotificationStatus", "Received");
			context.Response.Close();
		}
	}
}
