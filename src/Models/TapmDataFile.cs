/*
 * Reads a CSV file through CSVReader into WindInfo rows, one per data row. The date comes from
 * column 0, the hour from column 1, and wind speed and direction from columns 3 and 4.
 */
namespace dorroTix.Models
{
    using System.Collections.Generic;
    using System;
    using System.Data;
    using System.Globalization;
    using VEMETCS.Utilities;

    public class TapmDataFile:IInputFile
    {
        public List<WindInfo> Rows { get; private set; }

        public static TapmDataFile ReadFromFile(string filePath)
        {
            var dataTable = CSVReader.ReadCSVFile(filePath, true, 0);

            TapmDataFile res = new TapmDataFile();
            res.Rows = new List<WindInfo>();

            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];
                WindInfo item = new WindInfo();
                
                // The date must be exactly eight digits, e.g. 20120704 gives year 2012, month 7,
                // day 4; any other form makes ParseExact throw.
                DateTime dt = DateTime.ParseExact(row[0].ToString(), "yyyyMMdd", null);
                item.Year = dt.Year;
                item.Month = dt.Month;
                item.Day = dt.Day;

                item.Hour = int.Parse(row[1].ToString());
                // Invariant culture keeps a dot as the decimal separator whatever the machine
                // locale.
                item.WindSpeed = double.Parse(row[3].ToString(), CultureInfo.InvariantCulture);
                item.WindDirection = double.Parse(row[4].ToString(), CultureInfo.InvariantCulture);
                res.Rows.Add(item);
            }

            return res;
        }
    }
}
