using System;
using System.Diagnostics;
using Xunit;

public class GeocodeTests : IDisposable
{
	readonly Process service = PhoneShellTests.StartService("GeocodeService.exe");

	public void Dispose()
	{
		service.Kill();
	}

	// What the library's example prints for a place name and a point, asked through IGeocodeService.
	static string Example(string arguments) => PhoneShellTests.StartService("GeocodeExample.exe", arguments).StandardOutput.ReadToEnd();

	[Fact]
	public void GeocodeFindsThePlacesByName()
	{
		Assert.StartsWith("san: Success\n  San Francisco (37.7749, -122.4194)\n  San Diego (32.7157, -117.1611)\n", Example("san 0 0"));
	}

	[Fact]
	public void ReverseGeocodeGivesTheNearestPlace()
	{
		Assert.EndsWith("47.65 -122.15: Success\n  Redmond (47.674, -122.1215)\n", Example("Seattle 47.65 -122.15"));
	}
}
