/*
 * Path helpers and a rotating backup routine. The path helpers build folder paths under the launch
 * folder or the local application data folder and make them end with exactly one backslash, so
 * callers can append file names directly. MaintainBackupSet scans a backup folder for files named
 * after the saved file plus a numeric suffix and deletes the lowest-numbered ones to stay within
 * the limit. It then hands the caller the next numbered path to write and reports through the
 * Success and Failure callbacks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

namespace TelveFen.General
{
    public static class Files
    {
        /// <summary>
        /// Pairs a matched backup file with the number parsed from its name, so backups sort
        /// numerically rather than by name text.
        /// </summary>
        private class ActualBackup
        {
            public FileInfo FileInfo;
            public int BackupNumber;
        }

        public static string GetLaunchRootFolderWithEndSlash()
        {
            // Trimming and then re-adding a backslash gives exactly one trailing separator,
            // whether or not the directory string already had one.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).TrimEnd('\\') + '\\';
        }

        public static string GetAppDataFolderWithEndSlash()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData).TrimEnd('\\') + '\\';
        }

        public static string GetAppDataSubfolderWithEndSlash(string foldername)
        {
            // foldername may itself end with a backslash; the trim keeps the result from ending
            // with two.
            return (GetAppDataFolderWithEndSlash() + foldername).TrimEnd('\\') + '\\';
        }

        private static DirectoryInfo EnsureAppDataSubfolder(string foldername)
        {
            DirectoryInfo directory = new DirectoryInfo(GetAppDataSubfolderWithEndSlash(foldername));
            if (!directory.Exists)
                directory.Create();
            return directory;
        }

        public static string EnsureAppDataSubfolderWithEndSlash(string foldername)
        {
            // The full name is given the same single trailing backslash as the other helpers, so
            // callers can append a file name directly.
            return EnsureAppDataSubfolder(foldername).FullName.TrimEnd('\\') + '\\';
        }

        /// <summary>
        /// Will ensure a backup folder contains only a certain number of backups, will save a number after the specified file name.
        /// </summary>
        /// <param name="backupFolderPath"></param>
        /// <param name="fileSavePath"></param>
        /// <param name="maxBackups"></param>
        /// <param name="SaveBackup"></param>
        /// <param name="Success"></param>
        /// <param name="Failure"></param>
        public static void MaintainBackupSet(
                string backupFolderPath, bool tryCreateFolder, string fileSavePath, int maxBackups, 
                Action<FileInfo> SaveBackup, Action<FileInfo> Success, Action<string, Exception> Failure)
        {
            // Only the file name part of fileSavePath is used, as the stem for backup names; the
            // file itself is not read here.
            FileInfo originalFile = new FileInfo(fileSavePath);
            string originalFileName = originalFile.Name;

            DirectoryInfo backupFolder = null;
            // Building a DirectoryInfo from a malformed path throws; that error goes to Failure
            // instead of propagating.
            try
            {
                backupFolder = new DirectoryInfo(backupFolderPath);
            }
            catch (Exception ex)
            {
                Failure("Invalid backup folder.", ex);
                return;
            }

            if (!backupFolder.Exists)
            {
                if (tryCreateFolder)
                {
                    // Errors from creating the folder are not caught and propagate to the caller.
                    backupFolder.Create();
                }
                else
                {
                    Failure("Folder does not exist.", new FileNotFoundException(backupFolder.FullName));
                    return;
                }
            }
            
            // The wildcard pattern is a coarse filter. The regex below keeps only names whose
            // middle part is all digits, e.g. "notes.txt.3.bak" but not "notes.txt.old.bak".
            FileInfo[] backups = backupFolder.GetFiles(originalFileName + ".*.bak");
            List<ActualBackup> actualBackups = new List<ActualBackup>();
            Regex filenameRegex = new Regex(
                "^" + Regex.Escape(originalFileName) + 
                @"\.(\d+)\.bak$", 
                RegexOptions.IgnoreCase);
            foreach (var backup in backups)
            {
                if (filenameRegex.IsMatch(backup.Name))
                {
                    var matches = filenameRegex.Matches(backup.Name);
                    actualBackups.Add(new ActualBackup()
                    {
                        FileInfo = backup,
                        BackupNumber = int.Parse(matches[0].Groups[1].Value)
                    });
                }
            }
            backups = null;

            var orderedBackups = actualBackups.OrderBy(b => b.BackupNumber).ToList();
            var backupCount = orderedBackups.Count();
            // When the set already holds maxBackups or more, the oldest are removed until
            // maxBackups - 1 remain, making room for the new one. For example, with 5 existing and
            // maxBackups 3, 5 - 2 = 3 are deleted, leaving the two highest. A maxBackups of zero
            // or less turns pruning off.
            if (maxBackups > 0 && backupCount >= maxBackups)
            {
                var deleteThisMany = backupCount - (maxBackups - 1);
                for (var i = 0; i < deleteThisMany; i++)
                {
                    orderedBackups[i].FileInfo.Delete();
                }
            }

            int newBackupNumber;
            if (!actualBackups.Any())
            {
                newBackupNumber = 1;
            }
            else
            {
                // The new number continues from the highest existing one, even after deletions, so
                // numbers keep rising; e.g. backups 3, 4 and 5 give 6.
                newBackupNumber = orderedBackups.Last().BackupNumber + 1;
            }

            FileInfo backupWritePath = new FileInfo(backupFolder.FullName.TrimEnd('\\') + '\\' + originalFileName + '.' + newBackupNumber + ".bak");
            // SaveBackup is expected to write the file at the given path. If it throws, the
            // exception propagates and Success is not called.
            SaveBackup(backupWritePath);
                
            Success(backupWritePath);
        }

        public static void MaintainBackupSet(
                DirectoryInfo backupFolder, bool tryCreateFolder, string fileSavePath, int maxBackups,
                Action<FileInfo> SaveBackup, Action<FileInfo> Success, Action<string, Exception> Failure)
        {
            // Passes the folder's full path to the string-based overload.
            MaintainBackupSet(backupFolder.FullName, tryCreateFolder, fileSavePath, maxBackups, SaveBackup, Success, Failure);
        }
    }
}
