namespace dorroTix.ViewModels
{
    /// <summary>
    /// Types of map for google maps
    /// </summary>
    public enum MapTypes
    {
        /// <summary>
        /// Roadmap
        /// </summary>
        Roadmap,
        /// <summary>
        /// Satellite
        /// </summary>
        Satellite,
        /// <summary>
        /// Hybrid
        /// </summary>
        Hybrid,
        /// <summary>
        /// Terrain
        /// </summary>
        Terrain
    }
}
