/*
 * Builds a wind-rose frequency table from WindInfo rows: each kept row is binned by direction
 * sector and speed category, and the counts become percentages of all kept rows. Each public
 * constructor names an analysis period (all, custom date range, month or season) and chains to the
 * private constructor, which builds the sectors and six speed categories. The public constructor's
 * body then sets StartDate, Month or Season before calling CalculateWindDistribution, because
 * IsEntryWithinRange reads them while counting. WindDistributionSector holds one direction range
 * and one WindDistributionCell per speed category; ToTable and the bar chart read the resulting
 * percentages.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace dorroTix.Models
{
    public class WindDistribution : ModelBase
    {
        /// <summary>
        /// Marker for a missing measurement; rows whose direction or speed equals it exactly are
        /// skipped and left out of every total.
        /// </summary>
        public const double BlankEntry = -999.9;

        private double m_lightWindPercentage;

        public int NumSectors { get; private set; }
        public double SectorIncrement { get; private set; }
        /// <summary>
        /// When true, directions are turned 180 degrees before binning; see IsInSector.
        /// </summary>
        public bool IsFlowVector { get; private set; }

        /// <summary>
        /// Each tuple is (lower speed, upper speed, label); this order sets the cell order in every
        /// sector, the column order in ToTable and the index used for SpeedFrequencies.
        /// </summary>
        public List<Tuple<double, double, string>> SpeedCategories { get; private set; }
        /// <summary>
        /// Pairs of (degree range text, compass label), one per sector and in the same order as
        /// Sectors.
        /// </summary>
        public List<Tuple<string, string>> SectorNames { get; private set; }
        public List<WindDistributionSector> Sectors { get; private set; }
        /// <summary>
        /// Percentage of kept rows that fall in each sector, by the same index as Sectors.
        /// </summary>
        public List<double> SectorFrequencies { get; private set; }
        /// <summary>
        /// Percentage of kept rows in each speed category, by the same index as SpeedCategories.
        /// </summary>
        public List<double> SpeedFrequencies { get; private set; }

        public AnalysisPeriodTypes AnalysisPeriodType { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public Month Month { get; set; }
        public Season Season { get; set; }
        protected IInputFile InputFile { get; set; }

        /// <summary>
        /// Kept rows whose speed is at or below the light-wind threshold; these rows are still
        /// counted in their sector cells as well.
        /// </summary>
        public double LightWindCount { get; set; }

        public double LightWindPercentage
        {
            get { return m_lightWindPercentage; }
            set
            {
                if (m_lightWindPercentage == value)
                {
                    return;
                }

                m_lightWindPercentage = value;
                OnPropertyChanged("LightWindPercentage");
            }
        }

        public WindDistribution(IInputFile inputFile, double lightWindThreshold, NumSectorOptions numSectors, bool isFlowVector)
            : this(AnalysisPeriodTypes.All, lightWindThreshold, numSectors, isFlowVector)
        {
            CalculateWindDistribution(inputFile, lightWindThreshold, isFlowVector);
        }

        /// <summary>
        /// Keeps rows whose date, built from Year, Month and Day without the hour, lies between
        /// startDate and endDate, both ends included.
        /// </summary>
        public WindDistribution(IInputFile inputFile, DateTime startDate, DateTime endDate, double lightWindThreshold,
                                NumSectorOptions numSectors, bool isFlowVector)
            : this(AnalysisPeriodTypes.Custom, lightWindThreshold, numSectors, isFlowVector)
        {
            StartDate = startDate;
            EndDate = endDate;
            CalculateWindDistribution(inputFile, lightWindThreshold, isFlowVector);
        }

        public WindDistribution(IInputFile inputFile, Month month, double lightWindThreshold, NumSectorOptions numSectors,
                                bool isFlowVector)
            : this(AnalysisPeriodTypes.Month, lightWindThreshold, numSectors, isFlowVector)
        {
            Month = month;
            CalculateWindDistribution(inputFile, lightWindThreshold, isFlowVector);
        }

        /// <summary>
        /// This is the one constructor that also stores inputFile in InputFile.
        /// </summary>
        public WindDistribution(IInputFile inputFile, Season season, double lightWindThreshold, NumSectorOptions numSectors,
                                bool isFlowVector)
            : this(AnalysisPeriodTypes.Season, lightWindThreshold, numSectors, isFlowVector)
        {
            Season = season;
            InputFile = inputFile;
            CalculateWindDistribution(inputFile, lightWindThreshold, isFlowVector);
        }

        private WindDistribution(AnalysisPeriodTypes analysisPeriodType, double lightWindThreshold, NumSectorOptions numSectors, bool isFlowVector)
        {
            NumSectors = (int)numSectors;
            // Width of one sector in degrees; for example 16 sectors give 360 / 16 = 22.5.
            SectorIncrement = 360 / (double) NumSectors;
            AnalysisPeriodType = analysisPeriodType;
            IsFlowVector = isFlowVector;

            SpeedCategories = new List<Tuple<double, double, string>>();
            // Neighbouring categories share their boundary, so a speed of exactly 2 fits both "0 -
            // 2" and "2 - 4"; CalculateWindDistribution takes the first match, which puts it in "0
            // - 2".
            SpeedCategories.Add(new Tuple<double, double, string>(0, 2, "0 - 2"));
            SpeedCategories.Add(new Tuple<double, double, string>(2, 4, "2 - 4"));
            SpeedCategories.Add(new Tuple<double, double, string>(4, 6, "4 - 6"));
            SpeedCategories.Add(new Tuple<double, double, string>(6, 8, "6 - 8"));
            SpeedCategories.Add(new Tuple<double, double, string>(8, 10, "8 - 10"));
            SpeedCategories.Add(new Tuple<double, double, string>(10, double.MaxValue, "10+"));

            // Filled with zeros so CalculateWindDistribution can assign each total by index.
            SpeedFrequencies = new List<double>();

            for (int i = 0; i < SpeedCategories.Count; i++)
            {
                SpeedFrequencies.Add(0);
            }

            SectorFrequencies = new List<double>();
            Sectors = new List<WindDistributionSector>();

            string[] sectors4 = { "N", "E", "S", "W" };
            string[] sectors8 = { "N", "NE", "E", "SE", "S", "SW", "W", "NW" };
            string[] sectors16 = { "N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW" };
            SectorNames = new List<Tuple<string, string>>();

            // initialize sector info
            for (int i = 0; i < NumSectors; i++)
            {
                // Sectors are centred on multiples of the increment: with 22.5-degree sectors,
                // sector 0 spans -11.25 to 11.25 and sector 1 spans 11.25 to 33.75, so neighbours
                // share an edge.
                var minSectorDirection = i*SectorIncrement - SectorIncrement/2;
                var maxSectorDirection = (i + 1)*SectorIncrement - SectorIncrement/2;

                // The sector turns a negative lower bound into its equivalent below 360, e.g.
                // -11.25 into 348.75, and marks itself as the first sector.
                var sector = new WindDistributionSector(SpeedCategories, minSectorDirection, maxSectorDirection, lightWindThreshold);
                Sectors.Add(sector);

                string[] directions;
                switch (numSectors)
                {
                    case NumSectorOptions.Four:
                        directions = sectors4;
                        break;
                    case NumSectorOptions.Eight:
                        directions = sectors8;
                        break;
                    case NumSectorOptions.Sixteen:
                        directions = sectors16;
                        break;
                    // Thirty-two sectors get generated labels "S1" to "S32" instead of compass
                    // points.
                    case NumSectorOptions.ThirtyTwo:
                        directions = new string[32];
                        for (int j = 0; j < 32; j++)
                        {
                            directions[j] = "S" + (j + 1);
                        }
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("numSectors");
                }

                // Item1 uses the sector's wrapped bounds, so sector 0 of 16 reads "348.75-11.25".
                SectorNames.Add(
                    new Tuple<string, string>(sector.MinDirection + "-" + sector.MaxDirection, directions[i]));

                // Placeholder, overwritten by CalculateWindDistribution.
                SectorFrequencies.Add(0);
            }
        }

        /// <summary>
        /// Outputs SpeedCategories and SectorNames in table with direction percentages of data.
        /// </summary>
        public DataTable ToTable()
        {
            // One label column, one column per speed category, then a total column; one row per
            // sector, then a totals row.
            var datatable = new DataTable();
            datatable.Columns.Add("Dir/Speed Cat");

            foreach (var speedCategory in SpeedCategories)
            {
                datatable.Columns.Add(speedCategory.Item3);
            }

            datatable.Columns.Add("Total Dir Freq");

            for (int i = 0; i < Sectors.Count; i++)
            {
                var row = datatable.NewRow();

                var sectorName = SectorNames[i];
                row[0] = sectorName.Item1 + " (" + sectorName.Item2 + ")";

                var speedCategories = Sectors[i].Cells;
                for (int j = 0; j < speedCategories.Count; j++)
                {
                    // N1 gives one decimal place, using the current culture's separators.
                    row[1 + j] = speedCategories[j].Percentage.ToString("N1");
                }

                row[1 + speedCategories.Count] = SectorFrequencies[i].ToString("N1");

                datatable.Rows.Add(row);
            }

            // The totals row fills only the label and speed columns; its "Total Dir Freq" cell is
            // left unset.
            var speedRow = datatable.NewRow();
            speedRow[0] = "Total Speed Freq";
            for (int i = 0; i < SpeedFrequencies.Count; i++)
            {
                speedRow[1 + i] = SpeedFrequencies[i].ToString("N1");
            }

            datatable.Rows.Add(speedRow);

            return datatable;
        }

        /// <summary>
        /// Decides whether a row counts under the current analysis period; seasons are fixed month
        /// groups, with Summer as December to February and Winter as June to August.
        /// </summary>
        bool IsEntryWithinRange(WindInfo entry)
        {
            switch (AnalysisPeriodType)
            {
                case AnalysisPeriodTypes.All:
                    return true;
                case AnalysisPeriodTypes.Season:
                    switch (Season)
                    {
                        case Season.Summer:
                            return entry.Month == 12 || entry.Month == 1 || entry.Month == 2;
                        case Season.Autumn:
                            return entry.Month == 3 || entry.Month == 4 || entry.Month == 5;
                        case Season.Winter:
                            return entry.Month == 6 || entry.Month == 7 || entry.Month == 8;
                        case Season.Spring:
                            return entry.Month == 9 || entry.Month == 10 || entry.Month == 11;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                case AnalysisPeriodTypes.Month:
                    // Compares the row's month number with the integer value of Month, so the two
                    // numberings must agree.
                    return entry.Month == (int)Month;
                case AnalysisPeriodTypes.Custom:
                    // new DateTime throws if the row holds an impossible date, e.g. day 31 in
                    // month 4.
                    var entryDate = new DateTime(entry.Year, entry.Month, entry.Day);
                    return entryDate >= StartDate && entryDate <= EndDate;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Counts every kept row into one cell, then turns the counts into percentages of the
        /// number of kept rows. If no row is kept, inputFileLines stays 0 and, as counts are
        /// doubles, every percentage becomes NaN (0/0) instead of throwing.
        /// </summary>
        void CalculateWindDistribution(IInputFile inputFile, double lightWindThreshold, bool isFlowVector)
        {
            int inputFileLines = 0;
            
            foreach (var inputFileEntry in inputFile.Rows)
            {
                // Rows that are out of period or carry BlankEntry are skipped before counting, so
                // they are also left out of the denominator.
                if (!IsEntryWithinRange(inputFileEntry) || inputFileEntry.WindDirection == BlankEntry ||
                    inputFileEntry.WindSpeed == BlankEntry)
                {
                    continue;
                }

                // The first sector whose range matches wins, so a direction on a shared edge goes
                // to the lower-index sector.
                var sector = Sectors.FirstOrDefault(p => p.IsInSector(inputFileEntry.WindDirection, isFlowVector));
                if (sector == null)
                {
                    throw new InvalidOperationException("Wind direction out of range: " + inputFileEntry.WindDirection);
                }

                // A negative speed other than BlankEntry, such as -1, matches no cell and throws;
                // a blank speed read as 0 lands in "0 - 2".
                var sectorCell = sector.Cells.FirstOrDefault(p => p.MinSpeed <= inputFileEntry.WindSpeed && p.MaxSpeed >= inputFileEntry.WindSpeed);
                if (sectorCell == null)
                {
                    throw new InvalidOperationException("Wind speed out of range: " + inputFileEntry.WindSpeed);
                }

                sectorCell.Count += 1;
                inputFileLines++;

                if (inputFileEntry.WindSpeed <= lightWindThreshold)
                {
                    LightWindCount += 1;
                }
            }

            for (int i = 0; i < SectorFrequencies.Count; i++)
            {
                var sector = Sectors[i];

                foreach (var cell in sector.Cells)
                {
                    // For example, 30 rows in a cell out of 600 kept rows give 30 * 100 / 600 = 5.
                    cell.Percentage = cell.Count*100/inputFileLines;
                }

                var secCount = sector.Cells.Sum(p => p.Count);
                // This equals the sum of the sector's cell percentages.
                SectorFrequencies[i] = (secCount * 100) / inputFileLines;
            }

            for (int i = 0; i < SpeedFrequencies.Count; i++)
            {
                // Adds cell i from every sector, which works because each sector builds its cells
                // in SpeedCategories order.
                var speedCount = Sectors.Sum(p => p.Cells[i].Count);
                SpeedFrequencies[i] = (speedCount * 100) / inputFileLines;
            }

            LightWindPercentage = (LightWindCount*100)/inputFileLines;
        }
    }

    /// <summary>
    /// One direction range of the rose, holding one counting cell per speed category.
    /// </summary>
    public class WindDistributionSector
    {
        public double MinDirection { get; private set; }
        public double MaxDirection { get; private set; }
        public List<WindDistributionCell> Cells { get; private set; }
        public bool IsFirstSector { get; private set; }

        public WindDistributionSector(List<Tuple<double, double, string>> speedCategories, double minDirection, double maxDirection, double lightWindThreshold)
        {
            Cells = new List<WindDistributionCell>();
            MinDirection = minDirection;
            MaxDirection = maxDirection;

            // Only a sector with a negative lower bound is wrapped; with the centring used by
            // WindDistribution that is sector 0.
            if (MinDirection < 0)
            {
                MinDirection += 360;
                IsFirstSector = true;
            }

            foreach (var speedCategory in speedCategories)
            {
                // Cells receive the unwrapped constructor arguments, so sector 0's cells keep
                // MinDirection -11.25 while the sector itself holds 348.75.
                Cells.Add(new WindDistributionCell(minDirection, maxDirection, speedCategory.Item1, speedCategory.Item2,
                                                   speedCategory.Item3));
            }
        }

        public bool IsInSector(double windDirection, bool isFlowVector)
        {
            if (isFlowVector)
            {
                // A flow-vector reading is turned round, e.g. 270 becomes (270 + 180) % 360 = 90.
                windDirection = (windDirection + 180)%360;
            }

            if (IsFirstSector)
            {
                // The wrapped first sector uses OR, so it accepts any value at or above its
                // MinDirection or at or below its MaxDirection, including values past 360 or below
                // 0.
                return windDirection >= MinDirection || windDirection <= MaxDirection;
            }

            // Both ends are inclusive, which is why edge values match two sectors.
            return MinDirection <= windDirection && windDirection <= MaxDirection;
        }
    }

    /// <summary>
    /// Count is raised by CalculateWindDistribution, which then sets Percentage to Count as a share
    /// of all kept rows.
    /// </summary>
    public class WindDistributionCell
    {
        public double MinDirection { get; private set; }
        public double MaxDirection { get; private set; }
        public double MinSpeed { get; private set; }
        public double MaxSpeed { get; private set; }
        public string SpeedCatName { get; private set; }
        public double Count { get; set; }
        public double Percentage { get; set; }

        public WindDistributionCell(double minDirection, double maxDirection, double minSpeed, double maxSpeed, string speedCatName)
        {
            MinDirection = minDirection;
            MaxDirection = maxDirection;
            MinSpeed = minSpeed;
            MaxSpeed = maxSpeed;
            SpeedCatName = speedCatName;
        }
    }
}
