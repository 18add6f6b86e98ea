// Stand-in for the Google Maps service client (see README): only the members the site panel uses.
namespace Google.Api.Maps.Service
{
    public class GeographicPosition
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public enum ServiceResponseStatus
    {
        Ok,
        ZeroResults
    }
}
