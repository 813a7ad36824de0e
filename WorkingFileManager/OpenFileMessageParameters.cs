/*
 * Supplies the open dialog's start folder, filter and selected-path callback, plus the
 * save-changes settings checked first.
 */
using System;

namespace WorkingFileManager
{
    public class OpenFileMessageParameters
    {
        public string InitialDirectory;
        public string Filter;

        public Action<string> FileOpenCallback;

        public SaveFileInfo saveFileInfo = new SaveFileInfo();
    }
}
