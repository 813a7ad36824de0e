/*
 * Round-trips a deck holding every template type, awkward values, properties and a filter through
 * Save and Load, then compares the two decks. It also shows that a component naming an absent
 * template makes Load throw. Each test gets its own temporary file, which Dispose deletes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using TalneRen.Cards;
using Xunit;

namespace Tests
{
	public class DeckFileTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance for each test, so each test writes to its own temp file.
		/// </summary>
		private readonly string _path = Path.GetTempFileName();

		public void Dispose()
		{
			File.Delete(this._path);
		}

		/// <summary>
		/// Builds one Title=value|value string per component, so any change in a value or in item
		/// order makes the arrays differ.
		/// </summary>
		private static string[] Values(Card card)
		{
			return card.Components.Select(c => c.Title + "=" + string.Join("|", c.Items.Select(i => i.ItemValue))).ToArray();
		}

		[Fact]
		public void ASavedDeckLoadsBackEqualAndClean()
		{
			var deck = new Deck();
			var choice = new CTChoice("Gender");
			var text = new CTTextData("Word");
			deck.AddComponentTemplate(text, "Front");
			deck.AddComponentTemplate(new CTMultichoice("Tags"), "Back");
			deck.AddComponentTemplate(new CTCheck("Learned"), "Back");
			deck.AddComponentTemplate(choice, "Back");
			deck.AddComponentTemplate(new CTDate("Added"), "Back");
			deck.AddComponentTemplate(new CTToDo("Task"), "Back");
			deck.AddComponentTemplate(new CTImage("Picture"), "Front");
			deck.AddComponentTemplate(new CTAttachment("Sound"), "Back");
			choice.AddChoice("der");
			choice.AddChoice("die");
			text.SetProperty<int>("Width", 120);
			text.SetProperty<string>("Hint", "noun first");
			// Setting Hint back to null must leave it null in the loaded template, not the earlier
			// text.
			text.SetProperty<string>("Hint", null);

			// The values probe the encodings: a leading space and a line break, a tag holding a
			// comma, a semicolon in to-do text, and image bytes that include 0 and 255.
			var first = deck.NewCard();
			((TextDataItem)first["Word"][0]).Text = "Hund";
			((TextDataItem)first["Word"].AddItem()).Text = " dog\r\n";
			((MultichoiceItem)first["Tags"][0]).AddTag("noun, animal");
			((MultichoiceItem)first["Tags"][0]).AddTag("a1");
			((CheckItem)first["Learned"][0]).Checked = true;
			((ChoiceItem)first["Gender"][0]).ChoiceIndex = 1;
			((DateItem)first["Added"][0]).SelectedDate = new DateTime(2026, 12, 13, 8, 30, 0);
			((TodoItem)first["Task"][0]).Text = "feed; walk";
			((AttachmentItem)first["Sound"][0]).SetFileNameAndData("hund.ogg", Encoding.UTF8.GetBytes("woof/+="));
			((ImageItem)first["Picture"][0]).SetFileNameAndData("hund.png", new byte[] { 0, 255, 7 });
			first.SetProperty<bool>("Starred", true);
			var second = deck.NewCard();
			((TextDataItem)second["Word"][0]).Text = "Katze";
			second.SetProperty<string>("Note", "cat");
			second.SetProperty<string>("Note", null);

			var filter = new CardFilter();
			deck.AddCardFilter(filter);
			filter.Title = "Nouns";
			filter.AddFilterTerm(new FilterTerm() { ComponentTemplate = deck.FindComponentTemplate("Tags"), Operation = FilterTerm.FilterOperation.Contains, Key = "noun" });
			// IsActive is set after the term is added, and the loaded filter must still be
			// inactive.
			filter.IsActive = false;

			deck.Save(this._path);
			Assert.False(deck.IsDirty);
			// Load must not leave the new deck dirty, even though building it adds templates,
			// cards and filters.
			var loaded = Deck.Load(this._path);

			Assert.False(loaded.IsDirty);
			Assert.Equal(deck.AllComponentTemplates.Select(t => t.GetType().Name + " " + t.Title + " " + t.Side),
				loaded.AllComponentTemplates.Select(t => t.GetType().Name + " " + t.Title + " " + t.Side));
			Assert.Equal(new[] { "der", "die" }, ((CTChoice)loaded.FindComponentTemplate("Gender")).Choices);
			Assert.Equal(120, loaded.FindComponentTemplate("Word").GetProperty<int>("Width"));
			Assert.Equal(2, loaded.Cards.Count);
			Assert.Equal(Values(first), Values(loaded.Cards[0]));
			Assert.Equal(Values(second), Values(loaded.Cards[1]));
			Assert.Equal(new[] { "noun, animal", "a1" }, ((MultichoiceItem)loaded.Cards[0]["Tags"][0]).Tags);
			Assert.Equal("feed; walk", ((TodoItem)loaded.Cards[0]["Task"][0]).Text);
			Assert.True(loaded.Cards[0].GetProperty<bool>("Starred"));
			Assert.Null(loaded.Cards[1].GetProperty<string>("Note"));
			Assert.Null(loaded.FindComponentTemplate("Word").GetProperty<string>("Hint"));

			var loadedFilter = Assert.Single(loaded.AllCardFilters);
			var term = Assert.Single(loadedFilter.FilterTerms);
			Assert.Equal("Nouns", loadedFilter.Title);
			Assert.False(loadedFilter.IsActive);
			// The loaded term must point at the loaded deck's own template object, found by title,
			// not at a copy.
			Assert.Same(loaded.FindComponentTemplate("Tags"), term.ComponentTemplate);
			Assert.Equal(FilterTerm.FilterOperation.Contains, term.Operation);
			Assert.Equal("noun", term.Key);
		}

		[Fact]
		public void AComponentOfAnUnknownTemplateFailsTheLoad()
		{
			// The card's component names Meaning, a title no template has, so the card lookup
			// inside Load throws ComponentNotFoundException.
			File.WriteAllText(this._path,
				"<Deck><Template Title=\"Word\" Side=\"Front\" Type=\"TextData\" />" +
				"<Card><Component Template=\"Meaning\"><Item Value=\"x\" /></Component></Card></Deck>");

			Assert.Throws<ComponentNotFoundException>(() => Deck.Load(this._path));
		}
	}
}
