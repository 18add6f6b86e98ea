/*
 * Reads a whitespace-separated text file into a list of wind records. It skips the first four
 * lines and takes the date, hour, wind speed and wind direction from fixed column positions on
 * each remaining line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.IO;

namespace dorroTix.Models
{
    // CALMET.DAT
    public class CalmetDataFile : IInputFile
    {
        public List<WindInfo> Rows { get; private set; }
        
        public static CalmetDataFile ReadFromFile(string filePath)
        {
            var file = new CalmetDataFile();
            file.Rows = new List<WindInfo>();
            var lines = File.ReadAllLines(filePath).ToList();
            // Parsing starts at index 4, so the first four lines are header lines; each later line
            // needs at least twelve fields.
            for (var lineIdx = 4; lineIdx < lines.Count; lineIdx++)
            {
                var line = lines[lineIdx];
                var pieces = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // Hours are shifted up by one, so a file hour of 0 becomes 1 and 23 becomes 24.
                // Speed and direction are parsed with the invariant culture, so a dot is the
                // decimal separator.
                var windInfo = new WindInfo()
                {
                    Year = Convert.ToInt32(pieces[0]),
                    Month = Convert.ToInt32(pieces[1]),
                    Day = Convert.ToInt32(pieces[2]),
                    Hour = Convert.ToInt32(pieces[3]) + 1, // make the hours 1 - 24
                    WindSpeed = Convert.ToDouble(pieces[10], CultureInfo.InvariantCulture),
                    WindDirection = Convert.ToDouble(pieces[11], CultureInfo.InvariantCulture)
                };
                file.Rows.Add(windInfo);
            }
            return file;
        }
    }
}
