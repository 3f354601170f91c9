/*
 * Data contracts for the geocode service's requests and replies. DataContractSerializer matches
 * each element by name and namespace, so these namespaces have to match the service's: geocode for
 * the request, response and result types, common for Location and ResponseSummary. A
 * GeocodeRequest carries text to look up and a ReverseGeocodeRequest a point; both are answered
 * with a GeocodeResponse holding a status and the matching results.
 */
using System.Runtime.Serialization;

namespace MapsEmulatorTest.GeocodeServiceReference {
    [DataContract(Namespace="http://dev.virtualearth.net/webservices/v1/geocode")]
    public class GeocodeRequest {
        [DataMember]
        public string Query { get; set; }
    }

    [DataContract(Namespace="http://dev.virtualearth.net/webservices/v1/geocode")]
    public class ReverseGeocodeRequest {
        [DataMember]
        public Location Location { get; set; }
    }

    [DataContract(Namespace="http://dev.virtualearth.net/webservices/v1/geocode")]
    public class GeocodeResponse {
        [DataMember]
        public ResponseSummary ResponseSummary { get; set; }

        [DataMember]
        public GeocodeResult[] Results { get; set; }
    }

    [DataContract(Namespace="http://dev.virtualearth.net/webservices/v1/geocode")]
    public class GeocodeResult {
        [DataMember]
        public string DisplayName { get; set; }

        [DataMember]
        public Location Location { get; set; }
    }

    [DataContract(Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    public class Location {
        [DataMember]
        public double Latitude { get; set; }

        [DataMember]
        public double Longitude { get; set; }
    }

    [DataContract(Namespace="http://dev.virtualearth.net/webservices/v1/common")]
    public class ResponseSummary {
        [DataMember]
        public ResponseStatusCode StatusCode { get; set; }
    }
}
