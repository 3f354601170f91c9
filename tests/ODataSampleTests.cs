using System;
using System.Diagnostics;
using Xunit;

public class ODataSampleTests : IDisposable
{
	// The Northwind replacement, started fresh from its data file for each test.
	readonly Process service = PhoneShellTests.StartService("Northwind.exe");

	public void Dispose()
	{
		service.Kill();
	}

	[Fact]
	public void StartPageListsTheCustomersFromTheService()
	{
		Assert.Contains("CustomersList: CompanyName=Alfreds Futterkiste, ContactName=Maria Anders", PhoneShellTests.Run("show", "ODataSample.dll"));
	}

	[Fact]
	public void SaveSendsBothChangesInOneBatchAndGoesBack()
	{
		string output = PhoneShellTests.Run("pick CustomersList 1\ntype ContactNameText Ana T.\ntype PhoneText 555-0000\ntap save", "ODataSample.dll");
		Assert.EndsWith("page /MainPage.xaml\napp closed\n", output.Replace("\r", ""));
		service.StandardOutput.ReadLine();
		Assert.Equal("Customers('ANATR').ContactName: Ana Trujillo -> Ana T.", service.StandardOutput.ReadLine());
		Assert.Equal("Customers('ANATR').Phone: (5) 555-4729 -> 555-0000", service.StandardOutput.ReadLine());
		Assert.Contains("ContactName=Ana T., Phone=555-0000", PhoneShellTests.Run("show", "ODataSample.dll"));
	}
}
