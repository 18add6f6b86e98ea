/*
 * Writes a DataTable to a comma-separated file in the given directory and creates the directory if
 * it is missing. The file holds a header line of column names, then one line per row in table
 * order.
 */
using System.Linq;
using System.Text;
using System.Data;
using System.IO;

namespace dorroTix.Utilities
{
    public class CSVWriter
    {
        public static void WriteDataTable(DataTable data, string outputDirectory, string filename)
        {
            string outputDirFileName = Path.Combine(outputDirectory, filename);
            if (!Directory.Exists(outputDirectory))
            {
                Directory.CreateDirectory(outputDirectory);
            }

            // This StreamWriter constructor overwrites any existing file with the same name.
            using (StreamWriter sw = new StreamWriter(outputDirFileName))
            {
                StringBuilder sb = new StringBuilder();

                for (int i = 0; i < data.Columns.Count; i++)
                {
                    sb.Append(data.Columns[i].ColumnName);

                    // Commas go only between fields, so no comma follows the last column.
                    if (i != data.Columns.Count - 1)
                        sb.Append(",");
                }

                sw.WriteLine(sb.ToString());

                foreach (DataRow row in data.Rows)
                {
                    // A new builder for each row keeps each line's text apart from the header and
                    // from earlier rows.
                    sb = new StringBuilder();

                    for (int i = 0; i < row.ItemArray.Length; i++)
                    {
                        // DBNull values come out as empty fields; a value holding a comma, quote or
                        // line break is quoted, with its quotes doubled.
                        var value = row.ItemArray[i].ToString();
                        // For example, the value a"b,c is written as "a""b,c".
                        if (value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) >= 0)
                            value = "\"" + value.Replace("\"", "\"\"") + "\"";
                        sb.Append(value);

                        if (i != row.ItemArray.Length - 1)
                            sb.Append(",");
                    }

                    sw.WriteLine(sb.ToString());
                }
            }
        }
    }
}
