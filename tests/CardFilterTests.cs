/*
 * Checks how filter terms pick cards. A deck of five words is filtered by an active four-term
 * filter while an inactive filter is ignored, and single check, to-do and date items are tested
 * against the operations their templates offer. Date keys use the current culture's short date
 * format.
 */
using System;
using System.Linq;
using TalneRen.Cards;
using Xunit;
using Op = TalneRen.Cards.FilterTerm.FilterOperation;

namespace Tests
{
	public class CardFilterTests
	{
		/// <summary>
		/// Builds a term by template title, so a mistyped title throws ComponentNotFoundException
		/// before any filtering.
		/// </summary>
		private static FilterTerm Term(Deck deck, string title, Op operation, string key)
		{
			return new FilterTerm() { ComponentTemplate = deck.FindComponentTemplate(title), Operation = operation, Key = key };
		}

		[Fact]
		public void ActiveFiltersPickExactlyTheCardsPassingEveryTerm()
		{
			var deck = new Deck();
			var gender = new CTChoice("Gender");
			deck.AddComponentTemplate(new CTTextData("Word"), "Front");
			deck.AddComponentTemplate(new CTMultichoice("Tags"), "Back");
			deck.AddComponentTemplate(gender, "Back");
			deck.AddComponentTemplate(new CTCheck("Learned"), "Back");
			deck.AddComponentTemplate(new CTToDo("Task"), "Back");
			deck.AddComponentTemplate(new CTDate("Added"), "Back");
			gender.AddChoice("der");
			gender.AddChoice("die");
			// Gender holds a choice index, so 0 is der and 1 is die; the Task value's part before
			// the semicolon is its checked state.
			var rows = new[]
			{
				new { Word = "Hund", Tag = "noun", Gender = "0", Learned = "True", Task = "False;", Added = new DateTime(2026, 12, 5) },
				new { Word = "Katze", Tag = "Noun", Gender = "1", Learned = "False", Task = "False;", Added = new DateTime(2026, 12, 6) },
				new { Word = "laufen", Tag = "verb", Gender = "0", Learned = "False", Task = "False;", Added = new DateTime(2026, 12, 6) },
				new { Word = "Maus", Tag = "noun", Gender = "1", Learned = "False", Task = "True;", Added = new DateTime(2026, 12, 6) },
				new { Word = "Baum", Tag = "noun", Gender = "0", Learned = "False", Task = "False;", Added = new DateTime(2026, 12, 4) },
			};
			foreach (var row in rows)
			{
				var card = deck.NewCard();
				card["Word"][0].ItemValue = row.Word;
				card["Tags"][0].ItemValue = row.Tag;
				card["Gender"][0].ItemValue = row.Gender;
				card["Learned"][0].ItemValue = row.Learned;
				card["Task"][0].ItemValue = row.Task;
				((DateItem)card["Added"][0]).SelectedDate = row.Added;
			}

			var active = new CardFilter();
			deck.AddCardFilter(active);
			// Traced over the rows: Hund fails on Learned, laufen on its verb tag, Maus on its
			// checked task and Baum on a date before the fifth, so only Katze passes; its tag Noun
			// matches NOUN, so Contains ignores case here.
			active.AddFilterTerm(Term(deck, "Tags", Op.Contains, "NOUN"));
			active.AddFilterTerm(Term(deck, "Learned", Op.IsNotChecked, ""));
			active.AddFilterTerm(Term(deck, "Task", Op.IsNotChecked, ""));
			active.AddFilterTerm(Term(deck, "Added", Op.GreaterThanOrEquals, new DateTime(2026, 12, 5).ToString("d")));
			var inactive = new CardFilter();
			deck.AddCardFilter(inactive);
			inactive.AddFilterTerm(Term(deck, "Word", Op.Equals, "Hund"));
			// Were it active, this Word equals Hund term would exclude Katze, so the single result
			// also shows that inactive filters are skipped.
			inactive.IsActive = false;

			Assert.Equal(new[] { "Katze" }, deck.Cards.Where(c => c.PassesAllActiveFilters()).Select(c => c["Word"].DisplayValue));

			// Katze has choice 1, die, so NotEquals die fails it and no card is left.
			active.AddFilterTerm(Term(deck, "Gender", Op.NotEquals, "die"));
			Assert.DoesNotContain(deck.Cards, c => c.PassesAllActiveFilters());
		}

		[Fact]
		public void CheckToDoAndDateItemsAnswerTheOperationsTheirTemplatesOffer()
		{
			var deck = new Deck();
			deck.AddComponentTemplate(new CTCheck("Learned"), "Back");
			deck.AddComponentTemplate(new CTToDo("Task"), "Back");
			deck.AddComponentTemplate(new CTDate("Added"), "Back");
			var card = deck.NewCard();
			var check = (CheckItem)card["Learned"][0];
			var todo = (TodoItem)card["Task"][0];
			var date = (DateItem)card["Added"][0];
			var emptyDate = (DateItem)card["Added"].AddItem();
			check.Checked = true;
			todo.ItemValue = "True;Feed";
			// The time is 18:00, yet Equals matches the bare date and GreaterThan the same day
			// fails, so dates are compared by day.
			date.SelectedDate = new DateTime(2026, 12, 13, 18, 0, 0);
			string day = new DateTime(2026, 12, 13).ToString("d");
			string dayBefore = new DateTime(2026, 12, 12).ToString("d");
			string dayAfter = new DateTime(2026, 12, 14).ToString("d");

			Assert.True(check.PassesFilterTerm(Op.IsChecked, ""));
			Assert.False(check.PassesFilterTerm(Op.IsNotChecked, ""));
			Assert.Throws<UnsupportedFilterOperationException>(() => check.PassesFilterTerm(Op.Equals, "True"));
			Assert.True(todo.PassesFilterTerm(Op.IsChecked, ""));
			Assert.False(todo.PassesFilterTerm(Op.IsNotChecked, ""));
			// Contains fee matches the to-do text Feed, so this match ignores case too.
			Assert.True(todo.PassesFilterTerm(Op.Contains, "fee"));

			Assert.True(date.PassesFilterTerm(Op.Equals, day));
			Assert.False(date.PassesFilterTerm(Op.NotEquals, day));
			Assert.True(date.PassesFilterTerm(Op.NotEquals, dayAfter));
			Assert.True(date.PassesFilterTerm(Op.GreaterThan, dayBefore));
			Assert.False(date.PassesFilterTerm(Op.GreaterThan, day));
			Assert.True(date.PassesFilterTerm(Op.LessThan, dayAfter));
			Assert.False(date.PassesFilterTerm(Op.LessThan, day));
			Assert.True(date.PassesFilterTerm(Op.GreaterThanOrEquals, day));
			Assert.False(date.PassesFilterTerm(Op.GreaterThanOrEquals, dayAfter));
			Assert.True(date.PassesFilterTerm(Op.LessThanOrEquals, day));
			Assert.False(date.PassesFilterTerm(Op.LessThanOrEquals, dayBefore));
			// An added item left without a date, and a key that is not a date, both fail every
			// offered operation rather than throwing.
			foreach (var operation in deck.FindComponentTemplate("Added").AvailableOperations)
			{
				Assert.False(emptyDate.PassesFilterTerm(operation, day));
				Assert.False(date.PassesFilterTerm(operation, "not a date"));
			}
			// Operations outside a template's offer throw, as Equals did on the check item.
			Assert.Throws<UnsupportedFilterOperationException>(() => date.PassesFilterTerm(Op.Contains, day));
		}
	}
}
