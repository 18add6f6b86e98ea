using System;
using System.Globalization;
using System.IO;
using System.Threading;
using dorroTix.Models;
using dorroTix.Utilities;
using Xunit;

namespace dorroTix.Tests
{
    public class ReaderTests
    {
        /// <summary>
        /// Data files are read from a data folder beside the test assembly, so they must be copied
        /// to the output directory.
        /// </summary>
        public static string DataPath(string fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", fileName);
        }

        [Fact]
        public void AusplumeMetSiteFileSkipsTheHeaderAndPivotsTwoDigitYears()
        {
            var rows = AusplumeMetSiteFile.ReadFromFile(DataPath("site.met")).Rows;

            Assert.Equal(3, rows.Count);
            Assert.Equal(new[] { 2021, 1, 15, 1 }, new[] { rows[0].Year, rows[0].Month, rows[0].Day, rows[0].Hour });
            // Token 1 is skipped: speed and direction are tokens 2 and 3.
            Assert.Equal(3.5, rows[0].WindSpeed);
            Assert.Equal(180, rows[0].WindDirection);
            // A two-digit year pivots: this row lands in 1999 while the first lands in 2021. Hour
            // 24 stays on 31 December.
            Assert.Equal(new[] { 1999, 12, 31, 24 }, new[] { rows[2].Year, rows[2].Month, rows[2].Day, rows[2].Hour });
        }

        [Fact]
        public void TapmDataFileReadsSpeedAndDirectionToTheLastRecord()
        {
            var rows = TapmDataFile.ReadFromFile(DataPath("tapm.csv")).Rows;

            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { 2021, 1, 15, 2 }, new[] { rows[1].Year, rows[1].Month, rows[1].Day, rows[1].Hour });
            Assert.Equal(4.0, rows[1].WindSpeed);
            Assert.Equal(200, rows[1].WindDirection);
        }

        [Fact]
        public void UnderACommaCultureTheReadersTakeDotDecimalsAndTheExportQuotesCommaCells()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so the readers pass only if they parse dot
            // decimals whatever the current culture is.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal(3.5, AusplumeMetSiteFile.ReadFromFile(DataPath("site.met")).Rows[0].WindSpeed);
                Assert.Equal(3.5, CalmetDataFile.ReadFromFile(DataPath("calmet.dat")).Rows[0].WindSpeed);
                Assert.Equal(3.5, RawInfo1HourFile.ReadFromFile(DataPath("onehour.csv")).Rows[0].WindSpeed);
                var surfaceFile = SurfaceFile.ReadFromFile(DataPath("site.sfc"), false);
                // The latitude keeps its southern sign under the comma culture too.
                Assert.Equal(new[] { -37.817, 3.6 }, new[] { surfaceFile.SiteInfo.Latitude, surfaceFile.Rows[0].WindSpeed });
                var tapm = TapmDataFile.ReadFromFile(DataPath("tapm.csv"));
                Assert.Equal(3.5, tapm.Rows[0].WindSpeed);

                // A fresh folder per run keeps parallel runs apart. It is deleted with its
                // contents once the lines are read.
                var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
                CSVWriter.WriteDataTable(new WindDistribution(tapm, 0.5, NumSectorOptions.Sixteen, false).ToTable(), directory, "windrose.csv");
                var lines = File.ReadAllLines(Path.Combine(directory, "windrose.csv"));
                Directory.Delete(directory, true);

                // 3.5 m/s from 180: half the records, in S and the 2 - 4 band, written as 50,0.
                Assert.Equal(@"""168,75-191,25 (S)"",""0,0"",""50,0"",""0,0"",""0,0"",""0,0"",""0,0"",""50,0""", lines[9]);
            }
            finally
            {
                // Restored even when an assert fails, so later tests on this thread do not inherit
                // de-DE.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CalmetDataFileSkipsFourHeaderLinesAndShiftsHoursToOneTo24()
        {
            var rows = CalmetDataFile.ReadFromFile(DataPath("calmet.dat")).Rows;

            Assert.Equal(2, rows.Count);
            Assert.Equal(1, rows[0].Hour);
            // Hours are read one higher, so the day's last hour is 24 on the same date rather than
            // 0 of the next.
            Assert.Equal(24, rows[1].Hour);
            Assert.Equal(new[] { 2021, 1, 15 }, new[] { rows[1].Year, rows[1].Month, rows[1].Day });
            Assert.Equal(4.0, rows[1].WindSpeed);
            Assert.Equal(200, rows[1].WindDirection);
        }

        [Fact]
        public void RawInfo1HourFileReadsDirectionBeforeSpeedAndABlankAsZero()
        {
            var rows = RawInfo1HourFile.ReadFromFile(DataPath("onehour.csv")).Rows;

            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { 2021, 1, 15, 1 }, new[] { rows[0].Year, rows[0].Month, rows[0].Day, rows[0].Hour });
            // In this file the direction column comes before the speed column.
            Assert.Equal(180, rows[0].WindDirection);
            Assert.Equal(3.5, rows[0].WindSpeed);
            // A blank speed reads as 0 and its row is still kept, so the count stays 2.
            Assert.Equal(0, rows[1].WindSpeed);
        }
    }
}
