using System;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using MapsEmulatorTest.GeocodeServiceReference;
using Xunit;

public class GeocodeTests : IDisposable
{
	readonly Process service = PhoneShellTests.StartService("GeocodeService.exe");
	readonly IGeocodeService client = new ChannelFactory<IGeocodeService>(new BasicHttpBinding(), "http://localhost:8322/GeocodeService.svc").CreateChannel();

	public void Dispose()
	{
		service.Kill();
	}

	[Fact]
	public void GeocodeFindsThePlacesByName()
	{
		var response = client.EndGeocode(client.BeginGeocode(new GeocodeRequest { Query = "san" }, null, null));
		Assert.Equal(ResponseStatusCode.Success, response.ResponseSummary.StatusCode);
		Assert.Equal(new[] { "San Francisco", "San Diego" }, response.Results.Select(r => r.DisplayName));
		Assert.Equal(37.7749, response.Results[0].Location.Latitude);
	}

	[Fact]
	public void ReverseGeocodeGivesTheNearestPlace()
	{
		var point = new Location { Latitude = 47.65, Longitude = -122.15 };
		var response = client.EndReverseGeocode(client.BeginReverseGeocode(new ReverseGeocodeRequest { Location = point }, null, null));
		Assert.Equal("Redmond", response.Results.Single().DisplayName);
	}
}
