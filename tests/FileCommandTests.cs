/*
 * Drives DefaultFileCommandImplementations with the test class as its owner. Each command
 * publishes a message through Messenger.Default, and the handlers registered in the constructor
 * capture it. The test then invokes the callbacks carried in the captured message, just as a view
 * would. The Core members record each call in _calls and report the matching event to the shared
 * _state, so a test can check both the order of owner calls and the save prompt that follows.
 * Dispose unregisters the handlers, because Messenger.Default is process-wide and would otherwise
 * keep delivering to old test instances.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using WorkingFileManager;
using WorkingFileManager.MVVM;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The test is the caller: it owns the working file, and its Messenger handlers play the view.
	/// </summary>
	public class FileCommandTests : IWorkingFileOwner, IDisposable
	{
		/// <summary>
		/// The commands read this through GetWorkingFileState, and the Core methods report to it,
		/// so it tracks the working file the same way a real owner's state would.
		/// </summary>
		private readonly WorkingFileState _state = new WorkingFileState();
		/// <summary>
		/// Holds entries such as "save /decks/a.xml", "open /decks/b.xml" and "new" in the order
		/// the commands call the owner.
		/// </summary>
		private readonly List<string> _calls = new List<string>();
		/// <summary>
		/// Each field keeps the last message of its type and stays null until one arrives, so a
		/// test can assert that no message was sent.
		/// </summary>
		private SaveAsFileMessage _saveAs;
		private OpenFileMessage _open;
		private ExitMessage _exit;
		private OpenRecentFileMessage _openRecent;

		public FileCommandTests()
		{
			Messenger.Default.Register<SaveAsFileMessage>(this, m => this._saveAs = m);
			Messenger.Default.Register<OpenFileMessage>(this, m => this._open = m);
			Messenger.Default.Register<ExitMessage>(this, m => this._exit = m);
			Messenger.Default.Register<OpenRecentFileMessage>(this, m => this._openRecent = m);
		}

		public void Dispose()
		{
			Messenger.Default.Unregister(this);
		}

		void IWorkingFileOwner.CoreSaveFile(string path)
		{
			this._calls.Add("save " + path);
			// Reporting Save gives the state a working file, which is why a later CmdSave saves
			// directly instead of asking for a path.
			this._state.ReportPerformedFileEvent(WorkingFileState.PerformedFileEvents.Save, path);
		}

		void IWorkingFileOwner.CoreOpenFile(string path)
		{
			this._calls.Add("open " + path);
			this._state.ReportPerformedFileEvent(WorkingFileState.PerformedFileEvents.Open, path);
		}

		void IWorkingFileOwner.CoreNewFile()
		{
			this._calls.Add("new");
			this._state.ReportPerformedFileEvent(WorkingFileState.PerformedFileEvents.New, null);
		}

		WorkingFileState IWorkingFileOwner.GetWorkingFileState() { return this._state; }
		string IWorkingFileOwner.GetInitialDirectory(FileActionTypes fileActionType) { return "/decks"; }
		string IWorkingFileOwner.GetFilter(FileActionTypes fileActionType) { return "Decks|*.xml"; }
		string IWorkingFileOwner.GetWindowText(FileActionTypes fileActionType) { return "Save changes?"; }
		/// <summary>
		/// The title is the enum name, which is where the expected "SaveBeforeOpen" popup title
		/// comes from.
		/// </summary>
		string IWorkingFileOwner.GetWindowTitle(FileActionTypes fileActionType) { return fileActionType.ToString(); }

		[Fact]
		public void SaveWithoutAWorkingFileAsksForAPathThenSavesThroughTheOwner()
		{
			var commands = new DefaultFileCommandImplementations(this);

			// With no working file, Save only publishes a SaveAsFileMessage; no owner method runs
			// until the path callback is invoked.
			commands.CmdSave.Execute(null);
			Assert.Empty(this._calls);
			Assert.Equal("Decks|*.xml", this._saveAs.sfdParams.Filter);
			this._saveAs.sfdParams.FileSaveCallBack("/decks/a.xml");

			// Clearing the field lets Assert.Null prove that the second Save published no new
			// dialog message.
			this._saveAs = null;
			commands.CmdSave.Execute(null);

			Assert.Null(this._saveAs);
			Assert.Equal(new[] { "save /decks/a.xml", "save /decks/a.xml" }, this._calls);
		}

		[Fact]
		public void OpenAndExitCarryTheSavePromptOfTheState()
		{
			var commands = new DefaultFileCommandImplementations(this);
			// Dirtying the state with no working file makes the save prompt due for both Open and
			// Exit.
			this._state.ReportPerformedFileEvent(WorkingFileState.PerformedFileEvents.Dirtied, null);

			commands.CmdOpen.Execute(null);
			var closing = new CancelEventArgs();
			// The test expects Exit to set Cancel on the closing arguments, so the window stays
			// open while the ExitMessage carries the prompt.
			commands.CmdExit.Execute(closing);

			Assert.True(this._open.ofdparams.saveFileInfo.promptSaveChanges);
			Assert.Equal("SaveBeforeOpen", this._open.ofdparams.saveFileInfo.saveChangesPopupTitle);
			// Invoking the save callback before the open callback mimics a user who chooses to
			// save first; the state then ends clean with b.xml as its file, so no prompt remains.
			this._open.ofdparams.saveFileInfo.WorkingFileSaveCallback("/decks/a.xml");
			this._open.ofdparams.FileOpenCallback("/decks/b.xml");
			Assert.Equal(new[] { "save /decks/a.xml", "open /decks/b.xml" }, this._calls);
			Assert.False(this._state.OpenNewExit_ShouldPromptSaveChanges());

			Assert.True(closing.Cancel);
			Assert.True(this._exit.exitParams.saveFileInfo.promptSaveChanges);
		}

		[Fact]
		public void TheRecentFilesMenuShowsFourAndOpensTheChosenPath()
		{
			var commands = new DefaultFileCommandImplementations(this);
			var changed = new List<string>();
			commands.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

			// After five adds, the menu lists the four newest, newest first: e, d, c, b; a drops
			// out.
			foreach (var name in new[] { "a", "b", "c", "d", "e" })
			{
				this._state.AddToRecentFiles("/decks/" + name + ".xml");
			}
			var menu = commands.RecentFileMenuItemViewModels;
			// The third item is c. Its FileOpenCallback takes no path, so the path travels in the
			// command parameter.
			menu[2].Command.Execute(menu[2].CommandParameter);
			this._openRecent.orfparams.FileOpenCallback();

			// menu was read before the open, so it keeps the old order; reading the property again
			// shows c moved to the top.
			Assert.Equal(new[] { "/decks/e.xml", "/decks/d.xml", "/decks/c.xml", "/decks/b.xml" }, menu.Select(m => m.Header));
			Assert.Equal(new[] { "open /decks/c.xml" }, this._calls);
			Assert.Equal("/decks/c.xml", commands.RecentFileMenuItemViewModels[0].Header);
			Assert.Contains("RecentFileMenuItemViewModels", changed);
			Assert.All(changed, name => Assert.Equal("RecentFileMenuItemViewModels", name));
		}
	}
}
