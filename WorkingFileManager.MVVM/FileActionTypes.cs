/*
 * Kinds of file action, passed to the owner's per-action dialog lookups.
 */
namespace WorkingFileManager.MVVM
{
	public enum FileActionTypes
	{
		SaveBeforeExit,
		SaveBeforeOpen,
		SaveBeforeOpenRecent,
		SaveBeforeNew,
		SaveAs,
		Open
	}
}
