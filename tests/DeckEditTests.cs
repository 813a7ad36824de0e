/*
 * Covers edits made outside the deck class: pasting a copied card over a new card and an existing
 * one, choice list edits and tag values that must turn a saved deck dirty, and the sorted set of
 * tags a multichoice template reports.
 */
using System;
using System.IO;
using System.Linq;
using TalneRen.Cards;
using Xunit;

namespace Tests
{
	public class DeckEditTests
	{
		[Fact]
		public void PastedCardsHoldTheValuesAndPropertiesAsCopied()
		{
			var deck = new Deck();
			deck.AddComponentTemplate(new CTTextData("Word"), "Front");
			deck.AddComponentTemplate(new CTMultichoice("Tags"), "Back");
			var source = deck.NewCard();
			var existing = deck.NewCard();
			source["Word"][0].ItemValue = "Hund";
			source["Word"].AddItem().ItemValue = "dog";
			source["Tags"][0].ItemValue = "noun,animal";
			source.SetProperty<int>("Score", 3);
			existing["Word"][0].ItemValue = "Katze";
			existing["Word"].AddItem().ItemValue = "cat";
			var clipboard = new Clipboard();
			int available = 0;
			// The event args carry the count of copied cards; after one copy it must be 1.
			clipboard.CardsToPasteAvailabilityChanged += (s, e) => available = ((Clipboard.CardsToPasteAvailabilityChangedEventArgs)e).CardsAvailableToPaste;

			clipboard.CopyToClipboard(source);
			// These edits come after the copy and must not reach the pasted cards, so the
			// clipboard keeps the values and properties as they were when copied.
			source["Word"][0].ItemValue = "Wolf";
			source["Tags"][0].ItemValue = "";
			source.SetProperty<int>("Score", 4);
			var pasted = deck.NewCard();
			clipboard.OverwriteCardFromClipboard(pasted, 0);
			// The existing card had Katze and cat; pasting replaces both items rather than merging
			// with them.
			clipboard.OverwriteCardFromClipboard(existing, 0);

			Assert.Equal(1, available);
			foreach (var card in new[] { pasted, existing })
			{
				Assert.Equal(new[] { "Hund", "dog" }, card["Word"].Items.Select(i => i.ItemValue));
				// The copied value noun,animal splits at the comma into two tags.
				Assert.Equal(new[] { "noun", "animal" }, ((MultichoiceItem)card["Tags"][0]).Tags);
				Assert.Equal(3, card.GetProperty<int>("Score"));
			}
			Assert.Equal(4, source.GetProperty<int>("Score"));
			// Only one card was copied, so index 1 and index -1 are both out of range.
			Assert.Throws<IndexOutOfRangeException>(() => clipboard.OverwriteCardFromClipboard(pasted, 1));
			Assert.Throws<IndexOutOfRangeException>(() => clipboard.OverwriteCardFromClipboard(pasted, -1));
		}

		[Fact]
		public void ChoiceEditsAndTagValuesTurnACleanDeckDirty()
		{
			var deck = new Deck();
			var gender = new CTChoice("Gender");
			deck.AddComponentTemplate(gender, "Back");
			deck.AddComponentTemplate(new CTMultichoice("Tags"), "Back");
			gender.AddChoice("der");
			gender.AddChoice("die");
			gender.AddChoice("das");
			var tags = (MultichoiceItem)deck.NewCard()["Tags"][0];
			int tagChanges = 0;
			tags.ItemValueChanged += (s, e) => tagChanges++;
			string path = Path.GetTempFileName();
			var edits = new Action[]
			{
				() => gender.MoveChoiceUp(1),
				() => gender.MoveChoiceDown(0),
				() => gender.RenameChoice(2, "dem"),
				() => gender.RemoveChoice(0),
				() => tags.ItemValue = "noun",
			};

			try
			{
				foreach (var edit in edits)
				{
					// Saving before each edit clears the dirty flag, so every edit must mark the
					// deck dirty itself.
					deck.Save(path);
					edit();
					Assert.True(deck.IsDirty);
				}
			}
			finally
			{
				File.Delete(path);
			}
			// Traced from der, die, das: up at 1 gives die, der, das; down at 0 gives der, die,
			// das; renaming 2 gives der, die, dem; removing 0 leaves die, dem.
			Assert.Equal(new[] { "die", "dem" }, gender.Choices);
			Assert.Equal(1, tagChanges);
		}

		[Fact]
		public void UniqueTagsInUseListsEachTagOnceSorted()
		{
			var deck = new Deck();
			var tags = new CTMultichoice("Tags");
			deck.AddComponentTemplate(tags, "Back");
			deck.NewCard()["Tags"][0].ItemValue = "verb,a1";
			var card = deck.NewCard();
			card["Tags"][0].ItemValue = "noun,a1";
			card["Tags"].AddItem().ItemValue = "verb";

			Assert.Equal(new[] { "a1", "noun", "verb" }, tags.UniqueTagsInUse);
		}
	}
}
