/*
 * Pairs a parameterless open callback with save-changes settings; no file dialog is involved.
 */
using System;

namespace WorkingFileManager
{
    public class OpenRecentFileMessageParameters
    {
        public Action FileOpenCallback;

        public SaveFileInfo saveFileInfo = new SaveFileInfo();
    }
}
