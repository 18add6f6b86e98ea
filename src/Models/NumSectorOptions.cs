using System.ComponentModel;

namespace dorroTix.Models
{
    /// <summary>
    /// number of sector options (4, 8, 16 32)
    /// </summary>
    public enum NumSectorOptions
    {
        /// <summary>
        /// four
        /// </summary>
        [Description("4")]
        Four = 4,
        /// <summary>
        /// eight
        /// </summary>
        [Description("8")]
        Eight = 8,
        /// <summary>
        /// sixteen
        /// </summary>
        [Description("16")]
        Sixteen = 16,
        /// <summary>
        /// thirtytwo
        /// </summary>
        [Description("32")]
        ThirtyTwo = 32
    }
}
