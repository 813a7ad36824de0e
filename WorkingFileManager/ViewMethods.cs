/*
 * Runs the WPF dialog flows for opening, creating, reopening, saving-as and exiting, each driven
 * by a parameter object supplied by the caller. Open, new, recent and exit first check
 * saveFileInfo.promptSaveChanges and, when it is set, ask Yes/No/Cancel: Cancel aborts, No goes on
 * without saving, and Yes saves through SaveToCurrentFileOrChoose and aborts if that save dialog
 * is dismissed. Only after this gate does a handler show its own dialog or invoke the caller's
 * callback, so all real file work happens in the callbacks. The static ShuttingDown flag is set
 * only on the prompted exit path.
 */
using System;
using System.Windows;

using Microsoft.Win32;

namespace WorkingFileManager
{
    /// <summary>
    /// Exports some standard procedures for dealing with files.
    /// These are parameterised so they can be used with different parts of an app.
    /// </summary>
    public class ViewMethods
    {
        /// <summary>
        /// Runs the save-changes gate, then shows an open dialog owned by parentWindow and passes
        /// the selected path to FileOpenCallback; cancelling at either step calls nothing.
        /// </summary>
        public static void HandleOpenFileMessage(OpenFileMessageParameters openParams, Window parentWindow)
        {
            if (openParams.saveFileInfo.promptSaveChanges)
            {
                MessageBoxResult saveChangesResult = MessageBox.Show(openParams.saveFileInfo.saveChangesPopupText,
                    openParams.saveFileInfo.saveChangesPopupTitle, MessageBoxButton.YesNoCancel);

                // Cancel leaves everything as it was; No discards the changes and carries on to
                // the open dialog.
                switch (saveChangesResult)
                {
                    case MessageBoxResult.Cancel:
                        return;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Yes:
                        // A dismissed save dialog stops the open, so unsaved changes are kept.
                        if (!SaveToCurrentFileOrChoose(openParams.saveFileInfo, parentWindow))
                        {
                            return;
                        }
                        break;
                    default:
                        throw new Exception();
                }
            }

            OpenFileDialog ofd = new OpenFileDialog();
            // A null or empty InitialDirectory leaves the dialog's default folder in place.
            if (!string.IsNullOrEmpty(openParams.InitialDirectory))
            {
                ofd.InitialDirectory = openParams.InitialDirectory;
            }
            ofd.Filter = openParams.Filter;

            // ShowDialog returns true only when the user confirms a file, so a cancelled dialog
            // skips the callback.
            if (ofd.ShowDialog(parentWindow).Value)
            {
                openParams.FileOpenCallback(ofd.FileName);
            }
        }

        /// <summary>
        /// Runs the same save-changes gate as opening, then invokes FileNewCallback; this handler
        /// shows no dialog of its own.
        /// </summary>
        public static void HandleNewFileMessage(NewFileMessageParameters newParams, Window parentWindow)
        {
            if (newParams.saveFileInfo.promptSaveChanges)
            {
                MessageBoxResult saveChangesResult = MessageBox.Show(newParams.saveFileInfo.saveChangesPopupText,
                    newParams.saveFileInfo.saveChangesPopupTitle, MessageBoxButton.YesNoCancel);

                switch (saveChangesResult)
                {
                    case MessageBoxResult.Cancel:
                        return;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Yes:
                        // As with open, a dismissed save dialog stops the new file.
                        if (!SaveToCurrentFileOrChoose(newParams.saveFileInfo, parentWindow))
                        {
                            return;
                        }
                        break;
                    default:
                        throw new Exception();
                }
            }

            // Reached when no prompt was needed, after No, or after Yes with a completed save.
            newParams.FileNewCallback();
        }

        /// <summary>
        /// Runs the same gate, then calls FileOpenCallback, which takes no path, so which recent
        /// file is loaded is decided entirely by the callback.
        /// </summary>
        public static void HandleOpenRecentFileMessage(OpenRecentFileMessageParameters orfParams, Window parentWindow)
        {
            if (orfParams.saveFileInfo.promptSaveChanges)
            {
                MessageBoxResult saveChangesResult = MessageBox.Show(orfParams.saveFileInfo.saveChangesPopupText,
                    orfParams.saveFileInfo.saveChangesPopupTitle, MessageBoxButton.YesNoCancel);

                switch (saveChangesResult)
                {
                    case MessageBoxResult.Cancel:
                        return;
                    case MessageBoxResult.No:
                        break;
                    case MessageBoxResult.Yes:
                        // A dismissed save dialog stops the recent file from opening.
                        if (!SaveToCurrentFileOrChoose(orfParams.saveFileInfo, parentWindow))
                        {
                            return;
                        }
                        break;
                    default:
                        throw new Exception();
                }
            }

            orfParams.FileOpenCallback();
        }

