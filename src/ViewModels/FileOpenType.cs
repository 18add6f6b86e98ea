namespace dorroTix.ViewModels
{
    /// <summary>
    /// States for opening a file
    /// </summary>
    public enum FileOpenType
    {
        /// <summary>
        /// New file
        /// </summary>
        New,
        /// <summary>
        /// Open an existing file
        /// </summary>
        Existing,
        /// <summary>
        /// Import a file
        /// </summary>
        Import
    }
}
