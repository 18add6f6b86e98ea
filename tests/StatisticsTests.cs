using System;
using System.Linq;
using dorroTix.Models;
using Xunit;

namespace dorroTix.Tests
{
    public class StatisticsTests
    {
        /// <summary>
        /// Hour is fixed at 1. Only the date and speed matter to these statistics.
        /// </summary>
        private static WindInfo Row(DateTime date, double speed)
        {
            return new WindInfo { Year = date.Year, Month = date.Month, Day = date.Day, Hour = 1, WindSpeed = speed };
        }

        [Fact]
        public void StatisticsOfAPlainFileScreenMissingMarkersPerSeasonAndYear()
        {
            var file = new ProfileFile();
            file.Rows.AddRange(new[]
            {
                Row(new DateTime(2021, 1, 1), 2), Row(new DateTime(2021, 1, 2), 4), Row(new DateTime(2021, 1, 3), 999),
                Row(new DateTime(2021, 4, 1), 3), Row(new DateTime(2021, 7, 1), 1), Row(new DateTime(2021, 7, 2), -999)
            });

            var statistics = new Statistics(file);
            var windSpeed = statistics.Rows.Single();
            var table = statistics.ToTable();

            // 999 is screened as a missing marker, so summer averages 2 and 4 only.
            Assert.Equal(new double[] { 2, 4, 3 }, new[] { windSpeed.SummerMin, windSpeed.SummerMax, windSpeed.SummerAve });
            Assert.Equal(new double[] { 1, 1, 1 }, new[] { windSpeed.WinterMin, windSpeed.WinterMax, windSpeed.WinterAve });
            // A season with no records reports 0 for min, max and average.
            Assert.Equal(new double[] { 0, 0, 0 }, new[] { windSpeed.SpringMin, windSpeed.SpringMax, windSpeed.SpringAve });
            // Annual uses the screened values 2, 4, 3 and 1: 10 / 4 = 2.5.
            Assert.Equal(new double[] { 1, 4, 2.5 }, new[] { windSpeed.AnnualMin, windSpeed.AnnualMax, windSpeed.AnnualAve });
            Assert.Equal(new[] { "Parameter", "Summer", "Autumn", "Winter", "Spring", "Annual" }, table.Columns.Cast<System.Data.DataColumn>().Select(p => p.ColumnName));
            Assert.Equal(new[] { "Wind Speed (Min)", "Wind Speed (Max)", "Wind Speed (Ave)" }, table.Rows.Cast<System.Data.DataRow>().Select(p => p[0]));
            // Table cells are strings in the current culture. Column 5 is Annual.
            Assert.Equal(2.5.ToString(), table.Rows[2][5]);
        }

        [Fact]
        public void DataCoverageCountsDaysWithDataAgainstWholeSeasonsAndLeapDays()
        {
            // Summer 2019-20 has 91 days with 29 February; ten of them have no data.
            var file = new ProfileFile();
            var start = new DateTime(2019, 12, 1);
            var end = new DateTime(2020, 2, 29);
            for (var date = start; date <= end; date = date.AddDays(1))
            {
                if (date.Day > 10 || date.Month != 1)
                    file.Rows.Add(Row(date, 3));
            }

            var coverage = new DataCoverage();
            coverage.CalculateCoverage(file, start, end);

            // Season coverage is a truncated whole percentage. 81 of 91 days gives 8100 / 91 = 89,
            // while the overall figure keeps 89.010989.
            Assert.Equal(8100 / 91, coverage.SummerCoverage);
            Assert.Equal(8100 / 91.0, coverage.OverallCoverage, 6);
            // Seasons outside the range report 0.
            Assert.Equal(0, coverage.AutumnCoverage);
            Assert.Equal(0, coverage.SpringCoverage);

            // July 2020 to June 2021 holds 2020 but not its 29 February: complete data is complete.
            file.Rows.Clear();
            start = new DateTime(2020, 7, 1);
            end = new DateTime(2021, 6, 30);
            for (var date = start; date <= end; date = date.AddDays(1))
                file.Rows.Add(Row(date, 3));
            // The same instance is reused, so this call must replace the first results.
            coverage.CalculateCoverage(file, start, end);

            // Summer here runs from December 2020 to February 2021, 90 days, so the leap day of
            // 2020 must not be expected.
            Assert.Equal(100, coverage.SummerCoverage);
        }
    }
}
