using System;
using System.IO;
using dorroTix.Models;
using Xunit;

namespace dorroTix.Tests
{
    public class ReaderTests
    {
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
            Assert.Equal(new[] { 1999, 12, 31, 24 }, new[] { rows[2].Year, rows[2].Month, rows[2].Day, rows[2].Hour });
        }

        [Fact]
        public void TapmDataFileReadsSpeedAndDirectionAndDropsTheFooter()
        {
            var rows = TapmDataFile.ReadFromFile(DataPath("tapm.csv")).Rows;

            Assert.Equal(2, rows.Count);
            Assert.Equal(new[] { 2021, 1, 15, 2 }, new[] { rows[1].Year, rows[1].Month, rows[1].Day, rows[1].Hour });
            Assert.Equal(4.0, rows[1].WindSpeed);
            Assert.Equal(200, rows[1].WindDirection);
        }

        [Fact]
        public void CalmetDataFileSkipsFourHeaderLinesAndShiftsHoursToOneTo24()
        {
            var rows = CalmetDataFile.ReadFromFile(DataPath("calmet.dat")).Rows;

            Assert.Equal(2, rows.Count);
            Assert.Equal(1, rows[0].Hour);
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
            Assert.Equal(180, rows[0].WindDirection);
            Assert.Equal(3.5, rows[0].WindSpeed);
            Assert.Equal(0, rows[1].WindSpeed);
        }
    }
}
