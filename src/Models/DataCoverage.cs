/*
 * Computes what percentage of the days in a date range, per season and overall, have at least one
 * row in an input file, and publishes each result through change-notifying properties. Months are
 * grouped as December–February Summer, March–May Autumn, June–August Winter and September–November
 * Spring. CalculateCoverage first counts the calendar days of each season in the range and rounds
 * each count up to a whole multiple of a fixed season length. It then counts the days that have
 * data and divides. IsLeapYear only serves the February 29 adjustment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using dorroTix.ViewModels;

namespace dorroTix.Models
{
    public class DataCoverage : ModelBase
  {
    #region Fields

    private double m_summerCoverage;
    private double m_autumnCoverage;
    private double m_winterCoverage;
    private double m_springCoverage;
    private double m_overallCoverage;

    #endregion

    #region Properties

    #region Property: SummerCoverage

    public double SummerCoverage
    {
      get { return m_summerCoverage; }
      set
      {
        // Equal values return early, so bindings get no change notice when a recalculation
        // produces the same figure.
        if (m_summerCoverage == value)
          return;

        m_summerCoverage = value;
        OnPropertyChanged("SummerCoverage");
      }
    }

    #endregion

    #region Property: AutumnCoverage

    public double AutumnCoverage
    {
      get { return m_autumnCoverage; }
      set
      {
        if (m_autumnCoverage == value)
          return;

        m_autumnCoverage = value;
        OnPropertyChanged("AutumnCoverage");
      }
    }

    #endregion

    #region Property: WinterCoverage

    public double WinterCoverage
    {
      get { return m_winterCoverage; }
      set
      {
        if (m_winterCoverage == value)
          return;

        m_winterCoverage = value;
        OnPropertyChanged("WinterCoverage");
      }
    }

    #endregion

    #region Property: SpringCoverage

    public double SpringCoverage
    {
      get { return m_springCoverage; }
      set
      {
        if (m_springCoverage == value)
          return;

        m_springCoverage = value;
        OnPropertyChanged("SpringCoverage");
      }
    }

    #endregion

    #region Property: OverallCoverage

    public double OverallCoverage
    {
      get { return m_overallCoverage; }
      set
      {
        if (m_overallCoverage == value)
          return;

        m_overallCoverage = value;
        OnPropertyChanged("OverallCoverage");
      }
    }

    #endregion

    #endregion

    #region Methods

    public void CalculateCoverage(IInputFile inputFile, DateTime startDate, DateTime endDate)
    {
      // The range includes both ends: January 1 to January 31 gives 30 + 1 = 31 days. If endDate
      // is earlier than startDate, days is 0 or less and neither loop runs.
      var days = (endDate - startDate).TotalDays + 1;
      var uniqueYears = new HashSet<int>();
      var numberOfSummerDays = 0;
      var numberOfAutumnDays = 0;
      var numberOfWinterDays = 0;
      var numberOfSpringDays = 0;
      for (int i = 0; i < days; i++)
      {
        var date = startDate.AddDays(i);
        switch (date.Month)
        {
          case 1:
          case 2:
          case 12:
            numberOfSummerDays++;
            break;
          case 3:
          case 4:
          case 5:
            numberOfAutumnDays++;
            break;
          case 6:
          case 7:
          case 8:
            numberOfWinterDays++;
            break;
          case 9:
          case 10:
          case 11:
            numberOfSpringDays++;
            break;
          default:
            throw new ArgumentOutOfRangeException();
        }

        // Collects each year whose February 29 lies inside the range; only real dates reach here,
        // so every collected year passes IsLeapYear.
        if (date.Month == 2 && date.Day == 29)
          uniqueYears.Add(date.Year);
      }

      // Adjust Feb.29 since it won't be found otherwise
      var leapYears = uniqueYears.Count(IsLeapYear);
      // Removing the February 29s lets the 90-day rounding start from the non-leap summer length;
      // they are added back once per year below.
      numberOfSummerDays -= leapYears;
      // Summer uses 90 days plus one per February 29 in the range, so a February 29 row doesn't
      // push coverage above 100.
      numberOfSummerDays = 90 + ((numberOfSummerDays - 1) / 90) * 90 +  leapYears;
      // This rounds up to a multiple of the season length. 10 autumn days give 92 + (9/92)*92 =
      // 92, and 100 give 92 + (99/92)*92 = 184. Zero days give 92, because -1/92 truncates to 0.
      // For a whole leap year such as 2020, summer is 91 - 1 = 90, which becomes 90 + 0 + 1 = 91.
      numberOfAutumnDays = 92 +      ((numberOfAutumnDays - 1) / 92) * 92;
      numberOfWinterDays = 92 +      ((numberOfWinterDays - 1) / 92) * 92;
      numberOfSpringDays = 91 +      ((numberOfSpringDays - 1) / 91) * 91;

      var actualNumberOfSummerDays = 0;
      var actualNumberOfAutumnDays = 0;
      var actualNumberOfWinterDays = 0;
      var actualNumberOfSpringDays = 0;
      int actualTotalDays = 0;
      for (int i = 0; i < days; i++)
      {
        var date = startDate.AddDays(i);
        // Every day scans all rows, so the cost is days times rows; several rows on one day still
        // count as a single covered day.
        if (inputFile.Rows.Any(p => p.Year == date.Year && p.Month == date.Month && p.Day == date.Day))
        {
          actualTotalDays++;

          switch (date.Month)
          {
            case 1:
            case 2:
            case 12:
              actualNumberOfSummerDays++;
              break;
            case 3:
            case 4:
            case 5:
              actualNumberOfAutumnDays++;
              break;
            case 6:
            case 7:
            case 8:
              actualNumberOfWinterDays++;
              break;
            case 9:
            case 10:
            case 11:
              actualNumberOfSpringDays++;
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }
        }
      }
      // These are integer operations, so results truncate. 45 of 90 gives 50, and 89 of 92 gives
      // 8900/92 = 96, not 96.7.
      SummerCoverage = (numberOfSummerDays > 0) ? (actualNumberOfSummerDays * 100 / numberOfSummerDays) : 0;
      AutumnCoverage = (numberOfAutumnDays > 0) ? (actualNumberOfAutumnDays * 100 / numberOfAutumnDays) : 0;
      WinterCoverage = (numberOfWinterDays > 0) ? (actualNumberOfWinterDays * 100 / numberOfWinterDays) : 0;
      SpringCoverage = (numberOfSpringDays > 0) ? (actualNumberOfSpringDays * 100 / numberOfSpringDays) : 0;
      // days is a double, so overall coverage keeps its fraction: 300 of 365 gives about 82.19.
      OverallCoverage = (days > 0) ? (actualTotalDays * 100 / days) : 0;
    }

    /// <summary>
    /// Gregorian rule, checked from most to least specific: 2000 is a leap year, 1900 is not, 2024
    /// is.
    /// </summary>
    private bool IsLeapYear(int year)
    {
      // find out if Feb. 29 exists in the given year
      if (year % 400 == 0) return true;
      if (year % 100 == 0) return false;
      if (year % 4 == 0) return true;
      return false;
    }

    #endregion
  }
}
