/*
 * Describes one filter condition: a component template, an operation and a text key. An event is
 * raised whenever any of the three actually changes. The operation set is shared with the item
 * classes, whose PassesFilterTerm evaluates a term. The friendly-string helpers convert operations
 * to and from the names that GetXML writes.
 */
using System;
using System.Xml.Linq;

namespace TalneRen.Cards
{
    public class FilterTerm
    {
        /// <summary>
        /// Set once from Utils.NextUniqueID in the constructor; it is the only value Equals
        /// compares.
        /// </summary>
        private int ID;

        /// <summary>
        /// Each event fires only when its property's setter receives a different value, and always
        /// with EventArgs.Empty.
        /// </summary>
        public event EventHandler FilterOperationChanged, ComponentTemplateChanged, KeyChanged;

        public CardFilter CardFilter { get { return _CardFilter; } }
        /// <summary>
        /// Internal, so code in this assembly can attach the term to its CardFilter; the public
        /// property only reads it.
        /// </summary>
        internal CardFilter _CardFilter;

        private ComponentTemplate _ComponentTemplate;
        private FilterOperation _Operation;
        private string _Key;

        /// <summary>
        /// Templates offer a subset through AvailableOperations: CTCheck offers IsChecked and
        /// IsNotChecked, CTChoice offers Equals and NotEquals, and CTDate offers the six
        /// comparisons.
        /// </summary>
        public enum FilterOperation
        {
            Equals,
            NotEquals,
            GreaterThan,
            LessThan,
            GreaterThanOrEquals,
            LessThanOrEquals,
            Contains,
            NotContains,
            IsChecked,
            IsNotChecked
        }

        public FilterTerm()
        {
            ID = Utils.NextUniqueID();
            // Key starts as an empty string rather than null, so GetXML can write it before it is
            // ever set.
            _Key = string.Empty;
        }

        /// <summary>
        /// Two terms are equal only when they carry the same ID, whatever their template, operation
        /// or key.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as FilterTerm;
            return other != null && ID == other.ID;
        }

        /// <summary>
        /// Each returned name is the enum member's own name, so the output equals Enum.ToString and
        /// round-trips through FilterOperationFromFriendlyString.
        /// </summary>
        internal static string FilterOperationToFriendlyString(FilterOperation fo)
        {
            switch (fo)
            {
                case FilterOperation.Equals:
                    return "Equals";
                case FilterOperation.NotEquals:
                    return "NotEquals";
                case FilterOperation.GreaterThan:
                    return "GreaterThan";
                case FilterOperation.LessThan:
                    return "LessThan";
                case FilterOperation.GreaterThanOrEquals:
                    return "GreaterThanOrEquals";
                case FilterOperation.LessThanOrEquals:
                    return "LessThanOrEquals";
                case FilterOperation.Contains:
                    return "Contains";
                case FilterOperation.NotContains:
                    return "NotContains";
                case FilterOperation.IsChecked:
                    return "IsChecked";
                case FilterOperation.IsNotChecked:
                    return "IsNotChecked";
                default:
                    throw new Exception("Unexpected filter operation name.");
            }
        }

        /// <summary>
        /// Requires an exact, case-sensitive match, so "equals" or any unknown text throws.
        /// </summary>
        internal static FilterOperation FilterOperationFromFriendlyString(string str)
        {
            switch (str)
            {
                case "Equals":
                    return FilterOperation.Equals;
                case "NotEquals":
                    return FilterOperation.NotEquals;
                case "GreaterThan":
                    return FilterOperation.GreaterThan;
                case "LessThan":
                    return FilterOperation.LessThan;
                case "GreaterThanOrEquals":
                    return FilterOperation.GreaterThanOrEquals;
                case "LessThanOrEquals":
                    return FilterOperation.LessThanOrEquals;
                case "Contains":
                    return FilterOperation.Contains;
                case "NotContains":
                    return FilterOperation.NotContains;
                case "IsChecked":
                    return FilterOperation.IsChecked;
                case "IsNotChecked":
                    return FilterOperation.IsNotChecked;
                default:
                    throw new Exception("Unexpected filter operation value.");
            }
        }

        public ComponentTemplate ComponentTemplate
        {
            get
            {
                return _ComponentTemplate;
            }
            set
            {
                if (_ComponentTemplate != value)
                {
                    _ComponentTemplate = value;
                    if (ComponentTemplateChanged != null)
                    {
                        ComponentTemplateChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public FilterOperation Operation
        {
            get { return _Operation; }
            set
            {
                if (_Operation != value)
                {
                    _Operation = value;
                    if (FilterOperationChanged != null)
                    {
                        FilterOperationChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        public string Key
        {
            get { return _Key; }
            set
            {
                if (_Key != value)
                {
                    _Key = value;
                    if (KeyChanged != null)
                    {
                        KeyChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the template by its title and the operation through enum-to-string conversion,
        /// which yields the same names FilterOperationFromFriendlyString accepts. ComponentTemplate
        /// must be set before this is called.
        /// </summary>
        internal XElement GetXML()
        {
            XElement retXElement = new XElement("Term",
                new XAttribute("ComponentTemplate", ComponentTemplate.Title),
                new XAttribute("Operation", Operation),
                new XAttribute("Key", Key));

            return retXElement;
        }
    }
}
