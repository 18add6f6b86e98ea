using System.ComponentModel;
using System.Linq;

namespace dorroTix.Models
{
  /// <summary>
  /// Warnings on an AERMOD surface file: seasons short of the 90 % data completeness AERMOD
  /// guidance asks for, and hours with missing wind or temperature.
  /// </summary>
  public class AermodWarnings : ModelBase
  {
    public const double RequiredSeasonCoverage = 90;

    private readonly BindingList<string> m_warnings = new BindingList<string>();

    public BindingList<string> Warnings
    {
      get { return m_warnings; }
    }

    /// <summary>
    /// Clears the warnings and fills them for the given file and its coverage; missing means what
    /// Statistics.IsValid screens, and a count of 0 gives no line.
    /// </summary>
    public void Update(SurfaceFile surfaceFile, DataCoverage dataCoverage)
    {
      m_warnings.Clear();

      AddCoverageWarning("Summer", dataCoverage.SummerCoverage);
      AddCoverageWarning("Autumn", dataCoverage.AutumnCoverage);
      AddCoverageWarning("Winter", dataCoverage.WinterCoverage);
      AddCoverageWarning("Spring", dataCoverage.SpringCoverage);

      var missingWind = surfaceFile.Rows.Count(p => !Statistics.IsValid(p.WindSpeed) || !Statistics.IsValid(p.WindDirection));
      if (missingWind > 0)
        m_warnings.Add("Hours with a missing wind speed or direction: " + missingWind);

      var missingTemperature = surfaceFile.Rows.Cast<SurfaceFileEntry>().Count(p => !Statistics.IsValid(p.SurfaceTemperature));
      if (missingTemperature > 0)
        m_warnings.Add("Hours with a missing temperature: " + missingTemperature);
    }

    private void AddCoverageWarning(string season, double coverage)
    {
      if (coverage < RequiredSeasonCoverage)
        m_warnings.Add(season + " data coverage is " + coverage + " %, under the " + RequiredSeasonCoverage + " % AERMOD asks for.");
    }
  }
}
