/*
 * Tests WorkingFileState as a state machine. Each reported event moves FileState between the
 * working-file and dirty combinations, the file name argument must match what the event requires,
 * and RecentFiles is updated on opens, saves and failed opens. The aliases shorten the nested enum
 * names.
 */
using System;
using WorkingFileManager;
using Xunit;
using Events = WorkingFileManager.WorkingFileState.PerformedFileEvents;
using States = WorkingFileManager.WorkingFileState.FileStates;

namespace Tests
{
	public class WorkingFileStateTests
	{
		[Fact]
		public void EachFileEventMovesTheStateAndDecidesTheSavePrompt()
		{
			var state = new WorkingFileState();
			int changes = 0;
			// Counts the change callbacks. The nine events below are expected to produce ten, so
			// the count is not simply one per event.
			state.FileStateOrWorkingFileChangedAction = () => changes++;
			Assert.False(state.OpenNewExit_ShouldPromptSaveChanges());

			state.ReportPerformedFileEvent(Events.Dirtied, null);
			Assert.Equal(States.NoWorkingFile_Dirty, state.FileState);
			Assert.True(state.OpenNewExit_ShouldPromptSaveChanges());

			state.ReportPerformedFileEvent(Events.Cleaned, null);
			Assert.False(state.OpenNewExit_ShouldPromptSaveChanges());

			state.ReportPerformedFileEvent(Events.Save, "/decks/a.xml");
			Assert.Equal(States.WorkingFile_Clean, state.FileState);
			Assert.Equal("/decks/a.xml", state.WorkingFileName);

			// Dirtying twice in a row stays in WorkingFile_Dirty.
			state.ReportPerformedFileEvent(Events.Dirtied, null);
			state.ReportPerformedFileEvent(Events.Dirtied, null);
			Assert.Equal(States.WorkingFile_Dirty, state.FileState);
			Assert.True(state.OpenNewExit_ShouldPromptSaveChanges());

			state.ReportPerformedFileEvent(Events.New, null);
			Assert.Equal(States.NoWorkingFile_Clean, state.FileState);
			Assert.Null(state.WorkingFileName);

			state.ReportPerformedFileEvent(Events.Open, "/decks/b.xml");
			Assert.Equal(States.WorkingFile_Clean, state.FileState);
			Assert.False(state.OpenNewExit_ShouldPromptSaveChanges());

			state.ReportPerformedFileEvent(Events.Dirtied, null);
			// A failed open keeps the current file and its dirty state; the next test shows that
			// it drops the failed name from the recent files.
			state.ReportPerformedFileEvent(Events.OpenFailed, "/decks/c.xml");
			Assert.Equal(States.WorkingFile_Dirty, state.FileState);
			Assert.Equal("/decks/b.xml", state.WorkingFileName);
			Assert.Equal(10, changes);
		}

		[Fact]
		public void EventsRefuseAMissingOrUnexpectedFileName()
		{
			var state = new WorkingFileState();

			// Dirtied, Cleaned and New must carry no name, while Save and Open need one. Each
			// refused event leaves the state at NoWorkingFile_Clean.
			Assert.Throws<ArgumentException>(() => state.ReportPerformedFileEvent(Events.Dirtied, "a.xml"));
			Assert.Throws<ArgumentException>(() => state.ReportPerformedFileEvent(Events.Cleaned, "a.xml"));
			Assert.Throws<ArgumentException>(() => state.ReportPerformedFileEvent(Events.New, "a.xml"));
			Assert.Throws<ArgumentException>(() => state.ReportPerformedFileEvent(Events.Save, null));
			Assert.Throws<ArgumentException>(() => state.ReportPerformedFileEvent(Events.Open, null));
			Assert.Equal(States.NoWorkingFile_Clean, state.FileState);
		}

		[Fact]
		public void AReopenedFileMovesToTheTopOnceAndAFailedOpenDropsIt()
		{
			var state = new WorkingFileState();
			state.ReportPerformedFileEvent(Events.Open, "/decks/a.xml");
			state.ReportPerformedFileEvent(Events.Save, "/decks/b.xml");
			// Names match without regard to case, so A.xml takes the existing entry's place at the
			// top, in its newest spelling, and is not listed twice.
			state.ReportPerformedFileEvent(Events.Open, "/DECKS/A.xml");

			Assert.Equal(new[] { "/DECKS/A.xml", "/decks/b.xml" }, state.RecentFiles);

			// The failed name matches the stored entry regardless of case, so that entry is
			// removed.
			state.ReportPerformedFileEvent(Events.OpenFailed, "/decks/a.XML");

			Assert.Equal(new[] { "/decks/b.xml" }, state.RecentFiles);
		}
	}
}
