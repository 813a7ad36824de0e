/*
 * Bundles the new-file callback with the save-changes settings checked before it runs.
 */
using System;

namespace WorkingFileManager
{
    public class NewFileMessageParameters
    {
        public Action FileNewCallback;

        public SaveFileInfo saveFileInfo = new SaveFileInfo();
    }
}
