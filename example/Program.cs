using System;
using System.IO;
using System.Linq;
using GalaSoft.MvvmLight.Messaging;
using TalneRen.Cards;
using WorkingFileManager;
using WorkingFileManager.MVVM;

namespace Example
{
	/// <summary>
	/// Builds a deck of words and tags, saves it, starts a new one and opens the saved one again
	/// through the File menu commands, then filters its cards by the first card's tag.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length == 0)
			{
				Console.WriteLine("usage: Example.exe deck.xml word=tag ...");
				return 1;
			}
			string deckPath = Path.GetFullPath(args[0]);
			var owner = new DeckOwner();
			var commands = new DefaultFileCommandImplementations(owner);
			var view = new ConsoleView(deckPath);

			owner.Deck.AddComponentTemplate(new CTTextData("Word"), "Front");
			owner.Deck.AddComponentTemplate(new CTMultichoice("Tags"), "Back");
			foreach (string pair in args.Skip(1))
			{
				string[] parts = pair.Split('=');
				var card = owner.Deck.NewCard();
				((TextDataItem)card["Word"][0]).Text = parts[0];
				((MultichoiceItem)card["Tags"][0]).AddTag(parts[1]);
			}

			// There is no working file yet, so Save goes through Save As, which the view answers.
			commands.CmdSave.Execute(null);
			commands.CmdNew.Execute(null);
			commands.CmdOpen.Execute(null);

			string tag = ((MultichoiceItem)owner.Deck.Cards[0]["Tags"][0]).Tags[0];
			var filter = new CardFilter();
			owner.Deck.AddCardFilter(filter);
			filter.AddFilterTerm(new FilterTerm()
			{
				ComponentTemplate = owner.Deck.FindComponentTemplate("Tags"),
				Operation = FilterTerm.FilterOperation.Contains,
				Key = tag,
			});
			Console.WriteLine("Tagged " + tag + ": " + string.Join(", ", owner.Deck.Cards.Where(c => c.PassesAllActiveFilters()).Select(c => c["Word"].DisplayValue)));
			foreach (var menuItem in commands.RecentFileMenuItemViewModels)
			{
				Console.WriteLine("Recent file: " + menuItem.Header);
			}

			GC.KeepAlive(view);
			return 0;
		}
	}

	/// <summary>
	/// Plays the view. A WPF window registers for the same five messages and hands each one to
	/// ViewMethods (HandleNewFileMessage(m.nfmparams, this) and so on), which shows the prompts and
	/// the file dialogs. WPF does not run here, so these handlers print what the prompt would ask,
	/// answer it No, and answer the file dialogs with the deck path.
	/// </summary>
	public class ConsoleView
	{
		private readonly string _deckPath;

		public ConsoleView(string deckPath)
		{
			this._deckPath = deckPath;
			Messenger.Default.Register<NewFileMessage>(this, m => { Ask(m.nfmparams.saveFileInfo); m.nfmparams.FileNewCallback(); });
			Messenger.Default.Register<OpenFileMessage>(this, m => { Ask(m.ofdparams.saveFileInfo); m.ofdparams.FileOpenCallback(this._deckPath); });
			Messenger.Default.Register<OpenRecentFileMessage>(this, m => { Ask(m.orfparams.saveFileInfo); m.orfparams.FileOpenCallback(); });
			Messenger.Default.Register<SaveAsFileMessage>(this, m => m.sfdParams.FileSaveCallBack(this._deckPath));
			Messenger.Default.Register<ExitMessage>(this, m => Ask(m.exitParams.saveFileInfo));
		}

		private static void Ask(SaveFileInfo saveFileInfo)
		{
			if (saveFileInfo.promptSaveChanges)
				Console.WriteLine(saveFileInfo.saveChangesPopupTitle + ": " + saveFileInfo.saveChangesPopupText + " No");
		}
	}
}
