namespace dorroTix.ViewModels
{
    /// <summary>
    /// Options for the QC plots
    /// </summary>
    public enum QcAxis
    {
        /// <summary>
        /// SHeatFlux
        /// </summary>
        SHeatFlux,
        /// <summary>
        /// USTAR
        /// </summary>
        Ustar,
        /// <summary>
        /// WSTAR
        /// </summary>
        Wstar,
        /// <summary>
        /// PBL
        /// </summary>
        PBL,
        /// <summary>
        /// SBL
        /// </summary>
        SBL,
        /// <summary>
        /// MOL
        /// </summary>
        MOL,
        /// <summary>
        /// WS
        /// </summary>
        WS,
        /// <summary>
        /// KTEMP
        /// </summary>
        KTEMP,
        /// <summary>
        /// FCLD
        /// </summary>
        FCLD
    }
}
