/*
 * Appends timestamped, separator-delimited lines to a log file chosen by the caller. A shared
 * instance with a comma separator is available through Current. LogFile starts null and must be
 * set before Write or ClearLogFile, which both throw SimpleLoggerException otherwise.
 */
using System;
using System.IO;
using System.Text;

namespace TelveFen.General
{
    /// <summary>
    /// Simple logging that will write a delimited line to a log file, appending each time.
    /// </summary>
    public class SimpleLogger
    {
        public static SimpleLogger Current { get; private set; }
        static SimpleLogger()
        {
            Current = new SimpleLogger()
            {
                LogFile = null,
                Separator = ',',
                DateTimeFormatString = "dd MMM yy HH:mm:ss.fff"
            };
        }

        public char Separator { get; set; }
        public string DateTimeFormatString { get; set; }
        public FileInfo LogFile { get; set; }

        public void ClearLogFile()
        {
            if (LogFile == null)
                throw new SimpleLoggerException("No log file specified.");

            // FileInfo.Delete does nothing when the file does not exist, so clearing an absent log
            // is harmless.
            LogFile.Delete();
        }

        /// <summary>
        /// Writes a line to the existing log file.
        /// </summary>
        /// <param name="lineValues"></param>
        /// <exception cref="SimpleLoggerException"/>
        public void Write(params string[] lineValues)
        {
            if (LogFile == null)
                throw new SimpleLoggerException("No log file specified.");

            StringBuilder lineBuilder = new StringBuilder();

            // Each line starts with the timestamp, and every value follows its own separator, e.g.
            // Write("a","b") gives "<time>,a,b". Values are written as they are, so a value that
            // contains the separator reads back as extra fields.
            lineBuilder.Append(DateTime.Now.ToString(DateTimeFormatString));
            foreach (var value in lineValues)
            {
                lineBuilder.Append(Separator);
                lineBuilder.Append(value);
            }
            // Only IOException is caught here; in that case the line is dropped, and other
            // exceptions still reach the caller.
            try
            {
                // File.AppendText creates the file if it is missing. The using block closes the
                // file after each line, so nothing stays open between writes.
                using (StreamWriter writer = File.AppendText(LogFile.FullName))
                {
                    writer.WriteLine(lineBuilder.ToString());
                }
            }
            catch (IOException) { }
        }
    }

    public class SimpleLoggerException : Exception
    {
        public SimpleLoggerException() { }
        public SimpleLoggerException(string message) : base(message) { }
    }
}
