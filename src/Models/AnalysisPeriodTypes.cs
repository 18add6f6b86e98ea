namespace dorroTix.Models
{
    /// <summary>
    /// enum defining types of analysis periods
    /// </summary>
    public enum AnalysisPeriodTypes
    {
        /// <summary>
        /// all
        /// </summary>
        All,
        /// <summary>
        /// season
        /// </summary>
        Season,
        /// <summary>
        /// month
        /// </summary>
        Month,
        /// <summary>
        /// custom
        /// </summary>
        Custom
    }
}
