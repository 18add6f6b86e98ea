/*
 * Loads hourly wind records from a CSV file into a list of WindInfo rows. ReadFromFile turns each
 * data row except the last into one WindInfo, reading year, month, day and hour from columns 0 to
 * 3, direction from column 4 and speed from column 5, with ParseDouble reading the two
 * measurements.
 */
using System.Collections.Generic;
using System.Globalization;

namespace dorroTix.Models
{
    public class RawInfo1HourFile : IInputFile
    {
        public List<WindInfo> Rows { get; private set; }

        public static RawInfo1HourFile ReadFromFile(string filePath)
        {
            var dataTable = VEMETCS.Utilities.CSVReader.ReadCSVFile(filePath, true, 0);
            var inputFile = new RawInfo1HourFile();
            inputFile.Rows = new List<WindInfo>();

            // The loop stops one short of the row count, so the last row is never read; a table
            // with zero or one row gives an empty list.
            for (int i = 0; i < dataTable.Rows.Count - 1; i++) // -1 to skip footer row)
            {
                var row = dataTable.Rows[i];

                // Date fields go through int.Parse, so a blank or non-numeric date cell throws
                // FormatException instead of becoming 0 as the wind fields do.
                var info = new WindInfo
                               {
                                   Year = int.Parse(row[0].ToString()),
                                   Month = int.Parse(row[1].ToString()),
                                   Day = int.Parse(row[2].ToString()),
                                   Hour = int.Parse(row[3].ToString()),
                                   WindSpeed = ParseDouble(row[5].ToString()),
                                   WindDirection = ParseDouble(row[4].ToString())
                               };

                inputFile.Rows.Add(info);
            }

            return inputFile;
        }

        public static double ParseDouble(string entry)
        {
            // Blank or whitespace-only text gives 0 instead of an exception; any other text must
            // be a number or double.Parse throws.
            if (string.IsNullOrEmpty(entry.Trim()))
            {
                return 0;
            }

            // Parses with a dot as the decimal point, whatever the machine's culture.
            return double.Parse(entry, CultureInfo.InvariantCulture);
        }
    }
}
