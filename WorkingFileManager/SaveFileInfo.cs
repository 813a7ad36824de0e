/*
 * Describes the unsaved-changes prompt and how to save: the callback receives currentWorkingFile,
 * or a path chosen in a dialog when that is empty.
 */
using System;

namespace WorkingFileManager
{
    public class SaveFileInfo
    {
        public string InitialDirectory;
        public string Filter;

        public Action<string> WorkingFileSaveCallback;

        public bool promptSaveChanges = false;

        public string currentWorkingFile;
        public string saveChangesPopupTitle;
        public string saveChangesPopupText;
    }
}
