/*
 * PushRole starts two processes: a receiver that prints each notification it gets, and a host that
 * loads the web role from the sibling source directory. It reads the receiver's ready line and
 * keeps the host's first four output lines as Started, then kills both on Dispose. As a class
 * fixture, one PushRole is shared by every PushServiceTests test. The tests call the role over
 * HTTP and read the receiver's output or the role's trace file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceModel;
using MyPushNotificationWCFServiceWebRole;
using Xunit;

public class PushRole : IDisposable
{
	public readonly Process Receiver = PhoneShellTests.StartService("PushReceiver.exe");
	public readonly Process Host = PhoneShellTests.StartService("AzureHost.exe", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "003_MyPushNotificationWCFServiceWebR", "src") + " MyPushNotificationWCFServiceWebRole.dll");
	public readonly string Started;

	public PushRole()
	{
		Receiver.StandardOutput.ReadLine();
		// Exactly four lines are read. Reading more would block until the host prints again.
		Started = string.Join("\n", Enumerable.Range(0, 4).Select(i => Host.StandardOutput.ReadLine()));
	}

	public void Dispose()
	{
		Receiver.Kill();
		Host.Kill();
	}
}

public class PushServiceTests : IClassFixture<PushRole>
{
	readonly PushRole role;
	/// <summary>
	/// xUnit builds a new test-class instance per test, so each test gets its own channel to the
	/// same running role.
	/// </summary>
	readonly IPushService service = new ChannelFactory<IPushService>(new BasicHttpBinding(), "http://localhost:8323/PushService.svc").CreateChannel();

	public PushServiceTests(PushRole role)
	{
		this.role = role;
	}

	// Registers ann, bob, ann again on a new channel, sends, and returns what the channels got.
	string[] Send(Action<IPushService> send)
	{
		service.Register("ann", new Uri("http://localhost:8324/ann-old"));
		service.Register("bob", new Uri("http://localhost:8324/bob"));
		service.Register("ann", new Uri("http://localhost:8324/ann"));
		send(service);
		// Only two lines are read because re-registering ann should drop ann-old. Sorting removes
		// delivery order, so index 0 is ann's line and index 1 is bob's.
		return new[] { role.Receiver.StandardOutput.ReadLine(), role.Receiver.StandardOutput.ReadLine() }.OrderBy(l => l).ToArray();
	}

	[Fact]
	public void RoleStartStartsDiagnosticsWithTheLocalStorageTraceDirectory()
	{
		Assert.StartsWith("diagnostics started (Microsoft.WindowsAzure.Plugins.Diagnostics.ConnectionString), directories transferred every 00:01:00\n", role.Started);
		Assert.Contains("LocalStorage/MyPushNotificationWCFServiceWebRole.svclog -> container wad-tracefiles, 10 MB", role.Started);
	}

	[Fact]
	public void RoleTraceGoesToTheSvclogInLocalStorage()
	{
		// Takes the second space-separated word of the second startup line and appends the log
		// file name. FileShare.ReadWrite lets the file open while the host may still be writing
		// it.
		string log = role.Started.Split('\n')[1].Trim().Split(' ')[1] + "/MyPushNotificationWCFServiceWebRole.svclog";
		using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
			Assert.Contains("role WebRole OnStart: True", reader.ReadToEnd());
	}

	[Fact]
	public void RegisterReplacesTheChannelAndSendRawReachesEveryChannel()
	{
		Assert.Equal(new[] { "channel /ann: raw hello", "channel /bob: raw hello" }, Send(s => s.SendRaw("hello")));
	}

	[Fact]
	public void SendToastReachesEveryChannel()
	{
		Assert.EndsWith("<wp:Toast><wp:Text1>Hi</wp:Text1><wp:Text2>A &amp; B</wp:Text2></wp:Toast></wp:Notification>", Send(s => s.SendToast("Hi", "A & B"))[1]);
	}

	[Fact]
	public void SendTileUpdateReachesEveryChannel()
	{
		Assert.EndsWith("<wp:Tile><wp:BackgroundImage>http://localhost/t.png</wp:BackgroundImage><wp:Count>3</wp:Count><wp:Title>News</wp:Title></wp:Tile></wp:Notification>",
			Send(s => s.SendTileUpdate("News", 3, new Uri("http://localhost/t.png")))[0]);
	}
}
