// Stand-in for the Google Maps geocoding client (see README): no geocoding server can be reached,
// so only an address written as "latitude,longitude" is found.
using System.Globalization;

namespace Google.Api.Maps.Service.Geocoding
{
    public class GeocodingRequest
    {
        public string Address { get; set; }
        public string Sensor { get; set; }
    }

    public class GeocodingResponse
    {
        public ServiceResponseStatus Status { get; set; }
        public GeocodingResult[] Results { get; set; }
    }

    public class GeocodingResult
    {
        public Geometry Geometry { get; set; }
    }

    public class Geometry
    {
        public GeographicPosition Location { get; set; }
    }

    public static class GeocodingService
    {
        /// <summary>
        /// Answers Ok with one result for an address of two invariant decimals separated by a
        /// comma; any other address has no result.
        /// </summary>
        public static GeocodingResponse GetResponse(GeocodingRequest request)
        {
            var parts = (request.Address ?? string.Empty).Split(',');
            double latitude, longitude;
            if (parts.Length != 2
                || !double.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out latitude)
                || !double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out longitude))
            {
                return new GeocodingResponse { Status = ServiceResponseStatus.ZeroResults, Results = new GeocodingResult[0] };
            }

            var location = new GeographicPosition { Latitude = latitude, Longitude = longitude };
            return new GeocodingResponse
            {
                Status = ServiceResponseStatus.Ok,
                Results = new[] { new GeocodingResult { Geometry = new Geometry { Location = location } } }
            };
        }
    }
}
