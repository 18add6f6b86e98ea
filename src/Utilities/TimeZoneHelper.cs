/*
 * Resolves a map coordinate and a moment to a Windows TimeZoneInfo. GetLocalTimeZone calls the
 * Google Maps Time Zone web service synchronously and deserializes its JSON reply into
 * GoogleTimeZone. It then passes the returned IANA zone id to IanaToWindows. That method maps the
 * id to a Windows id through Noda Time's TZDB canonical-id table and Windows mapping table, and
 * returns null when no mapping exists.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using Newtonsoft.Json;
using NodaTime;
using NodaTime.TimeZones;

namespace dorroTix.Utilities
{
  public class GoogleTimeZone
  {
    public double DstOffset { get; set; }

    public double RawOffset { get; set; }

    public string Status { get; set; }

    public string TimeZoneId { get; set; }

    public string TimeZoneName { get; set; }
  }

  public static class TimeZoneHelper
  {
    #region Methods

    /// <summary>
    /// Returns null when the lookup replies with an error status or the zone has no Windows id.
    /// </summary>
    public static TimeZoneInfo GetLocalTimeZone(double latitude, double longitude, DateTime utcDate)
    {
      // DateTime subtraction ignores Kind, so utcDate must already hold UTC for this to be a
      // correct Unix timestamp.
      double unixTimestamp = (utcDate - new DateTime(1970, 1, 1)).TotalSeconds;

      // Invariant culture keeps the decimal separator as '.' in the coordinates and timestamp
      // whatever the machine's locale.
      var url = string.Format(CultureInfo.InvariantCulture, "https://maps.googleapis.com/maps/api/timezone/json?location={0},{1}&timestamp={2}", latitude, longitude, unixTimestamp);
      string json;
      // .Result blocks the calling thread until the response arrives. The body is read whatever
      // the HTTP status, and only the JSON Status field decides success.
      using (var client = new HttpClient())
      using (var result = client.GetAsync(url).Result)
      {
        json = result.Content.ReadAsStringAsync().Result;
      }
      var googleTimeZone = JsonConvert.DeserializeObject<GoogleTimeZone>(json);
      if (googleTimeZone.Status != "OK")
        return null;
      var ianaZoneId = googleTimeZone.TimeZoneId;
      var windowsZoneId = IanaToWindows(ianaZoneId);
      if (windowsZoneId == null)
        return null;
      // FindSystemTimeZoneById throws TimeZoneNotFoundException if the mapped id is not installed
      // on this machine.
      var localTimeZone = TimeZoneInfo.FindSystemTimeZoneById(windowsZoneId);
      return localTimeZone;
    }

    public static string IanaToWindows(string ianaZoneId)
    {
      // Display as "Etc/UTC":
      // * "Etc/UTC"  from Noda Time's TzdbDateTimeZoneSource.WindowsMapping.primaryTimeZoneIdMap. Matches http://cldr.unicode.org/development/development-process/design-proposals/extending-windows-time-zone-names ,
      // * "Etc/UCT"  from Noda Time's TzdbDateTimeZoneSource.CanonicalIdMap,
      // * "Etc/GMT"  from TimeZoneConverter's Gnu mapping.

      var etcUtcTimezones = new[] { "Etc/UTC", "Etc/UCT", "Etc/GMT" };
      if (etcUtcTimezones.Contains(ianaZoneId, StringComparer.Ordinal))
        return "UTC";

      var tzdbSource = TzdbDateTimeZoneSource.Default;
      // Candidates are every id whose canonical target is ianaZoneId, plus ianaZoneId's own
      // canonical id when it has one. This lets both link names and canonical names match. The
      // query is lazy and is re-run for each mapping checked below.
      var possibleZones = tzdbSource.CanonicalIdMap.Where(x => x.Value.Equals(ianaZoneId, StringComparison.Ordinal)).Select(x => x.Key);

      if (tzdbSource.CanonicalIdMap.ContainsKey(ianaZoneId))
        possibleZones = possibleZones.Concat(new[] { tzdbSource.CanonicalIdMap[ianaZoneId] });

      var mapZones = tzdbSource.WindowsMapping.MapZones;
      // The first Windows mapping that lists any candidate among its TZDB ids wins.
      var nodatimeMapping = mapZones.FirstOrDefault(x => x.TzdbIds.Any(possibleZones.Contains));

      if (nodatimeMapping == null)
        return null;

      return nodatimeMapping.WindowsId;
    }

    #endregion
  }
}
