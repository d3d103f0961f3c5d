using System.IO;

namespace ElnoTra.KDC.SDK
{
	/// <summary>
	/// Class to log data to a file
	/// </summary>
	public class Log
	{
        /// <summary>
        /// An empty path turns logging off, and it is the starting state.
        /// </summary>
        private static string fileName = string.Empty;

        /// <summary>
        /// Method to set the filepath to log buffer
        /// </summary>
        /// <param name="path">file path</param>
		public static void SetFilePath(string path)
		{
			fileName = path;
		}

        /// <summary>
        /// Method to add line to the log buffer
        /// </summary>
        /// <param name="message">message to log</param>
		public static void WriteLine(string message)
		{
			if (string.IsNullOrEmpty(fileName))
				return;
			// The file is opened, appended to and closed on every call, so each line is flushed at
			// once; concurrent calls from other threads or processes are not coordinated here.
			using (StreamWriter output = new StreamWriter(fileName, true))
			{
				output.WriteLine(message);
			}
        }
    }
}
