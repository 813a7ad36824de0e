/*
 * Defines the template for a free-text component. It allows Contains, NotContains, Equals and
 * NotEquals filtering, writes itself as a Template element of Type TextData, and copies itself
 * through NewFromThis.
 */
using System.Collections.ObjectModel;
using TelveFen.General;
using System;
using System.Linq;
using System.Xml.Linq;

namespace TalneRen.Cards
{
    public class CTTextData : ComponentTemplate
    {
        public CTTextData(string title)
            : base(title)
        {
        }

        internal override System.Xml.Linq.XElement GetXML()
        {

            XElement xTemplate =
                new XElement("Template"
                    , new XAttribute("Title", Title)
                    , new XAttribute("Side", Side ?? "")
                    , new XAttribute("Type", "TextData"));

            var xProperties = GetPropertiesDictionaryXML();
            if (xProperties.HasElements) xTemplate.Add(xProperties);

            return xTemplate;
        }

        public override ReadOnlyCollection<FilterTerm.FilterOperation> AvailableOperations
        {
            get
            {
                // These four operations match the cases that TextDataItem.PassesFilterTerm
                // handles. Any other operation reaching it throws.
                return new ReadOnlyCollection<FilterTerm.FilterOperation>(
                        new FilterTerm.FilterOperation[] { 
                            FilterTerm.FilterOperation.Contains,
                            FilterTerm.FilterOperation.NotContains,
                            FilterTerm.FilterOperation.Equals,
                            FilterTerm.FilterOperation.NotEquals
                        }
                    );
            }
        }


        /// <summary>
        /// The copy keeps Title and Side and takes its properties from CloneProperties.
        /// </summary>
        public override ComponentTemplate NewFromThis()
        {
            var newCT = new CTTextData(this.Title);
            newCT._Properties = this.CloneProperties();
            newCT.Side = this.Side;
            return newCT;
        }
    }
}
