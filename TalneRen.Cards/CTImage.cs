/*
 * Describes image components: it writes its template as a Template XML element of type Image,
 * offers no filter operations, and can produce an unattached copy of itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;

namespace TalneRen.Cards
{
	public class CTImage : ComponentTemplate
	{
		public CTImage(string title)
			: base(title)
		{ }

		internal override XElement GetXML()
		{
			XElement xel = new XElement(
				"Template",
				new XAttribute("Title", this.Title),
				new XAttribute("Side", this.Side ?? ""),
				new XAttribute("Type", "Image")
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
				// Empty because ImageItem.PassesFilterTerm always returns false, so no filter
				// operation is offered for image components.
				return new List<FilterTerm.FilterOperation>().AsReadOnly();
			}
		}

		public override ComponentTemplate NewFromThis()
		{
			var newCTI = new CTImage(this.Title);
			newCTI._Properties = this.CloneProperties();
			newCTI.Side = Side;
			return newCTI;
		}
	}
}
