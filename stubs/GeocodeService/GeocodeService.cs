// Small working replacement for the Bing Maps geocode service, geocoding from Places.txt.
using System;
using System.Configuration;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceModel;
using MapsEmulatorTest.GeocodeServiceReference;

[ServiceContract(Namespace = "http://dev.virtualearth.net/webservices/v1/geocode/contracts", Name = "IGeocodeService")]
public interface IGeocodeServiceSync
{
	[OperationContract]
	GeocodeResponse Geocode(GeocodeRequest request);

	[OperationContract]
	GeocodeResponse ReverseGeocode(ReverseGeocodeRequest request);
}

public class GeocodeService : IGeocodeServiceSync
{
	/// <summary>
	/// Places come only from Places.txt. Lookups match a name substring or take the nearest raw
	/// latitude and longitude, unlike Bing's geocoding.
	/// </summary>
	static readonly GeocodeResult[] Places = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Places.txt")).Select(l => l.Split('|'))
		.Select(p => new GeocodeResult { DisplayName = p[0], Location = new Location { Latitude = Double(p[1]), Longitude = Double(p[2]) } }).ToArray();

	static double Double(string text) => double.Parse(text, CultureInfo.InvariantCulture);

	static GeocodeResponse Answer(params GeocodeResult[] results) =>
		new GeocodeResponse { ResponseSummary = new ResponseSummary { StatusCode = ResponseStatusCode.Success }, Results = results };

	// The places whose name holds the query.
	public GeocodeResponse Geocode(GeocodeRequest request) =>
		Answer(Places.Where(p => p.DisplayName.IndexOf(request.Query, StringComparison.OrdinalIgnoreCase) >= 0).ToArray());

	// The place nearest the point.
	public GeocodeResponse ReverseGeocode(ReverseGeocodeRequest request) =>
		Answer(Places.OrderBy(p => Math.Pow(p.Location.Latitude - request.Location.Latitude, 2) + Math.Pow(p.Location.Longitude - request.Location.Longitude, 2)).First());

	static void Main()
	{
		var host = new ServiceHost(typeof(GeocodeService));
		host.AddServiceEndpoint(typeof(IGeocodeServiceSync), new BasicHttpBinding(), ConfigurationManager.AppSettings["Address"]);
		host.Open();
		Console.WriteLine("Geocode service at " + ConfigurationManager.AppSettings["Address"]);
		Console.ReadLine();
	}
}
