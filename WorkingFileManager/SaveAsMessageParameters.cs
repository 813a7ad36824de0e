/*
 * Configures the save-as dialog and receives the path the user confirms.
 */
using System;

namespace WorkingFileManager
{
    public class SaveAsMessageParameters
    {
        public string InitialDirectory;
        public string Filter;

        public Action<string> FileSaveCallBack;
    }
}
