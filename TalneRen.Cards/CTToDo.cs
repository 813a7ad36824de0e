using System;
using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace TalneRen.Cards
{
	public class CTToDo : ComponentTemplate
	{
		public CTToDo(string title)
			: base(title)
		{ }

		internal override XElement GetXML()
		{
			XElement xel = new XElement(
				"Template",
				new XAttribute("Title", this.Title),
				new XAttribute("Side", this.Side ?? ""),
				new XAttribute("Type", "ToDo")
			);

			var propDict = this.GetPropertiesDictionaryXML();

			if (propDict.HasElements)
			{
				xel.Add(propDict);
			}

			return xel;
		}

		public override ReadOnlyCollection<FilterTerm.FilterOperation> AvailableOperations
		{
			get
			{
				var list = new FilterTerm.FilterOperation[6];
				list[0] = FilterTerm.FilterOperation.Contains;
				list[1] = FilterTerm.FilterOperation.NotContains;
				list[2] = FilterTerm.FilterOperation.Equals;
				list[3] = FilterTerm.FilterOperation.NotEquals;
				list[4] = FilterTerm.FilterOperation.IsChecked;
				list[5] = FilterTerm.FilterOperation.IsNotChecked;
				return new ReadOnlyCollection<FilterTerm.FilterOperation>(list);
			}
		}

		public override ComponentTemplate NewFromThis()
		{
			var newCTT = new CTToDo(this.Title);
			// The constructor gives the copy a fresh ID, so it never Equals this template;
			// properties are copied by reference and _deck stays unset.
			newCTT._Properties = this.CloneProperties();
			newCTT.Side = Side;
			return newCTT;
		}
	}
}
