/*
 * Defines the template for a tag-list component. It offers only Contains and NotContains
 * filtering, writes itself as a Template element of Type Tags, and copies itself through
 * NewFromThis. UniqueTagsInUse collects the distinct, sorted tags of the deck's items under this
 * template's Title.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using TelveFen.General;

namespace TalneRen.Cards
{
    public class CTMultichoice : ComponentTemplate
    {
        public CTMultichoice(string title)
            : base(title)
        {
        }

        public IEnumerable<string> UniqueTagsInUse
        {
            get
            {

                // Duplicates within an item or across items collapse here. For example, items
                // tagged {b,a} and {a,c} end up yielding a, b, c after the sort below.
                HashSet<string> uniqueItems = new HashSet<string>();

                foreach (MultichoiceItem item in Deck.AllItems(Title))
                {
                    foreach (string t in item.Tags)
                    {
                        if (!uniqueItems.Contains(t))
                        {
                            uniqueItems.Add(t);
                        }
                    }

                }

                // As an iterator, this runs only when enumerated, and it rescans the deck each
                // time. The sort is applied after every item has been read.
                foreach (string uniqueTag in uniqueItems.OrderBy(t => t))
                {
                    yield return uniqueTag;
                }

            }
        }

        public override System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation> AvailableOperations
        {
            get
            {
                return new System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation>(
                    new FilterTerm.FilterOperation[]{
                        FilterTerm.FilterOperation.Contains,
                        FilterTerm.FilterOperation.NotContains});
            }
        }

        internal override System.Xml.Linq.XElement GetXML()
        {
            XElement xTemplate =
            new XElement("Template"
                , new XAttribute("Title", Title)
                , new XAttribute("Side", Side ?? "")
                , new XAttribute("Type", "Tags"));

            var xProperties = GetPropertiesDictionaryXML();
            // The properties element is attached only when it has children, so a template without
            // properties is saved as the bare element.
            if (xProperties.HasElements) xTemplate.Add(xProperties);

            return xTemplate;
        }

        public override ComponentTemplate NewFromThis()
        {
            var newCT = new CTMultichoice(this.Title);
            newCT._Properties = this.CloneProperties();
            newCT.Side = this.Side;
            return newCT;
        }
    }
}
