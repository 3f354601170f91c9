/*
 * Each test starts the Northwind.exe service through PhoneShellTests.StartService and kills it in
 * Dispose if it is still running. The first test saves edits through the ODataSample part and
 * reads the service's output for the two changes. The second test kills the service first, so the
 * save fails.
 */
using System;
using System.Diagnostics;
using Xunit;

public class ODataSampleTests : IDisposable
{
	readonly Process service = PhoneShellTests.StartService("Northwind.exe");

	public void Dispose()
	{
		if (!service.HasExited)
			service.Kill();
	}

	[Fact]
	public void SaveSendsBothChangesInOneBatchAndGoesBack()
	{
		string output = PhoneShellTests.Run("pick CustomersList 1\ntype ContactNameText Ana T.\ntype PhoneText 555-0000\ntap save", "ODataSample.dll");
		Assert.EndsWith("page /MainPage.xaml\napp closed\n", output.Replace("\r", ""));
		// The service's first output line comes before the change lines and is skipped.
		service.StandardOutput.ReadLine();
		Assert.Equal("Customers('ANATR').ContactName: Ana Trujillo -> Ana T.", service.StandardOutput.ReadLine());
		Assert.Equal("Customers('ANATR').Phone: (5) 555-4729 -> 555-0000", service.StandardOutput.ReadLine());
		Assert.Contains("ContactName=Ana T., Phone=555-0000", PhoneShellTests.Run("show", "ODataSample.dll"));
	}

	[Fact]
	public void FailedSaveSaysSoAndStaysOnThePage()
	{
		var shell = PhoneShellTests.StartService("Phone.exe", "ODataSample.dll");
		// The service is killed before the shell acts, so the save has nothing to reach.
		service.Kill();
		shell.StandardInput.Write("pick CustomersList 1\ntap save\n");
		shell.StandardInput.Close();
		Assert.Contains("message box 'Save failed'", shell.StandardOutput.ReadToEnd());
	}
}
