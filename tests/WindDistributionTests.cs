using System;
using System.IO;
using System.Linq;
using dorroTix.Models;
using dorroTix.Utilities;
using VEMETCS.Utilities;
using Xunit;

namespace dorroTix.Tests
{
    public class WindDistributionTests
    {
        private static ProfileFile Rows(params WindInfo[] rows)
        {
            var file = new ProfileFile();
            file.Rows.AddRange(rows);
            return file;
        }

        private static WindInfo Row(int month, int day, double speed, double direction)
        {
            return new WindInfo { Year = 2021, Month = month, Day = day, Hour = 1, WindSpeed = speed, WindDirection = direction };
        }

        /// <summary>
        /// Returns the name of the sector that holds every record, or null when no sector is
        /// exactly 100.
        /// </summary>
        private static string DominantSector(WindDistribution distribution)
        {
            var index = distribution.SectorFrequencies.IndexOf(100);
            return index < 0 ? null : distribution.SectorNames[index].Item2;
        }

        [Fact]
        public void AReadFileIsTurnedIntoAWindRoseAndExportedToCsv()
        {
            var inputFile = TapmDataFile.ReadFromFile(ReaderTests.DataPath("tapm.csv"));
            var table = new WindDistribution(inputFile, 0.5, NumSectorOptions.Sixteen, false).ToTable();
            var directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

            CSVWriter.WriteDataTable(table, directory, "windrose.csv");
            var readBack = CSVReader.ReadCSVFile(Path.Combine(directory, "windrose.csv"), true, 0);
            Directory.Delete(directory, true);

            Assert.Equal(new[] { "Dir/Speed Cat", "0 - 2", "2 - 4", "4 - 6", "6 - 8", "8 - 10", "10+", "Total Dir Freq" },
                         readBack.Columns.Cast<System.Data.DataColumn>().Select(p => p.ColumnName));
            // Sixteen sector rows plus the total speed row.
            Assert.Equal(17, readBack.Rows.Count);
            // 3.5 m/s from 180 and 4.0 m/s from 200: one each in S and SSW, both in the 2 - 4 band.
            Assert.Equal(new object[] { "168.75-191.25 (S)", "0.0", "50.0", "0.0", "0.0", "0.0", "0.0", "50.0" }, readBack.Rows[8].ItemArray);
            // The total row leaves the direction total blank, and its speed bands add to 100.
            Assert.Equal(new object[] { "Total Speed Freq", "0.0", "100.0", "0.0", "0.0", "0.0", "0.0", "" }, readBack.Rows[16].ItemArray);
        }

        [Fact]
        public void PeriodFiltersCountOnlyTheirRecords()
        {
            // Directions 0, 180, 90 and 270 put each month's record in its own four-sector
            // quadrant.
            var file = Rows(Row(1, 10, 3, 0), Row(4, 10, 3, 180), Row(7, 10, 3, 90), Row(12, 31, 3, 270));

            // Winter holds only the July record, from 90 degrees.
            Assert.Equal("E", DominantSector(new WindDistribution(file, Season.Winter, 0.5, NumSectorOptions.Four, false)));
            Assert.Equal("S", DominantSector(new WindDistribution(file, Month.April, 0.5, NumSectorOptions.Four, false)));
            Assert.Equal("W", DominantSector(new WindDistribution(file, new DateTime(2021, 12, 31), new DateTime(2021, 12, 31), 0.5, NumSectorOptions.Four, false)));
            // Southern-hemisphere summer joins December with January.
            var summer = new WindDistribution(file, Season.Summer, 0.5, NumSectorOptions.Four, false);
            // January counts 50 in N and 31 December counts 50 in W. The April and July records
            // are left out.
            Assert.Equal(new double[] { 50, 0, 0, 50 }, summer.SectorFrequencies);
        }

        [Fact]
        public void FlowVectorCountsTheDirectionTheWindBlowsTo()
        {
            var file = Rows(Row(1, 10, 3, 350));

            // 350 falls in N's 315-45 sector. Reversed to 170 it falls in S.
            Assert.Equal("N", DominantSector(new WindDistribution(file, 0.5, NumSectorOptions.Four, false)));
            Assert.Equal("S", DominantSector(new WindDistribution(file, 0.5, NumSectorOptions.Four, true)));
        }

        [Fact]
        public void LightWindsAtOrBelowTheThresholdAreCounted()
        {
            var distribution = new WindDistribution(Rows(Row(1, 10, 0.5, 90), Row(1, 11, 0.6, 90), Row(1, 12, 5, 90), Row(1, 13, 8, 90)), 0.5, NumSectorOptions.Four, false);

            // 0.5 equals the threshold and is counted, 0.6 is not: 1 of 4 records is 25 percent.
            Assert.Equal(1, distribution.LightWindCount);
            Assert.Equal(25, distribution.LightWindPercentage);
        }

        [Fact]
        public void SectorNamesFollowTheNumberOfSectors()
        {
            var four = new WindDistribution(Rows(Row(1, 10, 3, 90)), 0.5, NumSectorOptions.Four, false);
            var thirtyTwo = new WindDistribution(Rows(Row(1, 10, 3, 90)), 0.5, NumSectorOptions.ThirtyTwo, false);

            Assert.Equal(new[] { "N", "E", "S", "W" }, four.SectorNames.Select(p => p.Item2));
            Assert.Equal("315-45", four.SectorNames[0].Item1);
            Assert.Equal(32, thirtyTwo.SectorNames.Count);
            Assert.Equal("S32", thirtyTwo.SectorNames[31].Item2);
            // Thirty-two sectors are 11.25 degrees wide with S1 on north, so 90 / 11.25 = 8 places
            // the record in S9.
            Assert.Equal("S9", DominantSector(thirtyTwo));
        }

        [Fact]
        public void ARecordNoCellTakesStopsTheCalculation()
        {
            // A negative speed fits no speed band and a NaN direction fits no sector. Either one
            // throws rather than being dropped.
            Assert.Throws<InvalidOperationException>(() => new WindDistribution(Rows(Row(1, 10, -1, 90)), 0.5, NumSectorOptions.Four, false));
            Assert.Throws<InvalidOperationException>(() => new WindDistribution(Rows(Row(1, 10, 3, double.NaN)), 0.5, NumSectorOptions.Four, false));
        }
    }
}
