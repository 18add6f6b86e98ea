using System.ComponentModel;

namespace dorroTix.Models
{
    /// <summary>
    /// Input file types
    /// </summary>
    public enum InputFileTypes
    {
        /// <summary>
        /// aermodSurface
        /// </summary>
        [Description("AERMOD (.sfc)")]
        AermodSurface,
        /// <summary>
        /// ausplume
        /// </summary>
        [Description("AUSPLUME (.met)")]
        Ausplume,
        /// <summary>
        /// tapm
        /// </summary>
        [Description("TAPM (.csv)")]
        Tapm,
        /// <summary>
        /// calmet
        /// </summary>
        [Description("CALMET (.dat)")]
        Calmet,
        /// <summary>
        /// onehour
        /// </summary>
        [Description("1 HOUR (.csv)")]
        OneHour
    }
}
