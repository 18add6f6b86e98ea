// Stand-in for the Google Maps static map client (see README): the request goes to this machine,
// not to the map server.
using System;

namespace Google.Api.Maps.Service.StaticMaps
{
    public class StaticMap
    {
        private const string BaseAddress = "http://localhost/maps/api/staticmap";

        public string Center { get; set; }
        public string Zoom { get; set; }
        public string Size { get; set; }
        public string Markers { get; set; }
        public string MapType { get; set; }
        public string Sensor { get; set; }

        public Uri ToUri()
        {
            return new Uri(BaseAddress
                           + "?center=" + Uri.EscapeDataString(Center ?? string.Empty)
                           + "&zoom=" + Uri.EscapeDataString(Zoom ?? string.Empty)
                           + "&size=" + Uri.EscapeDataString(Size ?? string.Empty)
                           + "&markers=" + Uri.EscapeDataString(Markers ?? string.Empty)
                           + "&maptype=" + Uri.EscapeDataString(MapType ?? string.Empty)
                           + "&sensor=" + Uri.EscapeDataString(Sensor ?? string.Empty));
        }
    }
}
