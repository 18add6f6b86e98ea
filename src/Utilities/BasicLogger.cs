/*
 * Appends plain-text log lines to one file chosen at initialisation. InitializeLoger must run
 * first: it builds a timestamped file name and creates the empty file, which LogLine then appends
 * to.
 */
using System;
using System.IO;

namespace dorroTix.Utilities
{
  /// <remarks>
  /// This class is not thread safe and should be updated accordingly
  /// </remarks>
  public static class BasicLogger
  {
    private static string s_logFileName;

    public static void InitializeLoger(string directory, string logfilePrefix)
    {
      s_logFileName = Path.Combine(directory, logfilePrefix + DateTime.Now.ToString("_yyyyMMd_HHmm") + ".log");

    	// Dispose closes the handle that File.Create leaves open, so LogLine can reopen the file.
    	File.Create(s_logFileName).Dispose();
    }
    
    public static void LogLine(string message)
    {
      // Before initialisation, or after the file is deleted, messages are silently dropped.
      if (File.Exists(s_logFileName))
      {
        using (var stream = new StreamWriter(s_logFileName, true))
        {
          stream.WriteLine(message);
        }
      }
    }
  }
}