        /// <summary>
        /// Shows a save-as dialog without any save-changes prompt and hands the confirmed path to
        /// FileSaveCallBack; cancelling does nothing.
        /// </summary>
        public static void HandleSaveFileMessage(SaveAsMessageParameters saveParams, Window parentWindow)
        {
            SaveFileDialog sfd = new SaveFileDialog();
            if (!string.IsNullOrEmpty(saveParams.InitialDirectory))
            {
                sfd.InitialDirectory = saveParams.InitialDirectory;
            }
            // The Filter is always assigned, unlike InitialDirectory, which is set only when
            // non-empty.
            sfd.Filter = saveParams.Filter;

            if (sfd.ShowDialog(parentWindow).Value)
            {
                saveParams.FileSaveCallBack(sfd.FileName);
            }
        }

        /// <summary>
        /// Static and shared by every caller; it starts false and is set to true only on the
        /// prompted exit path, just before Shutdown.
        /// </summary>
        private static bool shuttingDown = false;
        public static bool ShuttingDown
        {
            get { return shuttingDown; }
            set { shuttingDown = value; }
        }

        /// <summary>
        /// Without pending changes the application shuts down immediately; otherwise the
        /// Yes/No/Cancel answer decides, and Cancel or a dismissed save dialog keeps the
        /// application running.
        /// </summary>
        public static void HandleExitMessage(ExitMessageParameters exitParams, Window parentWindow)
        {
            if (!exitParams.saveFileInfo.promptSaveChanges)
            {
                Application.Current.Shutdown();
            }
            else
            {
                // Uses the shared helper, which builds the same YesNoCancel box that the other
                // handlers build inline.
                MessageBoxResult shutdownWithChangesResult = ShowSaveChangesMessageBox(exitParams.saveFileInfo);

                switch (shutdownWithChangesResult)
                {
                    case MessageBoxResult.Cancel:
                        return;

                    case MessageBoxResult.No:
                        break;

                    case MessageBoxResult.Yes:
                        // Exit is abandoned when the save dialog is dismissed, so unsaved work is
                        // not lost on shutdown.
                        if (!SaveToCurrentFileOrChoose(exitParams.saveFileInfo, parentWindow))
                        {
                            return;
                        }
                        break;
                }
                // Raised before Shutdown so it already reads true while shutdown proceeds; the
                // no-prompt branch above shuts down without changing it.
                ShuttingDown = true;
                Application.Current.Shutdown();
            }
        }

        private static MessageBoxResult ShowSaveChangesMessageBox(SaveFileInfo sfi)
        {
            return MessageBox.Show(sfi.saveChangesPopupText,
                sfi.saveChangesPopupTitle, MessageBoxButton.YesNoCancel);
        }

        /// <summary>
        /// Saves through WorkingFileSaveCallback and returns whether a save was started: with a
        /// currentWorkingFile it saves to that path and returns true; with none it asks for a path
        /// and returns false if the dialog is dismissed. For example, an empty currentWorkingFile
        /// plus a cancelled dialog gives false, and the calling handler abandons its action. True
        /// only means the callback was invoked, since its outcome is not reported back.
        /// </summary>
        private static bool SaveToCurrentFileOrChoose(SaveFileInfo sfi, Window parentWindow)
        {
            // With no current file, a path has to be chosen before anything can be saved.
            if (string.IsNullOrEmpty(sfi.currentWorkingFile))
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                // Filter and InitialDirectory come from SaveFileInfo, separate from the fields
                // that configure the open dialog.
                saveFileDialog.Filter = sfi.Filter;
                if (!string.IsNullOrEmpty(sfi.InitialDirectory))
                {
                    saveFileDialog.InitialDirectory = sfi.InitialDirectory;
                }

                if (saveFileDialog.ShowDialog(parentWindow).Value)
                {
                    sfi.WorkingFileSaveCallback(saveFileDialog.FileName);
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // The existing path is reused without showing any dialog.
                sfi.WorkingFileSaveCallback(sfi.currentWorkingFile);
            }
            return true;
        }
    }
}
