/*
 * Loads a profile text file of whitespace-separated columns into ProfileFileEntry rows, one per
 * line, and reduces those rows to plain WindInfo records. ReadFromFile parses each line in a fixed
 * column order. GetWindInfo copies only wind direction and speed, dropping height, temperature and
 * the sigma values.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using dorroTix.Utilities;

namespace dorroTix.Models {
    public class ProfileFile : IInputFile {
        public List<WindInfo> Rows { get; set; }

        #region Constructor

        public ProfileFile() {
            Rows = new List<WindInfo>();
        }

        #endregion

        #region Methods

        public static ProfileFile ReadFromFile(string filePath) {
            var profileFile = new ProfileFile();

            var fileLines = File.ReadAllLines(filePath).ToList();
            foreach (string line in fileLines) {
                int index = 0;
                // Runs of spaces count as one separator, and tabs are not split on. A blank line
                // yields an empty array, so reading index 0 throws IndexOutOfRangeException. A
                // line with fewer than eleven values throws the same way, and any values after the
                // eleventh are ignored.
                string[] lineData = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                var dataRow = new ProfileFileEntry();
                // The year column holds two digits and is shifted into the 2000s, so 15 becomes
                // 2015.
                dataRow.Year = Convert.ToInt32(lineData[index++]) + 2000;
                dataRow.Month = Convert.ToInt32(lineData[index++]);
                dataRow.Day = Convert.ToInt32(lineData[index++]);
                dataRow.Hour = Convert.ToInt32(lineData[index++]);
                dataRow.MeasurementHeight = Convert.ToDouble(lineData[index++]);
                dataRow.Top = Convert.ToInt32(lineData[index++]);
                dataRow.WindDirection = Convert.ToDouble(lineData[index++]);
                dataRow.WindSpeed = Convert.ToDouble(lineData[index++]);
                dataRow.Temperature = Convert.ToDouble(lineData[index++]);
                dataRow.SigmaTheta = Convert.ToDouble(lineData[index++]);
                dataRow.SigmaW = Convert.ToDouble(lineData[index]);
                profileFile.Rows.Add(dataRow);
            }
            
            return profileFile;
        }

        public List<WindInfo> GetWindInfo() {
            return Rows.Select(row => new WindInfo() {
                                                         WindDirection = row.WindDirection, WindSpeed = row.WindSpeed
                                                     }).ToList();           
        }
        #endregion

        /// <summary>
        /// Matches the eleven columns read per line, indices 0 through 10.
        /// </summary>
        public const int NumProperties = 11;
    }
}
