/*
 * Describes a site's address, position, time zone and UTM coordinates, raising PropertyChanged for
 * every change. Setting Latitude or Longitude recomputes Easting, Northing, UtmZone and TimeZone
 * through UpdateUtmCoordinates, using the current value of the other coordinate. Setting only one
 * of the pair therefore computes from the other's old value until it is set too. A TimeZone
 * assigned directly is overwritten whenever either coordinate changes.
 */
using System;
using System.Xml.Serialization;

namespace dorroTix.Models
{
	public class SiteInfo : ModelBase
	{
		#region Properties

		public string Address 
		{
			get { return m_address; }
			set
			{
				if (m_address == value) return;
				m_address = value;
				OnPropertyChanged("Address");
			}
		}

    public double Latitude 
		{
			get { return m_latitude; }
			set
			{
				if (m_latitude == value) return;
				m_latitude = value;
				OnPropertyChanged("Latitude");
        UpdateUtmCoordinates();
			}
		}

    public double Longitude
    {
      get { return m_longitude; }
      set
      {
        if (m_longitude == value) return;
        m_longitude = value;
        OnPropertyChanged("Longitude");
        UpdateUtmCoordinates();
      }
    }

    public int TimeZone
    {
      get { return m_timeZone; }
      set
      {
        if (m_timeZone == value) return;
        m_timeZone = value;
        OnPropertyChanged("TimeZone");
      }
    }

    public double Easting
    {
      get { return m_easting; }
      set
      {
        if (m_easting == value) return;
        m_easting = value;
        OnPropertyChanged("Easting");
      }
    }

    public double Northing
    {
      get { return m_northing; }
      set
      {
        if (m_northing == value) return;
        m_northing = value;
        OnPropertyChanged("Northing");
      }
    }

    public int UtmZone
    {
      get { return m_utmZone; }
      set
      {
        if (m_utmZone == value) return;
        m_utmZone = value;
        OnPropertyChanged("UtmZone");
      }
    }

		private string m_address;
		private double m_latitude;
    private double m_longitude;
    private int m_timeZone = 10;
    [XmlIgnore]
    private double m_easting;
    [XmlIgnore]
    private double m_northing;
    [XmlIgnore]
    private int m_utmZone = 55;

		#endregion

    /// <summary>
    /// Converts latitude and longitude to UTM on the WGS84 ellipsoid with the usual series
    /// expansion. nE is the prime-vertical radius of curvature and mE the meridional arc from the
    /// equator. t1E to t4E are the series terms in the longitude offset from the zone's central
    /// meridian.
    /// </summary>
    private void UpdateUtmCoordinates()
    {
      double a = 6378137; //assuming WGS84
      double k0 = 0.9996; //for UTM
      double eccentricity = 0.08181919191; //e
      double eccPrimeSquared = 0.006739497; //e'squared
      double A0 = 6367449;
      double A1 = 16038.43;
      double A2 = 16.83261;
      double A3 = 0.021984;
      double A4 = 0.000313;
      // Zones are 6 degrees wide. For example, Longitude 151 gives 31 + floor(25.17) = 56, a
      // central meridian of 6·56 − 183 = 153, and an offset of −2 degrees converted to radians.
      double longZone = 31 + Math.Floor(Longitude / 6.0);
      double midZoneLong = (6 * longZone) - 183;
      double longZoneRad = (Longitude - midZoneLong) * Math.PI / 180;
      double latRad = Latitude * Math.PI / 180;
      var nE = a / Math.Pow(1 - Math.Pow((eccentricity * Math.Sin(latRad)), 2), .5);
      var mE = A0 * latRad - A1 * Math.Sin(2 * latRad) + A2 * Math.Sin(4 * latRad) - A3 * Math.Sin(6 * latRad) + A4 * Math.Sin(8 * latRad);
      double mE0 = mE * k0;

      var t1E = nE * Math.Sin(latRad) * Math.Cos(latRad) / 2 * k0;
      var t2E = (nE * Math.Sin(latRad) * Math.Pow(Math.Cos(latRad), 3) / 24) * (5 - Math.Pow(Math.Tan(latRad), 2) + 9 * eccPrimeSquared * Math.Pow(Math.Cos(latRad), 2) + 4 * Math.Pow(eccPrimeSquared, 2) * Math.Pow(Math.Cos(latRad), 4)) * k0;

      var t3E = nE * Math.Cos(latRad) * k0;
      var t4E = Math.Pow(Math.Cos(latRad), 3) * (nE / 6) * (1 - Math.Pow(Math.Tan(latRad), 2) + eccPrimeSquared * Math.Pow(Math.Cos(latRad), 2)) * k0;

      double northing = mE0 + t1E * longZoneRad * longZoneRad + t2E * Math.Pow(longZoneRad, 4);
      // 500000 is the UTM false easting, so a point on the central meridian gets exactly 500000
      // metres.
      Easting = 500000 + (t3E * longZoneRad + t4E * Math.Pow(longZoneRad, 3));
      // Southern latitudes give a negative arc, and adding the 10,000,000 metre false northing
      // keeps Northing positive.
      if (northing < 0)
      {
        Northing = 10000000 + northing;
      }
      else
      {
        Northing = northing;
      }
      // This is the same zone number as longZone above.
      UtmZone = (int) (31 + Math.Floor(Longitude/6.0));

      // The offset is one hour per 15 degrees, rounded with Math.Round's round-to-even default.
      // For example, 151/15 = 10.07 gives 10, and 37.5/15 = 2.5 gives 2.
      TimeZone = (int) Math.Round(Longitude/15.0);
    }
  }
}
