/*
 * Carries the save-changes settings consulted before the application exits.
 */
namespace WorkingFileManager
{
    public class ExitMessageParameters
    {
        public SaveFileInfo saveFileInfo = new SaveFileInfo();
    }
}
