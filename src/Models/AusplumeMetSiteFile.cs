/*
 * Parses a whitespace-separated met-site text file into WindInfo rows through ReadFromFile, the
 * only place Rows is filled. GetWindInfo then hands back just the speed and direction.
 */
namespace dorroTix.Models
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;

    public class AusplumeMetSiteFile:IInputFile
    {
        public List<WindInfo> Rows { get; private set; }
    
        public static AusplumeMetSiteFile ReadFromFile(string surfaceMetSitePath)
        {
            AusplumeMetSiteFile res = new AusplumeMetSiteFile();
            res.Rows = new List<WindInfo>();
            
            List<string> lines = File.ReadLines(surfaceMetSitePath).ToList();
            // Starts at 1 so the first line is treated as a header and skipped.
            for (int i = 1; i < lines.Count; i++)
            {
                string[] tokens = lines[i].Split(new char[]{' '}, StringSplitOptions.RemoveEmptyEntries);
                WindInfo item = new WindInfo();

                // The first token packs the timestamp as two-digit year, month, day and hour, e.g.
                // 98031512 gives 1998-03-15 hour 12.
                string dateTime = tokens[0];
                item.Year = int.Parse(dateTime.Substring(0, 2)) + 2000;
                // Two-digit years 00 to 50 map to 2000-2050, and 51 to 99 map to 1951-1999.
                if (item.Year > 2050)
                {
                    item.Year -= 100;
                }

                item.Month = int.Parse(dateTime.Substring(2, 2));
                item.Day = int.Parse(dateTime.Substring(4, 2));
                item.Hour = int.Parse(dateTime.Substring(6, 2));
                item.WindSpeed = double.Parse(tokens[2], CultureInfo.InvariantCulture);
                item.WindDirection = double.Parse(tokens[3], CultureInfo.InvariantCulture);
                res.Rows.Add(item);
            }

            return res;
        }

        /// <summary>
        /// Returns new objects that carry only direction and speed, so their date fields stay at
        /// the defaults.
        /// </summary>
        public List<WindInfo> GetWindInfo()
        {
            var res = Rows.Select(row =>
                {
                    return new WindInfo()
                        {
                            WindDirection = row.WindDirection,WindSpeed = row.WindSpeed
                        };
                }).ToList();
            return res;
        }
    }
}
