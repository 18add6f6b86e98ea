namespace dorroTix.Models
{
    /// <summary>
    /// enum representing seasons
    /// </summary>
    public enum Season
    {
        /// <summary>
        /// summer
        /// </summary>
        Summer,
        /// <summary>
        /// autumn
        /// </summary>
        Autumn,
        /// <summary>
        /// winter
        /// </summary>
        Winter,
        /// <summary>
        /// spring
        /// </summary>
        Spring
    }
}
