/*
 * Checks the helpers of TelveFen.General that need no setup: escaped splitting, tokenizing,
 * case-insensitive comparisons, list joining, day and month arithmetic, a Grid keyed by column and
 * row, bounded random values and assembly version formatting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveFen.General;
using Xunit;

namespace Tests
{
	public class GeneralTextAndValueTests
	{
		[Fact]
		public void SmartSplitHonoursEscapesAndEmptyFields()
		{
			// Traced: "\," becomes a literal comma, "\\" becomes one backslash, and ",," yields an
			// empty field.
			Assert.Equal(new[] { "a,b", "c\\d", "", "e" }, Strings.SmartSplit(@"a\,b,c\\d,,e", ',', '\\', false));
			// With true, empty fields at the start, middle and end are all removed.
			Assert.Equal(new[] { "a,b", "e" }, Strings.SmartSplit(@",a\,b,,e,", ',', '\\', true));
			Assert.Equal(new[] { "", "x", "" }, ",x,".JXSmartSplit(',', '\\', false));
			// A null input gives an empty result. A trailing escape, or an escape before a
			// character that is neither a separator nor an escape, throws.
			Assert.Empty(Strings.SmartSplit(null, ',', '\\', false));
			Assert.Throws<ArgumentException>(() => Strings.SmartSplit(@"a\", ',', '\\', false));
			Assert.Throws<ArgumentException>(() => Strings.SmartSplit(@"a\b", ',', '\\', false));
		}

		[Fact]
		public void TextHelpersTokenizeCompareAndJoin()
		{
			// Commas, semicolons, CR, LF, tabs and spaces all separate items, and empty entries
			// are dropped.
			Assert.Equal(new[] { "a", "b", "c", "d" }, SimpleTokenizer.ProcessStringListForgiving(" a, b;c\r\n\td,,"));
			Assert.True("Notecards".JXStartsWithIgnoreCase("NOTE"));
			Assert.False("Notecards".JXStartsWithIgnoreCase("cards"));
			Assert.True("Notecards".JXContainsIgnoreCase("CARD"));
			Assert.True("Hund".JXEqualsIgnoreCase("hUND"));
			// A null argument throws rather than returning false.
			Assert.Throws<ArgumentNullException>(() => "Notecards".JXStartsWithIgnoreCase(null));
			Assert.Throws<ArgumentNullException>(() => "Notecards".JXContainsIgnoreCase(null));
			Assert.Equal("1, 2, 3", Strings.GetCommaDelimitedStringFromList(new List<int> { 1, 2, 3 }));
			Assert.Equal("", Strings.GetCommaDelimitedStringFromList(new List<int>()));
		}

		[Fact]
		public void DatesRunOverWholeDaysAndMonths()
		{
			// Times are ignored: 23:00 on 28 Feb through 01:00 on 1 Mar gives midnight of three
			// dates, including the 2024 leap day. A start after the end gives nothing.
			Assert.Equal(new[] { new DateTime(2024, 2, 28), new DateTime(2024, 2, 29), new DateTime(2024, 3, 1) },
				Dates.EachDay(new DateTime(2024, 2, 28, 23, 0, 0), new DateTime(2024, 3, 1, 1, 0, 0)));
			Assert.Empty(Dates.EachDay(new DateTime(2024, 3, 2), new DateTime(2024, 3, 1)));
			// The result is at midnight; for 2023, a non-leap year, February ends on the 28th.
			Assert.Equal(new DateTime(2024, 2, 29), Dates.LastDayOfMonth(new DateTime(2024, 2, 10, 12, 0, 0)));
			Assert.Equal(new DateTime(2023, 2, 28), Dates.LastDayOfMonth(2023, 2));
		}

		[Fact]
		public void GridHoldsValuesByColumnAndRow()
		{
			var grid = new Grid<string, int, double>();
			grid.SetValue("a", 1, 1.5);
			grid.SetValue("b", 1, 2.5);
			grid.SetValue("a", 2, 3.5);
			// Setting the same cell again overwrites 1.5 with 4.5. The unset cell (b, 2) returns
			// the default 0.0. Rows and columns come back unordered, so they are sorted before
			// comparing.
			grid.SetValue("a", 1, 4.5);

			Assert.Equal(4.5, grid.GetValue("a", 1));
			Assert.Equal(0.0, grid.GetValue("b", 2));
			Assert.Equal(new[] { 1, 2 }, grid.GetRows().OrderBy(r => r));
			Assert.Equal(new[] { "a", "b" }, grid.GetColumns().OrderBy(c => c));
		}

		[Fact]
		public void RandomValuesStayInTheirBounds()
		{
			var seen = new HashSet<int>();
			for (int i = 0; i < 200; i++)
			{
				// Both bounds are inclusive; across 200 draws, all of 3, 4 and 5 are expected to
				// appear.
				seen.Add(TelveFen.General.Random.BetweenInclusive(3, 5));
			}

			Assert.Equal(new[] { 3, 4, 5 }, seen.OrderBy(n => n));
			Assert.Equal("x", TelveFen.General.Random.RandomFromCollection(new List<string> { "x" }));
			Assert.Throws<ArgumentException>(() => TelveFen.General.Random.RandomFromCollection(new List<string>()));
		}

		[Fact]
		public void VersionStringHasMajorMinorAndBuild()
		{
			// Only three parts are expected, taken from the test assembly's own version.
			Assert.Equal("1.2.3", Versions.GetVersionStringFromAssembly(typeof(GeneralTextAndValueTests).Assembly));
		}
	}
}
