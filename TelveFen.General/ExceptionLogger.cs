/*
 * Appends a timestamped exception report to an exception.txt file inside a named subfolder of the
 * local application data folder, creating that folder through Files when needed. A shared instance
 * is exposed through Current, and its date format string can be changed before logging.
 */
using System;
using System.Text;
using System.IO;

namespace TelveFen.General
{
    public class ExceptionLogger
    {
        public static ExceptionLogger Current { get; private set; }
        static ExceptionLogger()
        {
            // The static constructor runs before first use, so Current is set before any caller
            // can read it.
            Current = new ExceptionLogger()
            {
                DateTimeFormatString = "dd MMM yy HH:mm:ss.fff"
            };
        }

        public string DateTimeFormatString { get; set; }

        public void LogException(string folderName, Exception exception, params string[] custom)
        {

            StringBuilder sb = new StringBuilder();
            sb.AppendLine(DateTime.Now.ToString(DateTimeFormatString));
            sb.AppendLine("Exception: " + exception.GetType().ToString() + ": " + exception.Message);
            sb.AppendLine(exception.StackTrace);

            // Only one level of inner exception is written; deeper nested inner exceptions are not
            // walked.
            if (exception.InnerException != null)
            {
                sb.AppendLine("Inner exception: " + exception.InnerException.GetType().ToString() + ": " + exception.InnerException.Message);
                sb.AppendLine(exception.InnerException.StackTrace);
            }

            // The caller's extra lines go after the stack traces, one per line.
            foreach (string line in custom)
            {
                sb.AppendLine(line);
            }

            // Each report is appended, so the file builds up entries over time; file system errors
            // propagate to the caller.
            File.AppendAllText(
                    Files.EnsureAppDataSubfolderWithEndSlash(folderName) + "exception.txt",
                    sb.ToString());
        }
    }
}
