/*
 * Tests the file helpers of TelveFen.General: SimpleProperties settings files, Files backup sets,
 * SimpleLogger and ExceptionLogger. Each instance creates a fresh temporary folder named with a
 * GUID in its constructor and deletes it recursively in Dispose. The exception-logger test writes
 * under an app-data subfolder instead and deletes that folder itself in its finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TelveFen.General;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The file helpers of TelveFen.General, each in a folder of the test's own.
	/// </summary>
	public class GeneralFileTests : IDisposable
	{
		/// <summary>
		/// The "N" format gives 32 hex digits without hyphens, so the folder name is unique for
		/// each test instance.
		/// </summary>
		private readonly string _folder = Path.Combine(Path.GetTempPath(), "TelveFenTests-" + Guid.NewGuid().ToString("N"));

		public GeneralFileTests()
		{
			Directory.CreateDirectory(this._folder);
		}

		public void Dispose()
		{
			Directory.Delete(this._folder, true);
		}

		[Fact]
		public void SettingsSaveAndLoadBackWithColonsKeptAndCommentsSkipped()
		{
			string path = Path.Combine(this._folder, "app.config");
			var saved = new SimpleProperties();
			saved["Working:File"] = "C:/decks/a.xml";
			saved["Theme"] = "dark";
			saved.SaveToFile(path);
			// This appends a comment line containing a colon, a blank line and a padded Theme
			// line. The load shows that comments and blank lines are skipped, keys and values are
			// trimmed, and the later Theme line overrides "dark". A key and a value that contain
			// colons still come back intact.
			File.AppendAllText(path, "# a comment: here\n\n  Theme : light  \n");

			var loaded = SimpleProperties.LoadFromFile(path);

			Assert.Equal("C:/decks/a.xml", loaded["Working:File"]);
			Assert.Equal("light", loaded["Theme"]);
			Assert.Null(loaded["# a comment"]);
			// A missing file yields null rather than an exception.
			Assert.Null(SimpleProperties.LoadFromFile(Path.Combine(this._folder, "missing.config")));
		}

		[Fact]
		public void SettingsLinesWithTwoSeparatorsOrNoKeyAreRefused()
		{
			string path = Path.Combine(this._folder, "bad.config");

			// "a:b:c" has two separators. In the second file, the line " :value" has a blank key,
			// and it fails the whole load even though the line before it is valid.
			File.WriteAllText(path, "a:b:c\n");
			Assert.Throws<SimplePropertiesException>(() => SimpleProperties.LoadFromFile(path));
			File.WriteAllText(path, "ok:1\n :value\n");
			Assert.Throws<SimplePropertiesException>(() => SimpleProperties.LoadFromFile(path));
		}

		[Fact]
		public void BackupSetKeepsTheNewestAndNumbersOnFromTheHighest()
		{
			string backups = Path.Combine(this._folder, "backups");
			var written = new List<string>();

			// With a limit of 3, each call writes the number after the highest existing one (1
			// through 5), and the set is trimmed back to the newest three: 3, 4 and 5. The name
			// keeps its spaces, parentheses and extension and gains ".N.bak". The folder does not
			// exist before the first call.
			for (int i = 0; i < 5; i++)
			{
				Files.MaintainBackupSet(backups, true, Path.Combine(this._folder, "deck (2).xml"), 3,
					file => File.WriteAllText(file.FullName, "backup"),
					file => written.Add(file.Name),
					(message, ex) => Assert.Fail(message));
			}

			Assert.Equal(new[] { "deck (2).xml.1.bak", "deck (2).xml.2.bak", "deck (2).xml.3.bak", "deck (2).xml.4.bak", "deck (2).xml.5.bak" }, written);
			Assert.Equal(new[] { "deck (2).xml.3.bak", "deck (2).xml.4.bak", "deck (2).xml.5.bak" },
				Directory.GetFiles(backups).Select(Path.GetFileName).OrderBy(n => n));
		}

		[Fact]
		public void BackupSetWithAMissingFolderThatMayNotBeCreatedFails()
		{
			string backups = Path.Combine(this._folder, "none");
			string failure = null;

			// Passing false means the folder is not created. The failure callback receives the
			// message, and the saved callback must not run.
			Files.MaintainBackupSet(new DirectoryInfo(backups), false, Path.Combine(this._folder, "deck.xml"), 3,
				file => File.WriteAllText(file.FullName, "backup"),
				file => Assert.Fail("saved"),
				(message, ex) => failure = message);

			Assert.Equal("Folder does not exist.", failure);
			Assert.False(Directory.Exists(backups));
		}

		[Fact]
		public void LoggerAppendsATimedLinePerWriteAndNeedsALogFile()
		{
			var logFile = new FileInfo(Path.Combine(this._folder, "log.csv"));
			// A logger without a LogFile refuses to write.
			Assert.Throws<SimpleLoggerException>(() => new SimpleLogger().Write("a"));

			// Current is a static instance, so the finally block resets LogFile to leave later
			// tests without a log file.
			SimpleLogger.Current.LogFile = logFile;
			try
			{
				SimpleLogger.Current.Write("a", "b");
				SimpleLogger.Current.Write("c");
			}
			finally
			{
				SimpleLogger.Current.LogFile = null;
			}

			var lines = File.ReadAllLines(logFile.FullName);
			Assert.Equal(2, lines.Length);
			// Each write gives one line: a timestamp (two digits, a word, two digits, then a time
			// with milliseconds) followed by each argument, separated by commas.
			Assert.Matches(@"^\d\d \S+ \d\d \d\d:\d\d:\d\d\.\d{3},a,b$", lines[0]);
			Assert.EndsWith(",c", lines[1]);
		}

		[Fact]
		public void ExceptionLoggerAppendsTheExceptionToItsAppDataFolder()
		{
			// The unique temp-folder name doubles as the app-data subfolder name, so runs do not
			// share an exception file.
			string folderName = Path.GetFileName(this._folder);
			try
			{
				var exception = new InvalidOperationException("outer", new FormatException("inner"));
				ExceptionLogger.Current.LogException(folderName, exception, "deck: a.xml");
				// The second call, without a context string, appends to the same exception.txt, so
				// both exceptions must appear in it.
				ExceptionLogger.Current.LogException(folderName, new Exception("second"));

				// The returned path ends with a separator, so the file name is concatenated
				// directly.
				string text = File.ReadAllText(Files.GetAppDataSubfolderWithEndSlash(folderName) + "exception.txt");
				Assert.Contains("Exception: System.InvalidOperationException: outer", text);
				Assert.Contains("Inner exception: System.FormatException: inner", text);
				Assert.Contains("deck: a.xml", text);
				Assert.Contains("Exception: System.Exception: second", text);
			}
			finally
			{
				Directory.Delete(Files.GetAppDataSubfolderWithEndSlash(folderName), true);
			}
		}
	}
}
