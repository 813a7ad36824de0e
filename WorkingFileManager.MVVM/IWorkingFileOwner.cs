/*
 * Contract for the document owner: it performs the core save, open and new operations, reports the
 * working file state, and supplies each dialog's directory, filter, text and title per action.
 */
namespace WorkingFileManager.MVVM
{
	public interface IWorkingFileOwner
	{
		void CoreSaveFile(string path);
		void CoreOpenFile(string path);
		void CoreNewFile();
		WorkingFileState GetWorkingFileState();
		string GetInitialDirectory(FileActionTypes fileActionType);
		string GetFilter(FileActionTypes fileActionType);
		string GetWindowText(FileActionTypes fileActionType);
		string GetWindowTitle(FileActionTypes fileActionType);
	}
}
