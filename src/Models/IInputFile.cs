using System.Collections.Generic;

namespace dorroTix.Models
{
    /// <summary>
    /// interface for input files
    /// </summary>
    public interface IInputFile
    {
        /// <summary>
        /// Rows in file
        /// </summary>
        List<WindInfo> Rows { get; }
    }
}
