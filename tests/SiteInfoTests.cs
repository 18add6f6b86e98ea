using dorroTix.Models;
using Xunit;

namespace dorroTix.Tests
{
    public class SiteInfoTests
    {
        [Fact]
        public void PositionGivesUtmCoordinatesAndTheNearestWholeHourTimeZone()
        {
            // Set as the site view model does: latitude, then longitude.
            var melbourne = new SiteInfo { Latitude = -37.817, Longitude = 144.967 };
            var london = new SiteInfo { Latitude = 51.5007, Longitude = -0.1246 };

            // Melbourne by the Krueger transverse Mercator series on WGS84: zone 55, 321,056 E, 5,812,542 N.
            Assert.Equal(55, melbourne.UtmZone);
            Assert.InRange(melbourne.Easting, 321056 - 30, 321056 + 30);
            Assert.InRange(melbourne.Northing, 5812542 - 30, 5812542 + 30);
            Assert.Equal(10, melbourne.TimeZone);
            Assert.Equal(0, london.TimeZone);
        }
    }
}
