using System;
using System.IO;
using System.Text;
using DormeVik.Management;

namespace DormeVik.Roster
{
    /// <summary>
    /// Serves to Cleanup and write to a common log file (RemoteRoster.log)
    /// </summary>
    public static class RosterLog
    {
        /// <summary>
        /// A shared object lock for the log file
        /// </summary>
        public static object _syncLock = new object();

        /// <summary>
        /// The File path to remote roster processing log file.
        /// </summary>
        public static string RosterLogFilePath { get; } = Path.Combine(ConfigurationManager.ConfigurationDirectory, "RemoteRoster.log");

        /// <summary>
        /// Writes to the log file 
        /// </summary>
        /// <param name="message">The message to Log</param>
        public static void LogData(string message)
        {
            // Writes from several threads are serialized on one shared lock so that log entries do
            // not interleave.
            lock (_syncLock)
            {
                // Append mode creates the file if it is missing; every entry is the message, a
                // timestamp and a separator line.
                using (var fs = new FileStream(RosterLogFilePath, FileMode.Append, FileAccess.Write))
                {
                    var sw = new StreamWriter(fs, Encoding.UTF8);

                    sw.WriteLine(message);
                    // The "s" format gives a sortable local time, such as 2024-01-31T13:45:00.
                    sw.WriteLine("Event occurred on: " + DateTimeOffset.Now.ToString("s"));
                    sw.WriteLine("--------------------------------------------");
                    sw.Flush();
                    fs.Flush();
                    sw.Close();
                    fs.Close();
                    sw.Dispose();
                }
            }
        }//end method

        /// <summary>
        /// Totally reinitializes the contents of the RemoteRoster.log file,  This should only be done before each processing cycle begins.
        /// </summary>
        public static void ClearLogFiles()
        {
            // Create mode truncates any existing log. No lock is taken here, so this must not run
            // while LogData calls are in progress.
            using (var fs = new FileStream(RosterLogFilePath, FileMode.Create, FileAccess.Write))
            {
                var sw = new StreamWriter(fs, Encoding.UTF8);

                sw.WriteLine("Initialize RemoteRoster.log on :" + DateTimeOffset.Now.ToString("s"));
                sw.WriteLine("--------------------------------------------");
                sw.Flush();
                fs.Flush();
                sw.Close();
                fs.Close();
                sw.Dispose();
            }
        }
    }//end class
}//end namespace
