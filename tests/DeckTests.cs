/*
 * Checks the deck's core edits through their visible results: one component per template on new
 * cards, item indexes in add and remove events, unique template titles, announced template
 * changes, template removal from every card, and a dirty event raised once for each turn from
 * clean to dirty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalneRen.Cards;
using Xunit;

namespace Tests
{
	public class DeckTests
	{
		[Fact]
		public void NewCardHoldsAComponentPerTemplateWhoseValuesReadBackByTitle()
		{
			var deck = new Deck();
			var choice = new CTChoice("Gender");
			deck.AddComponentTemplate(new CTTextData("Word"), "Front");
			deck.AddComponentTemplate(new CTMultichoice("Tags"), "Back");
			deck.AddComponentTemplate(choice, "Back");
			deck.AddComponentTemplate(new CTCheck("Learned"), "Front");
			choice.AddChoice("der");
			choice.AddChoice("die");

			var card = deck.NewCard();
			((TextDataItem)card["Word"][0]).Text = "Hund";
			((MultichoiceItem)card["Tags"][0]).AddTag("noun");
			((MultichoiceItem)card["Tags"][0]).AddTag("animal");
			card["Gender"][0].ItemValue = "1";
			((CheckItem)card["Learned"][0]).Checked = true;

			// Learned is on Front again, but Sides lists each side once in order of first use, so
			// only Front then Back.
			Assert.Equal(new[] { "Front", "Back" }, deck.Sides);
			Assert.Equal(deck.Sides, card.Sides);
			Assert.Equal(new[] { "Word", "Tags", "Gender", "Learned" }, card.Components.Select(c => c.Title));
			Assert.Equal("Hund", card["Word"].DisplayValue);
			// The two tags are shown joined by a comma with no space.
			Assert.Equal("noun,animal", card["Tags"].DisplayValue);
			// The value 1 set above is a choice index, and the display shows the choice at that
			// index, the second choice die.
			Assert.Equal("die", card["Gender"].DisplayValue);
			Assert.Equal("True", card["Learned"].ToString());
			Assert.Same(card, Assert.Single(deck.Cards));
			Assert.Throws<ComponentNotFoundException>(() => card["Nothing"]);
		}

		[Fact]
		public void ItemsAddedAndRemovedReportTheirIndexes()
		{
			var deck = new Deck();
			deck.AddComponentTemplate(new CTTextData("Word"), "Front");
			var component = deck.NewCard()["Word"];
			var added = new List<int>();
			var removed = new List<int>();
			// Each handler records only the index from its event args, so the lists below hold
			// positions, not values.
			component.ItemAdded += (s, e) => added.Add(((Component.ItemAddedEventArgs)e).Index);
			component.ItemRemoved += (s, e) => removed.Add(((Component.ItemRemovedEventArgs)e).RemovedIndex);

			var first = (TextDataItem)component[0];
			first.Text = "a";
			((TextDataItem)component.AddItem()).Text = "c";
			((TextDataItem)component.AddItemAfter(first)).Text = "b";
			// The items are a, b, c here: AddItem put c at index 1, then AddItemAfter(first) put b
			// at index 1 and pushed c to 2. Removing index 0 drops a and leaves b, c; removing
			// component[1] then drops c.
			component.RemoveItem(0);
			component.RemoveItem(component[1]);

			Assert.Equal(new[] { 1, 1 }, added);
			Assert.Equal(new[] { 0, 1 }, removed);
			Assert.Equal("b", Assert.Single(component.Items).ItemValue);
		}

		[Fact]
		public void TemplateTitlesStayUniqueAndTemplateChangesAreAnnounced()
		{
			var deck = new Deck();
			var word = new CTTextData("Word");
			deck.AddComponentTemplate(word, "Front");
			deck.AddComponentTemplate(new CTDate("Added"), "Back");
			var card = deck.NewCard();

			// Renaming onto a title another template holds throws, just as adding a template with
			// that title does, and the failed add leaves the count at two.
			Assert.Throws<TemplateTitleInUseException>(() => word.Title = "Added");
			Assert.Throws<TemplateTitleInUseException>(() => deck.AddComponentTemplate(new CTToDo("Word"), "Back"));
			Assert.Equal(2, deck.AllComponentTemplates.Count);

			ComponentTemplate changed = null;
			deck.ComponentTemplateChanged += (s, e) => changed = ((Deck.ComponentTemplateChangedEventArgs)e).ComponentTemplate;
			object newValue = null;
			deck.ComponentTemplatePropertyChanged += (s, e) => newValue = ((Deck.ComponentTemplatePropertyChangedEventArgs)e).NewPropertyValue;
			word.Title = "Term";
			word.SetProperty<int>("Width", 3);
			Assert.Same(word, changed);
			Assert.Equal(3, newValue);
			// After the rename the card finds the same component by the new title.
			Assert.Same(card[word], card["Term"]);

			// Properties set before the template joins a deck are kept by AddComponentTemplate.
			var draft = new CTTextData("Draft");
			draft.SetProperty<int>("Width", 2);
			deck.AddComponentTemplate(draft, "Back");
			Assert.Equal(2, deck.FindComponentTemplate("Draft").GetProperty<int>("Width"));
		}

		[Fact]
		public void RemovingATemplateTakesItOffEveryCard()
		{
			var deck = new Deck();
			var word = new CTTextData("Word");
			deck.AddComponentTemplate(word, "Front");
			deck.AddComponentTemplate(new CTImage("Picture"), "Back");
			var card = deck.NewCard();

			deck.RemoveComponentTemplate(word);

			Assert.Equal(new[] { "Picture" }, card.Components.Select(c => c.Title));
			// Front is gone because Sides is computed from the remaining templates.
			Assert.Equal(new[] { "Back" }, deck.Sides);
			Assert.Throws<ComponentNotFoundException>(() => card[word]);
		}

		[Fact]
		public void DirtyEventFiresOnlyWhenACleanDeckTurnsDirty()
		{
			var deck = new Deck();
			int dirtied = 0;
			deck.DeckDirtied += (s, e) => dirtied++;
			Assert.False(deck.IsDirty);

			deck.AddComponentTemplate(new CTTextData("Word"), "Front");
			deck.NewCard();
			deck.AddCardFilter(new CardFilter());

			Assert.True(deck.IsDirty);
			// Three changes give one event: MarkDirty raises DeckDirtied only while the deck is
			// clean.
			Assert.Equal(1, dirtied);
		}
	}
}
