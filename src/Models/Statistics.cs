/*
 * Builds seasonal and annual minimum, maximum and average figures from an input file's rows, then
 * lays them out as a DataTable. The constructor always adds a wind speed entry. When the input is
 * a SurfaceFile, it also adds surface temperature, convective mixing height and mechanical mixing
 * height, dropping sentinel values through IsValid first. Each StatisticsEntry splits its rows
 * into seasons by month number and computes its figures once, at construction. ToTable then reads
 * those stored figures but not the second-highest ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace dorroTix.Models
{
    /// <summary>
    /// STatistics class
    /// </summary>
    public class Statistics
    {
        /// <summary>
        /// Statistics rows
        /// </summary>
        public List<StatisticsEntry> Rows => m_rows;
        /// <summary>
        /// Filled only by the constructor, in a fixed order: wind speed first, then the three
        /// surface entries if they apply. ToTable emits rows in this same order.
        /// </summary>
        private readonly List<StatisticsEntry> m_rows = new List<StatisticsEntry>();

        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="inputFile"></param>
        public Statistics(IInputFile inputFile)
        {
            // Rows whose wind speed is a sentinel are removed before aggregation, so a -999 would
            // not become the minimum.
            var ws = new StatisticsEntry(inputFile.Rows.Where(p => IsValid(p.WindSpeed)).ToList(), "Wind Speed", p => p.WindSpeed);
            m_rows.Add(ws);

            // Any other IInputFile implementation gets only the wind speed entry.
            if (inputFile is SurfaceFile surfaceFile)
            {
                // Cast requires every row to be a SurfaceFileEntry. Any other element type throws
                // InvalidCastException when ToList runs.
                var rows = surfaceFile.Rows.Cast<SurfaceFileEntry>().ToList();
                // The offset is applied after aggregation. For example, a summer mean of 293.15
                // becomes 20.0, and the min and max shift by the same amount.
                var temperature = new StatisticsEntry(rows.Where(p => IsValid(p.SurfaceTemperature)).ToList(), "Surface Temperature", p => p.SurfaceTemperature, -273.15); //surface temp is in kelvin, so convert to celcius
                m_rows.Add(temperature);
                // Heights of 3000 or more are excluded as well as sentinels. The true flag also
                // fills the second-highest fields.
                var cmh = new StatisticsEntry(rows.Where(p => IsValid(p.ConvectiveMixingHeight) && p.ConvectiveMixingHeight < 3000).ToList(), "Convective Mixing Height", p => p.ConvectiveMixingHeight, 0, true);
                m_rows.Add(cmh);
                var mmh = new StatisticsEntry(rows.Where(p => IsValid(p.MechanicalMixingHeight)).ToList(), "Mechanical Mixing Height", p => p.MechanicalMixingHeight, 0, true);
                m_rows.Add(mmh);
            }
        }

        /// <summary>
        /// Checks if a value is valid
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public static bool IsValid(double val)
        {
            // Only exact matches to -999 or 999 count as missing. A value of -998.9 passes as
            // valid.
            return val != -999 && val != 999;
        }

        /// <summary>
        /// Creates a datatable from the statistics rows
        /// </summary>
        /// <returns></returns>
        public DataTable ToTable()
        {
            // Columns added by name only default to string type, so each double is stored as its
            // text. The ordinal indexes used below follow this column order.
            var table = new DataTable();

            table.Columns.Add("Parameter");
            table.Columns.Add("Summer");
            table.Columns.Add("Autumn");
            table.Columns.Add("Winter");
            table.Columns.Add("Spring");
            table.Columns.Add("Annual");

            // Each entry yields three rows, always Min, Max, Ave. Two entries therefore give six
            // rows, and the second-highest fields never appear.
            foreach (var row in Rows)
            {
                var dRowMin = table.NewRow();
                dRowMin[0] = row.Parameter + " (Min)";
                dRowMin[1] = row.SummerMin;
                dRowMin[2] = row.AutumnMin;
                dRowMin[3] = row.WinterMin;
                dRowMin[4] = row.SpringMin;
                dRowMin[5] = row.AnnualMin;
                table.Rows.Add(dRowMin);

                var dRowMax = table.NewRow();
                dRowMax[0] = row.Parameter + " (Max)";
                dRowMax[1] = row.SummerMax;
                dRowMax[2] = row.AutumnMax;
                dRowMax[3] = row.WinterMax;
                dRowMax[4] = row.SpringMax;
                dRowMax[5] = row.AnnualMax;
                table.Rows.Add(dRowMax);

                var dRowAve = table.NewRow();
                dRowAve[0] = row.Parameter + " (Ave)";
                dRowAve[1] = row.SummerAve;
                dRowAve[2] = row.AutumnAve;
                dRowAve[3] = row.WinterAve;
                dRowAve[4] = row.SpringAve;
                dRowAve[5] = row.AnnualAve;
                table.Rows.Add(dRowAve);
            }

            return table;
        }
    }

    /// <summary>
    /// Statistics entry
    /// </summary>
    public class StatisticsEntry
    {
        /// <summary>
        /// Parameter
        /// </summary>
        public string Parameter { get; set; }
        /// <summary>
        /// Summer
        /// </summary>
        public double SummerMin { get; set; }
        /// <summary>
        /// Summer
        /// </summary>
        public double SummerMax { get; set; }
        /// <summary>
        /// Summer
        /// </summary>
        public double SummerAve { get; set; }
        /// <summary>
        /// Autumn
        /// </summary>
        public double AutumnMin { get; set; }
        /// <summary>
        /// Autumn
        /// </summary>
        public double AutumnMax { get; set; }
        /// <summary>
        /// Autumn
        /// </summary>
        public double AutumnAve { get; set; }
        /// <summary>
        /// Winter
        /// </summary>
        public double WinterMin { get; set; }
        /// <summary>
        /// Winter
        /// </summary>
        public double WinterMax { get; set; }
        /// <summary>
        /// Winter
        /// </summary>
        public double WinterAve { get; set; }
        /// <summary>
        /// Spring
        /// </summary>
        public double SpringMin { get; set; }
        /// <summary>
        /// Spring
        /// </summary>
        public double SpringMax { get; set; }
        /// <summary>
        /// Spring
        /// </summary>
        public double SpringAve { get; set; }
        /// <summary>
        /// Annual
        /// </summary>
        public double AnnualMin { get; set; }
        /// <summary>
        /// Annual
        /// </summary>
        public double AnnualMax { get; set; }
        /// <summary>
        /// Annual
        /// </summary>
        public double AnnualAve { get; set; }
        /// <summary>
        /// bool for 2nd highest
        /// </summary>
        public bool Show2ndHighest { get; set; }
        /// <summary>
        /// Summer 2nd highest
        /// </summary>
        public double Summer2ndHighest { get; set; }
        /// <summary>
        /// Autumn 2nd highest
        /// </summary>
        public double Autumn2ndHighest { get; set; }
        /// <summary>
        /// Winter 2nd highest
        /// </summary>
        public double Winter2ndHighest { get; set; }
        /// <summary>
        /// Spring 2nd highest
        /// </summary>
        public double Spring2ndHighest { get; set; }
        /// <summary>
        /// Annual 2nd highest
        /// </summary>
        public double Annual2ndHighest { get; set; }

        /// <summary>
        /// WindInfo ctor
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="parameter"></param>
        /// <param name="p"></param>
        public StatisticsEntry(List<WindInfo> rows, string parameter, Func<WindInfo, double> p)
        {
            // A season with no rows keeps 0 for all three figures, which reads the same as a real
            // zero.
            Parameter = parameter;
            //SUMMER
            var summer = rows.Where(q => IsInSeason(q, Season.Summer)).ToList();
            // The count check is needed because Average, Max and Min throw
            // InvalidOperationException on an empty sequence.
            if (summer.Count > 0)
            {
                SummerAve = summer.Average(p);
                SummerMax = summer.Max(p);
                SummerMin = summer.Min(p);
            }

            //AUTUMN
            var autumn = rows.Where(q => IsInSeason(q, Season.Autumn)).ToList();
            if (autumn.Count > 0)
            {
                AutumnAve = autumn.Average(p);
                AutumnMax = autumn.Max(p);
                AutumnMin = autumn.Min(p);
            }

            //WINTER
            var winter = rows.Where(q => IsInSeason(q, Season.Winter)).ToList();
            if (winter.Count > 0)
            {
                WinterAve = winter.Average(p);
                WinterMax = winter.Max(p);
                WinterMin = winter.Min(p);
            }

            //SPRING
            var spring = rows.Where(q => IsInSeason(q, Season.Spring)).ToList();
            if (spring.Count > 0)
            {
                SpringAve = spring.Average(p);
                SpringMax = spring.Max(p);
                SpringMin = spring.Min(p);
            }

            // Annual figures use every row. A row whose month falls outside 1 to 12 counts here
            // but in no season.
            if (rows.Count > 0)
            {
                AnnualAve = rows.Average(p);
                AnnualMax = rows.Max(p);
                AnnualMin = rows.Min(p);
            }
        }

        /// <summary>
        /// SurfaceFile entry ctor
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="parameter"></param>
        /// <param name="p"></param>
        /// <param name="adjustment"></param>
        /// <param name="secondHighest"></param>
        public StatisticsEntry(List<SurfaceFileEntry> rows, string parameter, Func<SurfaceFileEntry, double> p, double adjustment = 0.0, bool secondHighest = false)
        {
            // Works like the WindInfo constructor, except every figure is shifted by adjustment.
            Parameter = parameter;
            //SUMMER
            var summer = rows.Where(q => IsInSeason(q, Season.Summer)).ToList();
            if (summer.Count > 0)
            {
                // Adding a constant after aggregating gives the same result as adding it to each
                // value first, because the ordering and mean shift equally.
                SummerAve = summer.Average(p) + adjustment;
                SummerMax = summer.Max(p) + adjustment;
                SummerMin = summer.Min(p) + adjustment;
            }

            //AUTUMN
            var autumn = rows.Where(q => IsInSeason(q, Season.Autumn)).ToList();
            if (autumn.Count > 0)
            {
                AutumnAve = autumn.Average(p) + adjustment;
                AutumnMax = autumn.Max(p) + adjustment;
                AutumnMin = autumn.Min(p) + adjustment;
            }

            //WINTER
            var winter = rows.Where(q => IsInSeason(q, Season.Winter)).ToList();
            if (winter.Count > 0)
            {
                WinterAve = winter.Average(p) + adjustment;
                WinterMax = winter.Max(p) + adjustment;
                WinterMin = winter.Min(p) + adjustment;
            }

            //SPRING
            var spring = rows.Where(q => IsInSeason(q, Season.Spring)).ToList();
            if (spring.Count > 0)
            {
                SpringAve = spring.Average(p) + adjustment;
                SpringMax = spring.Max(p) + adjustment;
                SpringMin = spring.Min(p) + adjustment;
            }

            if (rows.Count > 0)
            {
                AnnualAve = rows.Average(p) + adjustment;
                AnnualMax = rows.Max(p) + adjustment;
                AnnualMin = rows.Min(p) + adjustment;
            }

            // The second-highest values come from raw selector output, with no adjustment added.
            if (secondHighest)
            {
                Show2ndHighest = true;
                Summer2ndHighest = Calculate2ndHighest(summer, p);
                Autumn2ndHighest = Calculate2ndHighest(autumn, p);
                Winter2ndHighest = Calculate2ndHighest(winter, p);
                Spring2ndHighest = Calculate2ndHighest(spring, p);
                Annual2ndHighest = Calculate2ndHighest(rows, p);
            }
        }

        /// <summary>
        /// calculates the 2nd highest value
        /// </summary>
        /// <param name="rows"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public double Calculate2ndHighest(List<SurfaceFileEntry> rows, Func<SurfaceFileEntry, double> p)
        {
            // Returns 0 unless there are at least two rows holding at least two distinct values.
            // For example, 5, 9, 9, 7 gives the distinct set 9, 7, 5, so the result is 7. All-9
            // input gives 0.
            if (rows.Count > 1)
            {
                var uniqueValues = rows.Select(p).Distinct().ToList();

                if (uniqueValues.Count > 1)
                {
                    return uniqueValues.OrderByDescending(d => d).Skip(1).First();
                }
            }

            return 0;
        }

        /// <summary>
        /// true OR false depending on if the entry is for that particular season or not
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="season"></param>
        /// <returns></returns>
        public bool IsInSeason(WindInfo entry, Season season)
        {
            // Summer is December to February, autumn March to May, winter June to August, and
            // spring September to November. Months outside 1 to 12 match no season. An undefined
            // Season value, such as one cast from an int, throws.
            switch (season)
            {
                case Season.Summer:
                    return (entry.Month == 12) || (entry.Month == 1) || (entry.Month == 2);
                case Season.Autumn:
                    return (entry.Month == 3) || (entry.Month == 4) || (entry.Month == 5);
                case Season.Winter:
                    return (entry.Month == 6) || (entry.Month == 7) || (entry.Month == 8);
                case Season.Spring:
                    return (entry.Month == 9) || (entry.Month == 10) || (entry.Month == 11);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
