/*
 * Holds the open deck and reports each file event it performs to one WorkingFileState: new, open,
 * failed open, save, and a clean deck turning dirty. The Core methods do the deck work, and the
 * Get methods answer the dialogs with fixed text.
 */
using System;
using TalneRen.Cards;
using WorkingFileManager;
using WorkingFileManager.MVVM;
using FileEvents = WorkingFileManager.WorkingFileState.PerformedFileEvents;

namespace Example
{
	/// <summary>
	/// Owns the open deck and its working-file state; the File menu commands call back into it.
	/// </summary>
	public class DeckOwner : IWorkingFileOwner
	{
		private readonly WorkingFileState _state = new WorkingFileState();

		public Deck Deck { get; private set; }

		public DeckOwner()
		{
			this.CoreNewFile();
		}

		private void SetDeck(Deck deck)
		{
			this.Deck = deck;
			// DeckDirtied fires only when the deck turns from clean to dirty, so the state hears
			// Dirtied once per such turn, not on every edit.
			deck.DeckDirtied += (s, e) => this._state.ReportPerformedFileEvent(FileEvents.Dirtied, null);
		}

		public void CoreNewFile()
		{
			this.SetDeck(new Deck());
			this._state.ReportPerformedFileEvent(FileEvents.New, null);
			Console.WriteLine("New deck");
		}

		public void CoreOpenFile(string path)
		{
			Deck deck;
			try
			{
				deck = Deck.Load(path);
			}
			catch (Exception ex)
			{
				// A failed load keeps the current deck and only reports OpenFailed with the path.
				this._state.ReportPerformedFileEvent(FileEvents.OpenFailed, path);
				Console.WriteLine("Could not open " + path + ": " + ex.Message);
				return;
			}
			// SetDeck runs after Load returns, so the DeckDirtied raised while Load builds the
			// deck reaches no handler.
			this.SetDeck(deck);
			this._state.ReportPerformedFileEvent(FileEvents.Open, path);
			Console.WriteLine("Opened " + path + " (" + deck.Cards.Count + " cards)");
		}

		public void CoreSaveFile(string path)
		{
			this.Deck.Save(path);
			this._state.ReportPerformedFileEvent(FileEvents.Save, path);
			Console.WriteLine("Saved " + path);
		}

		public WorkingFileState GetWorkingFileState()
		{
			return this._state;
		}

		public string GetInitialDirectory(FileActionTypes fileActionType)
		{
			return Environment.CurrentDirectory;
		}

		public string GetFilter(FileActionTypes fileActionType)
		{
			return "Decks (*.xml)|*.xml";
		}

		public string GetWindowText(FileActionTypes fileActionType)
		{
			return "Save the changes to this deck?";
		}

		public string GetWindowTitle(FileActionTypes fileActionType)
		{
			return "Notecards";
		}
	}
}
