using System.Data;
using System.IO;
using System.Linq;

namespace VEMETCS.Utilities
{
    public class CSVReader
    {
        /// <summary>
        /// Reads a comma-separated file into a table of text values, one row per non-empty line.
        /// The first linesToSkip lines are passed over; when hasHeader is set, the next line names
        /// the columns. The last line is kept, so readers drop a footer themselves.
        /// </summary>
        public static DataTable ReadCSVFile(string filePath, bool hasHeader, int linesToSkip)
        {
            var dataTable = new DataTable();
            var lines = File.ReadLines(filePath).Skip(linesToSkip).Where(line => line.Trim().Length > 0).ToList();

            if (hasHeader && lines.Count > 0)
            {
                foreach (var columnName in lines[0].Split(','))
                {
                    dataTable.Columns.Add(columnName.Trim());
                }

                lines.RemoveAt(0);
            }

            foreach (var line in lines)
            {
                var values = line.Split(',');
                // Columns are added for a line longer than the header.
                while (dataTable.Columns.Count < values.Length)
                {
                    dataTable.Columns.Add();
                }

                dataTable.Rows.Add(values.Select(value => (object)value.Trim()).ToArray());
            }

            return dataTable;
        }
    }
}
