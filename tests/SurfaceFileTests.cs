using System.Linq;
using dorroTix.Models;
using Xunit;

namespace dorroTix.Tests
{
    public class SurfaceFileTests
    {
        private static readonly string SitePath = ReaderTests.DataPath("site.sfc");

        [Fact]
        public void OpeningASurfaceFileGivesItsSiteCoverageWindRoseWarningsTableAndStatistics()
        {
            // Joined as StartViewModel.OpenExistingProject joins them.
            var surfaceFile = SurfaceFile.ReadFromFile(SitePath, true);
            var project = new WindRosesProject(InputFileTypes.AermodSurface, SitePath) { InputFile = surfaceFile };
            var first = project.InputFile.Rows.First();
            var last = project.InputFile.Rows.Last();
            var dataCoverage = new DataCoverage();
            dataCoverage.CalculateCoverage(surfaceFile, new System.DateTime(first.Year, first.Month, first.Day), new System.DateTime(last.Year, last.Month, last.Day));
            var windDistribution = new WindDistribution(surfaceFile, 0.5, NumSectorOptions.Sixteen, false);
            var warnings = new AermodWarnings();
            warnings.Update(surfaceFile, dataCoverage);
            var table = surfaceFile.ToDataTable();
            var statistics = new Statistics(surfaceFile);

            Assert.Equal(55, surfaceFile.SiteInfo.UtmZone);
            // The sixteen sector frequencies are percentages that sum to 100 within six places.
            Assert.Equal(100, windDistribution.SectorFrequencies.Sum(), 6);
            Assert.NotEmpty(warnings.Warnings);
            Assert.Equal(5, table.Rows.Count);
            // Surface files give four parameters, listed in the statistics test below.
            Assert.Equal(4, statistics.Rows.Count);
        }

        [Fact]
        public void ReadsTheHeaderSignsAndEachFieldIntoItsMember()
        {
            var surfaceFile = SurfaceFile.ReadFromFile(SitePath, false);
            // Rows holds the base record type, so surface members need the cast.
            var entry = (SurfaceFileEntry)surfaceFile.Rows[1];

            Assert.Equal(-37.817, surfaceFile.SiteInfo.Latitude);
            Assert.Equal(144.967, surfaceFile.SiteInfo.Longitude);
            Assert.Equal(new[] { 2021, 1, 15, 14 }, new[] { entry.Year, entry.Month, entry.Day, entry.Hour });
            Assert.Equal(250.0, entry.SensibleHeatFlux);
            Assert.Equal(0.5, entry.SurfaceFrictionVelocity);
            Assert.Equal(2.1, entry.ConvectiveVelocityScale);
            Assert.Equal(1800, entry.ConvectiveMixingHeight);
            Assert.Equal(600, entry.MechanicalMixingHeight);
            Assert.Equal(-45.0, entry.MoninObukhovLength);
            Assert.Equal(6.5, entry.WindSpeed);
            Assert.Equal(200, entry.WindDirection);
            Assert.Equal(300.2, entry.SurfaceTemperature);
            Assert.Equal(2, entry.CloudCover);
        }

        [Fact]
        public void DaylightSavingMovesSummerHoursOnAndRollsHour24IntoTheNextDay()
        {
            var moved = SurfaceFile.ReadFromFile(SitePath, true).Rows;
            var kept = SurfaceFile.ReadFromFile(SitePath, false).Rows;

            // Melbourne keeps daylight-saving time in January, not in July.
            Assert.Equal(6, moved[0].Hour);
            // Hour 24 on 15 January plus one becomes hour 1 of 16 January, not hour 25.
            Assert.Equal(new[] { 16, 1 }, new[] { moved[2].Day, moved[2].Hour });
            // This record is in July, so its hour is not moved.
            Assert.Equal(5, moved[3].Hour);
            Assert.Equal(new[] { 5, 14, 24, 5, 14 }, kept.Select(p => p.Hour));
            // Without the shift, hour 24 stays on its own day, the 15th.
            Assert.Equal(15, kept[2].Day);
        }

        [Fact]
        public void ToDataTableHoldsOneRowPerRecordAndOneColumnPerMember()
        {
            var table = SurfaceFile.ReadFromFile(SitePath, false).ToDataTable();

            Assert.Equal(5, table.Rows.Count);
            Assert.Equal(14, table.Columns.Count);
            // The table holds values as read: the -999 convective height is not screened here,
            // unlike in Statistics.
            Assert.Equal(new object[] { 2021, 7, 10, 5, -8.0, 0.15, -9.0, -999.0, 120.0, 40.0, 279.1, 8.0, 2.1, 350.0 }, table.Rows[3].ItemArray);
        }

        [Fact]
        public void StatisticsOfASurfaceFileGiveCelsiusAndDropConvectiveHeightsOf3000AndMore()
        {
            var rows = new Statistics(SurfaceFile.ReadFromFile(SitePath, false)).Rows;

            Assert.Equal(new[] { "Wind Speed", "Surface Temperature", "Convective Mixing Height", "Mechanical Mixing Height" }, rows.Select(p => p.Parameter));
            // The 999 temperature is screened.
            Assert.Equal(300.2 - 273.15, rows[1].SummerMax, 6);
            // The only winter temperature is 279.1 K, so it is both the annual minimum and the
            // winter maximum.
            Assert.Equal(279.1 - 273.15, rows[1].AnnualMin, 6);
            Assert.Equal(279.1 - 273.15, rows[1].WinterMax, 6);
            // Only 1800 remains: -999 is screened and 3200 is dropped.
            Assert.Equal(1800, rows[2].AnnualMax);
            Assert.Equal(1800, rows[2].AnnualMin);
            // No winter convective height survives screening, so the winter figure is 0.
            Assert.Equal(0, rows[2].WinterMax);
            Assert.Equal(120, rows[3].WinterMin);
            Assert.Equal(600, rows[3].AnnualMax);
        }

        [Fact]
        public void AermodWarningsListShortSeasonsAndMissingCountsButNoLineForACountOfZero()
        {
            var surfaceFile = SurfaceFile.ReadFromFile(SitePath, false);
            var dataCoverage = new DataCoverage();
            dataCoverage.CalculateCoverage(surfaceFile, new System.DateTime(2021, 1, 15), new System.DateTime(2021, 7, 10));
            var warnings = new AermodWarnings();
            // Update must clear warnings from an earlier file. The count of 5 holds only the new
            // lines.
            warnings.Warnings.Add("from an earlier file");

            warnings.Update(surfaceFile, dataCoverage);

            Assert.Equal(5, warnings.Warnings.Count);
            Assert.StartsWith("Summer", warnings.Warnings[0]);
            // The range covers part of every season, so the four short-season lines come first,
            // Summer to Spring, ahead of the counts.
            Assert.StartsWith("Spring", warnings.Warnings[3]);
            // A count of one is listed. Wind has none missing, so no wind line appears.
            Assert.Equal("Hours with a missing temperature: 1", warnings.Warnings[4]);
            Assert.DoesNotContain(warnings.Warnings, p => p.Contains("wind"));
        }
    }
}
