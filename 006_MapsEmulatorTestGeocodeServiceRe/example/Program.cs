/*
 * Calls the geocode service twice over one WCF channel, with a basic HTTP binding to the address
 * in the GeocodeService app setting, and prints each reply. Each Begin call is passed straight to
 * its End, so each call blocks until its reply is in.
 */
using System;
using System.Configuration;
using System.Globalization;
using System.ServiceModel;
using MapsEmulatorTest.GeocodeServiceReference;

namespace MapsEmulatorTest.Example
{
    // Geocodes the place name and reverse-geocodes the point given: GeocodeExample NAME LATITUDE LONGITUDE
    static class Program
    {
        static void Main(string[] args)
        {
            var service = new ChannelFactory<IGeocodeService>(new BasicHttpBinding(), ConfigurationManager.AppSettings["GeocodeService"]).CreateChannel();
            Print(args[0], service.EndGeocode(service.BeginGeocode(new GeocodeRequest { Query = args[0] }, null, null)));
            // InvariantCulture keeps the dot as the decimal separator, so 47.6 parses the same
            // whatever the machine's culture.
            var point = new Location { Latitude = double.Parse(args[1], CultureInfo.InvariantCulture), Longitude = double.Parse(args[2], CultureInfo.InvariantCulture) };
            Print(args[1] + " " + args[2], service.EndReverseGeocode(service.BeginReverseGeocode(new ReverseGeocodeRequest { Location = point }, null, null)));
        }

        static void Print(string asked, GeocodeResponse response)
        {
            Console.WriteLine(asked + ": " + response.ResponseSummary.StatusCode);
            foreach (var result in response.Results)
                Console.WriteLine("  " + result.DisplayName + " (" + result.Location.Latitude + ", " + result.Location.Longitude + ")");
        }
    }
}
