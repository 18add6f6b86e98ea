using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using NodaTime;
using NodaTime.TimeZones;

namespace dorroTix.Models {
    /// <summary>
    /// Reads an AERMOD surface file (AERMET's .sfc output): a header line with the site's latitude
    /// and longitude, then one whitespace-separated record per hour.
    /// </summary>
    public class SurfaceFile : IInputFile {
        public List<WindInfo> Rows { get; private set; }

        public SiteInfo SiteInfo { get; private set; }

        #region Methods

        /// <summary>
        /// The file's hours are local standard time; with useDaylightSavings set, the records that
        /// fall in daylight-saving time in the site's zone move one hour on.
        /// </summary>
        public static SurfaceFile ReadFromFile(string filePath, bool useDaylightSavings) {
            var surfaceFile = new SurfaceFile { Rows = new List<WindInfo>(), SiteInfo = new SiteInfo() };

            var lines = File.ReadAllLines(filePath);
            var header = lines[0].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            surfaceFile.SiteInfo.Latitude = ParseCoordinate(header[0]);
            surfaceFile.SiteInfo.Longitude = ParseCoordinate(header[1]);

            var zone = useDaylightSavings ? FindNearestZone(surfaceFile.SiteInfo.Latitude, surfaceFile.SiteInfo.Longitude) : null;

            for (var lineIdx = 1; lineIdx < lines.Length; lineIdx++) {
                var pieces = lines[lineIdx].Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (pieces.Length == 0) {
                    continue;
                }

                // Only the fields an entry holds are read; 3 (day of year), 8, 12 to 14, 17 and 19
                // to 23 are passed over.
                var entry = new SurfaceFileEntry {
                    Year = Convert.ToInt32(pieces[0]) + 2000,
                    Month = Convert.ToInt32(pieces[1]),
                    Day = Convert.ToInt32(pieces[2]),
                    Hour = Convert.ToInt32(pieces[4]),
                    SensibleHeatFlux = Convert.ToDouble(pieces[5], CultureInfo.InvariantCulture),
                    SurfaceFrictionVelocity = Convert.ToDouble(pieces[6], CultureInfo.InvariantCulture),
                    ConvectiveVelocityScale = Convert.ToDouble(pieces[7], CultureInfo.InvariantCulture),
                    ConvectiveMixingHeight = Convert.ToDouble(pieces[9], CultureInfo.InvariantCulture),
                    MechanicalMixingHeight = Convert.ToDouble(pieces[10], CultureInfo.InvariantCulture),
                    MoninObukhovLength = Convert.ToDouble(pieces[11], CultureInfo.InvariantCulture),
                    WindSpeed = Convert.ToDouble(pieces[15], CultureInfo.InvariantCulture),
                    WindDirection = Convert.ToDouble(pieces[16], CultureInfo.InvariantCulture),
                    SurfaceTemperature = Convert.ToDouble(pieces[18], CultureInfo.InvariantCulture),
                    CloudCover = Convert.ToDouble(pieces[24], CultureInfo.InvariantCulture)
                };

                // Two-digit years pivot at 2050, as in AusplumeMetSiteFile.
                if (entry.Year > 2050) {
                    entry.Year -= 100;
                }

                if (zone != null && IsDaylightSavingTime(zone, entry)) {
                    entry.Hour++;
                    if (entry.Hour > 24) {
                        // Hour 24 rolls into hour 1 of the next day.
                        var nextDay = new DateTime(entry.Year, entry.Month, entry.Day).AddDays(1);
                        entry.Year = nextDay.Year;
                        entry.Month = nextDay.Month;
                        entry.Day = nextDay.Day;
                        entry.Hour = 1;
                    }
                }

                surfaceFile.Rows.Add(entry);
            }

            return surfaceFile;
        }

        /// <summary>
        /// One column per entry member and one row per record, values as read.
        /// </summary>
        public DataTable ToDataTable() {
            var table = new DataTable();
            foreach (var name in new[] { "Year", "Month", "Day", "Hour" }) {
                table.Columns.Add(name, typeof(int));
            }

            foreach (var name in new[] { "SensibleHeatFlux", "SurfaceFrictionVelocity", "ConvectiveVelocityScale", "ConvectiveMixingHeight", "MechanicalMixingHeight", "MoninObukhovLength", "SurfaceTemperature", "CloudCover", "WindSpeed", "WindDirection" }) {
                table.Columns.Add(name, typeof(double));
            }

            foreach (SurfaceFileEntry row in Rows) {
                table.Rows.Add(row.Year, row.Month, row.Day, row.Hour, row.SensibleHeatFlux, row.SurfaceFrictionVelocity, row.ConvectiveVelocityScale,
                               row.ConvectiveMixingHeight, row.MechanicalMixingHeight, row.MoninObukhovLength, row.SurfaceTemperature, row.CloudCover,
                               row.WindSpeed, row.WindDirection);
            }

            return table;
        }

        /// <summary>
        /// A coordinate is a number followed by its hemisphere letter, e.g. 37.817S; south and west
        /// are negative.
        /// </summary>
        private static double ParseCoordinate(string text) {
            var value = Convert.ToDouble(text.Substring(0, text.Length - 1), CultureInfo.InvariantCulture);
            var hemisphere = char.ToUpper(text[text.Length - 1]);
            return (hemisphere == 'S' || hemisphere == 'W') ? -value : value;
        }

        /// <summary>
        /// The tz database zone whose location is nearest, with longitude distances scaled by the
        /// cosine of the latitude.
        /// </summary>
        private static DateTimeZone FindNearestZone(double latitude, double longitude) {
            var scale = Math.Cos(latitude * Math.PI / 180);
            var nearest = TzdbDateTimeZoneSource.Default.ZoneLocations
                .OrderBy(p => Math.Pow(p.Latitude - latitude, 2) + Math.Pow((p.Longitude - longitude) * scale, 2))
                .First();
            return DateTimeZoneProviders.Tzdb[nearest.ZoneId];
        }

        /// <summary>
        /// The record's hour ends at its day's midnight plus Hour hours of local standard time.
        /// </summary>
        private static bool IsDaylightSavingTime(DateTimeZone zone, WindInfo entry) {
            var local = new LocalDateTime(entry.Year, entry.Month, entry.Day, 0, 0).PlusHours(entry.Hour);
            var standardOffset = zone.GetZoneInterval(local.InUtc().ToInstant()).StandardOffset;
            return zone.GetZoneInterval(local.WithOffset(standardOffset).ToInstant()).Savings != Offset.Zero;
        }

        #endregion
    }
}
