/*
 * Computes sun times and sun elevation for one place, date and whole hour. The constructor stores
 * the inputs and runs the whole calculation at once, so the results are ready as soon as the
 * object exists. The results are read from the public fields dateSunrise, dateSunset and
 * SolarAngle. The calculation finds the fractional year angle, then the declination and equation
 * of time as series in that angle, and from them the half-day length and the hour angle.
 */
using System;
using System.Globalization;

namespace dorroTix.Models
{
    public class SolarCalculation
    {
        private double dfLat;
        private double dfLon;
        private DateTime dateInput;
        private double dfTimeZone;
        private int dfHHIn;

        /// <summary>
        /// Sunrise and sunset are clock hours in the given time zone, as doubles such as 6.25, not
        /// DateTime values.
        /// </summary>
        public double dateSunrise = 0;
        public double dateSunset = 0;
        /// <summary>
        /// Sun elevation in degrees; it stays 0 whenever the hour is not strictly inside the
        /// rounded sunrise–sunset span.
        /// </summary>
        public double SolarAngle = 0;
        private bool bSunriseToday, bSunsetToday, bSunUpAllDay, bSunDownAllDay, bDaytime,
        bSunrise, bSunset, bGregorian;
        private int iJulian, iYear, iMonth, iDay, iCount;
        private int iSign;
        private double dfHourRise, dfHourSet, dfMinRise, dfMinSet,
        dfSinLat, dfCosLat, dfZenith;
        private DateTime dfmtDate, dfmtDateTime, dfmtYear, dfmtMonth, dfmtDay;
        private double dfAA1, dfAA2, dfDD1, dfDD2, dfC0, dfK1, dfP, dfJ, dfJ3, dfA,
        dfA0, dfA2, dfA5, dfD0, dfD1, dfD2, dfD5, dfDA, dfDD, dfH0, dfH1, dfH2, dfL0,
        dfL2, dfT, dfT0, dfTT, dfV0, dfV1, dfV2;
        private bool daylight;

        /// <summary>
        /// Longitude comes before latitude. Both are in degrees, the time zone is an hour offset,
        /// and HHIn is a whole hour.
        /// </summary>
        public SolarCalculation(double dfLonIn, double dfLatIn, DateTime dateInputIn, double dfTimeZoneIn, int HHIn)
        {
            dfLat = dfLatIn;
            dfLon = dfLonIn;
            dateInput = dateInputIn;
            dfTimeZone = dfTimeZoneIn;
            dfHHIn = HHIn;
            DoCalculations();
        }

        private void DoCalculations()
        {

            double jday;
            double dfJTest;
            double dfAs;
            double dfA1;
            double dfA2;
            double dfA3;
            double dfA4;
            double dfA5;
            double mt;
            double dft;
            double dfZn;
            double dfQuot1;
            double dfnum;
            double dfDr;
            double dfHourAngle;
            double dfCosDec;
            double dfSinDec;


            jday = CalculateJulainDay(dateInput.Year, dateInput.Month, dateInput.Day);
            
            // The day of year is then transformed to radians by considering the fraction of the day that has passed.
            // This is needed since a year is not always 365 days (366 on leap years)
            dfJTest = (dfHHIn + dfTimeZone) / 24;

            // Zero-based day count plus a day fraction; for example, 1 January with hour 0 and
            // zone 0 gives 0.
            dft = jday;
            dft = dft + dfJTest - 1;

            // Radians
            dfAs = 2 * Math.PI * dft / 365.242;

            // Solar declination
            dfA1 = 0.006918000 + (-0.399912 * Math.Cos(dfAs)) + (0.070257 * Math.Sin(dfAs));
            dfA2 = dfA1 - (0.006758000 * Math.Cos(2 * dfAs));
            dfA3 = dfA2 + (0.000907000 * Math.Sin(2 * dfAs));
            dfA4 = dfA3 - (0.002697 * Math.Cos(3 * dfAs));
            dfA5 = dfA4 + (0.001480 * Math.Sin(3 * dfAs));

            // Equation of time
            dfA1 = 0.000075000 + (0.001868 * Math.Cos(dfAs)) - (0.032077 * Math.Sin(dfAs));
            dfA2 = dfA1 - (0.014615 * Math.Cos(2 * dfAs));
            dfA3 = dfA2 - (0.040849 * Math.Sin(2 * dfAs));
            // Converts radians to hours, since π radians span 12 hours.
            mt = dfA3 / Math.PI * 12;

            // Longitude divided by 15 gives hours, so dft becomes the solar-time offset from the
            // zone's clock.
            dfA1 = dfLon / 15;
            dft = dfA1 - dfTimeZone;
            dfA1 = dft + dfHHIn + mt;
            // For example, a solar time of 15 gives |3|·π/12 = π/4 radians.
            dfHourAngle = Math.Abs(dfA1 - 12d) * Math.PI / 12;

            dfA3 = dfLat * (Math.PI / 180);
            dfA1 = Math.Cos(dfA3);
            dfA2 = Math.Sin(dfA3);

            // This is the tangent of latitude; at the poles the cosine is near zero, so 1E+30 is
            // used to avoid dividing by zero.
            if (Math.Abs(dfA1) < 1E-30)
                dfQuot1 = 1E+30;
            else
                dfQuot1 = dfA2 / dfA1;

            dfCosDec = Math.Cos(dfA5);
            dfSinDec = Math.Sin(dfA5);
            dfDr = dfSinDec / dfCosDec;

            // Half the day length in hours, because Acos returns 0 to π and that maps to 0 to 12.
            // Clamped so polar day gives 12 and polar night 0 instead of NaN.
            dfnum = Math.Acos(Math.Max(-1, Math.Min(1, -dfQuot1 * dfDr))) / Math.PI * 12;

            if (dfnum < 0)
            {
                dateSunrise = 12 - dft - mt;
                dateSunset = dateSunrise;
                dfZn = 90d;
            }
            else
            {
                // For example, with a half-day of 6 and dft and mt both 0, sunrise is 6 and sunset
                // is 18.
                dateSunrise = (12 - dfnum - dft - mt);
                dateSunset = (12 + dfnum - dft - mt);
                // Math.Round rounds halves to even, so 6.5 becomes 6.
                if (dfHHIn > Math.Round(dateSunrise) && dfHHIn < Math.Round(dateSunset))
                {
                    // Zenith in degrees from acos(cos lat·cos dec·cos h + sin lat·sin dec).
                    dfZn = Math.Acos(dfA1 * dfCosDec * Math.Cos(dfHourAngle) + dfA2 * dfSinDec) / Math.PI * 180;
                }
                else
                    dfZn = 90d;// Sun is below the horizon
            }
            SolarAngle = 90 - dfZn;
        }
        /// <summary>
        /// Returns the day of year, 1 to 366; an invalid date makes the DateTime constructor throw.
        /// </summary>
        private static int CalculateJulainDay(int year, int month, int day)
        {
            GregorianCalendar jc = new GregorianCalendar();

            int dayOfYr = jc.GetDayOfYear(new DateTime(year, month, day));
            return dayOfYr;

        }


    }
}
