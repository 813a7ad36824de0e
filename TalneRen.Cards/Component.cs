/*
 * Models a card component as an ordered list of items, where the concrete item type is picked from
 * the runtime type of its ComponentTemplate. The file also defines the attachment, check, choice
 * and date templates and their matching item types. Templates describe a field (title, side,
 * properties, choices, allowed filter operations) and serialize themselves to a Template element.
 * Items hold one value each, round-trip it through the ItemValue string and test it against a
 * filter operation and key. Edits on either side mark the deck dirty and raise plain EventHandler
 * events, whose arguments handlers must cast to the nested EventArgs subtypes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Xml.XPath;
using TelveFen.General;

namespace TalneRen.Cards
{
    public class Component
    {
        /// <summary>
        /// Passed as the EventArgs of ItemAdded, so handlers must cast to reach it. Index starts at
        /// -1, but _InsertItem always fills it with the new item's position.
        /// </summary>
        public class ItemAddedEventArgs: EventArgs
        {
            public Item AddedItem;
            public int Index = -1;
        }

        /// <summary>
        /// Raised by _InsertItem after the item is already in _items and the deck is marked dirty,
        /// so handlers find the new item at Index.
        /// </summary>
        public event EventHandler ItemAdded;

        /// <summary>
        /// Passed to ItemRemoved. RemovedIndex is the position the item held before removal, or -1
        /// when RemoveItem(Item) gets an item that is not in the list.
        /// </summary>
        public class ItemRemovedEventArgs : EventArgs
        {
            public Item RemovedItem;
            public int RemovedIndex;
        }

        public event EventHandler ItemRemoved;

        /// <summary>
        /// AsReadOnly wraps _items without copying, so a returned collection shows later additions
        /// and removals.
        /// </summary>
        public System.Collections.ObjectModel.ReadOnlyCollection<Item> Items
        {
            get { return _items.AsReadOnly(); }
        }

        /// <summary>
        /// Read-only indexer. An index outside 0..Count-1 throws ArgumentOutOfRangeException from
        /// the underlying list.
        /// </summary>
        public Item this[int itemIndex]
        {
            get
            {
                return Items[itemIndex];
            }
        }

        /// <summary>
        /// Creates the item type that matches the template's runtime type, places it, marks the
        /// deck dirty and then raises ItemAdded. A null index appends; otherwise the item lands at
        /// that index, which must lie in 0..Count.
        /// </summary>
        Item _InsertItem(int? index)
        {
            Item retVal = null;

            // The type tests run in this order and the first match wins. A template of none of
            // these eight types throws before the list is touched.
            if (_template is CTAttachment)
            {
                retVal = new AttachmentItem(this);
            }
            else if (_template is CTCheck)
            {
                retVal = new CheckItem(this);
            }
            else if (_template is CTChoice)
            {
                retVal = new ChoiceItem(this);
            }
            else if (_template is CTDate)
            {
                retVal = new DateItem(this);
            }
            else if (_template is CTMultichoice)
            {
                retVal = new MultichoiceItem(this);
            }
            else if (_template is CTTextData)
            {
                retVal = new TextDataItem(this);
            }
            else if (_template is CTToDo)
            {
                retVal = new TodoItem(this);
            }
            else if (_template is CTImage)
            {
                retVal = new ImageItem(this);
            }
            else
            {
                throw new Exception("Cannot create item for unknown template type.");
            }

            // The index is null only in the append case, which then derives it from the new count:
            // appending to two items gives Index 2.
            if (index != null)
            {
                _items.Insert(index.Value, retVal);
            }
            else
            {
                _items.Add(retVal);
                index = Items.Count - 1;
            }

            // Marking dirty comes before the event, so handlers that inspect the deck already find
            // it changed.
            _template._deck.MarkDirty();

            if (ItemAdded != null)
            {
                ItemAdded(this, new ItemAddedEventArgs() { AddedItem = retVal, Index = index.Value });
            }

            return retVal;
        }

        public Item AddItem()
        {
            return _InsertItem(null);
        }

        /// <summary>
        /// Inserts directly after iAfter. If iAfter is not in the list, IndexOf gives -1 and the
        /// item goes to index 0, the front.
        /// </summary>
        public Item AddItemAfter(Item iAfter)
        {
            return _InsertItem(_items.IndexOf(iAfter) + 1);
        }

        /// <summary>
        /// ElementAt throws for an out-of-range index before anything is removed, so on that input
        /// the list, dirty flag and event stay untouched.
        /// </summary>
        public void RemoveItem(int index)
        {
            Item removingItem = _items.ElementAt(index);
            _items.RemoveAt(index);
            _template._deck.MarkDirty();

            if (ItemRemoved != null)
            {
                ItemRemoved(this, new ItemRemovedEventArgs() { RemovedItem = removingItem, RemovedIndex = index });
            }
        }

        /// <summary>
        /// Reads the position first, because it is lost once the item is removed. Here the event
        /// fires before the deck is marked dirty, the reverse of the index overload. It also fires
        /// when the item was absent, with RemovedIndex -1.
        /// </summary>
        public void RemoveItem(Item item)
        {
            int index = _items.IndexOf(item);

            _items.Remove(item);

            if (ItemRemoved != null)
            {
                ItemRemoved(this, new ItemRemovedEventArgs() { RemovedItem = item, RemovedIndex = index });
            }

            _template._deck.MarkDirty();
        }

        public ComponentTemplate Template { get { return _template; } }

        /// <summary>
        /// This member is public only so that it can be used by data bindings, but is not intended to be supported/accessed outside of the object.
        /// </summary>
        public readonly System.Collections.Generic.List<Item> _items = new List<Item>();
        /// <summary>
        /// Fixed by the constructor. It decides which item type _InsertItem creates, supplies
        /// Title, and owns the _deck that gets marked dirty.
        /// </summary>
        internal readonly ComponentTemplate _template;

        public Component(ComponentTemplate template)
        {
            _template = template;
        }

        /// <summary>
        /// Empties the list without marking the deck dirty and without raising ItemRemoved for the
        /// dropped items.
        /// </summary>
        internal void ClearItems()
        {
            _items.Clear();
        }

        /// <summary>
        /// The first item's DisplayValue stands for the whole component: items showing "A" and "B"
        /// display "A". An empty component shows an empty string.
        /// </summary>
        public string DisplayValue
        {
            get
            {
                if (Items.Count == 0)
                {
                    return string.Empty;
                }
                else
                {
                    return Items.First().DisplayValue;
                }
            }
        }

        public string Title
        {
            get
            {
                return _template.Title;
            }
        }

        /// <summary>
        /// The runtime type of the template, such as CTChoice, rather than the declared
        /// ComponentTemplate.
        /// </summary>
        public Type TemplateType
        {
            get
            {
                return _template.GetType();
            }
        }

        public override string ToString()
        {
            return DisplayValue;
        }

        /// <summary>
        /// Produces a Component element that names its template by title, with one child per item
        /// in list order, each built by that item's GetXML.
        /// </summary>
        internal XElement GetXML()
        {
            XElement componentElement = new XElement("Component", new XAttribute("Template", _template.Title));

            foreach (var currItem in Items)
            {
                componentElement.Add(currItem.GetXML());
            }

            return componentElement;
        }
    }

    /// <summary>
    /// Template for file attachments. It offers no filter operations, in line with AttachmentItem,
    /// which passes no term.
    /// </summary>
    public class CTAttachment : ComponentTemplate
    {
        public CTAttachment(string title)
            : base(title)
        {
        }

        internal override XElement GetXML()
        {
            XElement retElement = new XElement("Template", new XAttribute("Title", Title), new XAttribute("Side", Side), new XAttribute("Type", "Attachment"));

            // The properties element is added only when it has children, so a template without
            // properties serializes as a bare Template element.
            XElement propsElement = GetPropertiesDictionaryXML();

            if (propsElement.HasElements)
            {
                retElement.Add(propsElement);
            }

            return retElement;
        }

        public override System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation> AvailableOperations
        {
            // An empty array, so no filter operation can be picked for an attachment.
            get { return new System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation>(new FilterTerm.FilterOperation[0]); }
        }

        /// <summary>
        /// Copies the title, the side and the result of CloneProperties into a new template of the
        /// same type.
        /// </summary>
        public override ComponentTemplate NewFromThis()
        {
            return new CTAttachment(Title) { _Properties = CloneProperties(), Side = Side };
        }
    }

    /// <summary>
    /// Holds a file name and its bytes; both stay null until set.
    /// </summary>
    public class AttachmentItem : Item
    {
        string _fileName;
        byte[] _fileData;

        public AttachmentItem(Component component)
            : base(component)
        {
            _fileName = null;
        }

        /// <summary>
        /// The setter marks the deck dirty and raises the change only when the name actually
        /// differs.
        /// </summary>
        public string FileName
        {
            get { return _fileName; }
            set
            {
                if (_fileName != value)
                {
                    _fileName = value;
                    MarkDeckDirty();
                    FireItemValueChanged();
                }
            }
        }

        /// <summary>
        /// Sets both fields with one dirty mark and one change event, where setting FileName and
        /// FileData separately would raise two.
        /// </summary>
        public void SetFileNameAndData(string filename, byte[] data)
        {
            _fileName = filename;
            _fileData = data;
            MarkDeckDirty();
            FireItemValueChanged();
        }

        /// <summary>
        /// Unlike FileName, this setter marks dirty and fires even when the same array is assigned
        /// again.
        /// </summary>
        public byte[] FileData
        {
            get { return _fileData; }
            set
            {
                _fileData = value;
                MarkDeckDirty();
                FireItemValueChanged();
            }
        }

        // Encodes the filename and data as "filename/base64-encoded-data". Does not work if the filename contains a '/'.
        public override string ItemValue
        {
            get
            {
                // If either part is missing the result is an empty string, which the setter reads
                // back as no attachment because it contains no '/'.
                if (string.IsNullOrEmpty(FileName) || FileData == null)
                {
                    return string.Empty;
                }

                return FileName + "/" + Convert.ToBase64String(FileData);
            }
            set
            {
                // Splits into at most two parts, so everything after the first '/' stays in the
                // data part; this matters because the Base64 alphabet itself contains '/'.
                // "a.txt/ab/c" gives the name "a.txt" and the data text "ab/c".
                string[] parts = value.Split(new char[] { '/' }, 2);
                if (parts.Count() < 2)
                {
                    FileName = null;
                    FileData = null;
                    return;
                }

                // Assigned through the properties, so a full set marks dirty and raises the change
                // twice. Convert.FromBase64String throws FormatException on malformed data.
                FileName = parts[0];
                FileData = Convert.FromBase64String(parts[1]);
            }
        }

        /// <summary>
        /// Attachments show no text, so a component whose first item is an attachment displays an
        /// empty string.
        /// </summary>
        public override string DisplayValue
        {
            get { return ""; }
        }

        public override bool PassesFilterTerm(FilterTerm.FilterOperation operation, string key)
        {
            return false;
        }
    }

    public class CTCheck : ComponentTemplate
    {
        public CTCheck(string title)
            : base(title)
        {
        }

        internal override XElement GetXML()
        {
            // A null Side is written as an empty attribute, because XAttribute does not accept a
            // null value.
            XElement retElement = new XElement("Template",
                new XAttribute("Title", Title),
                new XAttribute("Side", Side ?? ""),
                new XAttribute("Type", "Check"));

            XElement propsElement = GetPropertiesDictionaryXML();

            if (propsElement.HasElements)
            {
                retElement.Add(propsElement);
            }

            return retElement;
        }

        public override System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation> AvailableOperations
        {
            get
            {
                return new System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation>(new FilterTerm.FilterOperation[]{
                        FilterTerm.FilterOperation.IsChecked,
                        FilterTerm.FilterOperation.IsNotChecked
                    });
            }
        }

        public override ComponentTemplate NewFromThis()
        {
            return new CTCheck(Title) { _Properties = CloneProperties(), Side = Side };
        }
    }

    /// <summary>
    /// A single boolean value, false until set.
    /// </summary>
    public class CheckItem : Item
    {
        bool _checked;

        public CheckItem(Component component)
            : base(component)
        {
        }

        public bool Checked
        {
            get { return _checked; }
            set
            {
                // Only a real change marks the deck dirty and fires the event; the dirty mark
                // comes before the assignment.
                if (_checked != value)
                {
                    MarkDeckDirty();
                    _checked = value;
                    FireItemValueChanged();
                }
            }
        }

        /// <summary>
        /// The key is ignored. Only the two check operations are accepted; any other operation
        /// throws.
        /// </summary>
        public override bool PassesFilterTerm(FilterTerm.FilterOperation operation, string key)
        {
            switch (operation)
            {
                case FilterTerm.FilterOperation.IsChecked:
                    return Checked;
                case FilterTerm.FilterOperation.IsNotChecked:
                    return !Checked;
                default:
                    throw new UnsupportedFilterOperationException("Component does not support the given filter operation.");
            }
        }

        public override string ItemValue
        {
            // Serialized with bool.ToString, that is "True" or "False".
            get { return Checked.ToString(); }
            set
            {
                bool checkedVal;
                // bool.TryParse ignores case and surrounding whitespace, so "true" and " False "
                // both parse. Anything else, including an empty string, throws.
                if (bool.TryParse(value, out checkedVal))
                {
                    Checked = checkedVal;
                    return;
                }

                throw new Exception("Could not parse value of Check component.");
            }
        }

        public override string DisplayValue
        {
            get { return Checked.ToString(); }
        }
    }

    /// <summary>
    /// Template for a single-choice field that owns the ordered list of choice names. Each edit to
    /// the list raises its own event with the affected positions and then marks the deck dirty.
    /// </summary>
    public class CTChoice : ComponentTemplate
    {
        /// <summary>
        /// Carried by ChoiceAdded for both AddChoice and InsertChoice; Position is where the choice
        /// now sits.
        /// </summary>
        public class ChoiceAddedEventArgs : EventArgs
        {
            public string AddedChoice;
            public int Position;
        }

        public class ChoiceRenamedEventArgs : EventArgs
        {
            public string OldName;
            public string NewName;
            public int Position;
        }

        /// <summary>
        /// IndexA is the index passed to the move method, and IndexB is the neighbour it was
        /// swapped with.
        /// </summary>
        public class ChoicesSwappedEventArgs : EventArgs
        {
            public int IndexA;
            public int IndexB;
        }

        public class ChoiceRemovedEventArgs : EventArgs
        {
            public int Index;
        }

        /// <summary>
        /// All four are plain EventHandler events, so handlers must cast the EventArgs to the
        /// matching nested class.
        /// </summary>
        public event EventHandler ChoiceAdded;
        public event EventHandler ChoiceRenamed;
        public event EventHandler ChoicesSwapped;
        public event EventHandler ChoiceRemoved;

        public System.Collections.ObjectModel.ReadOnlyCollection<string> Choices
        {
            get { return _Choices.AsReadOnly(); }
        }

        /// <summary>
        /// Backing list. Outside code reads it only through Choices and changes it only through the
        /// methods below.
        /// </summary>
        private readonly List<string> _Choices = new List<string>();

        public CTChoice(string title)
            : base(title)
        {
        }

        /// <summary>
        /// Position is computed after the add, so the first choice added to an empty list reports
        /// Position 0.
        /// </summary>
        public void AddChoice(string choice)
        {
            _Choices.Add(choice);

            if (ChoiceAdded != null)
            {
                ChoiceAdded(this, new ChoiceAddedEventArgs() { AddedChoice = choice, Position = Choices.Count - 1 });
            }

            MarkDeckDirty();
        }

        /// <summary>
        /// The index may range from 0 to Count, where Count appends. Any other value throws from
        /// List.Insert before any event fires.
        /// </summary>
        public void InsertChoice(int index, string choice)
        {
            _Choices.Insert(index, choice);

            if (ChoiceAdded != null)
            {
                ChoiceAdded(this, new ChoiceAddedEventArgs() { AddedChoice = choice, Position = index });
            }

            MarkDeckDirty();
        }

        /// <summary>
        /// Index 0 does nothing.
        /// </summary>
        public void MoveChoiceUp(int index)
        {
            // Index 0 has no earlier neighbour, so nothing changes, no event fires and the deck is
            // not marked dirty.
            if (index == 0)
            {
                return;
            }

            // Swaps with the previous entry: for choices A, B, C and index 2 the list becomes A,
            // C, B, and the event carries IndexA 2 and IndexB 1.
            string backup = Choices[index];

            _Choices[index] = _Choices[index - 1];
            _Choices[index - 1] = backup;

            if (ChoicesSwapped != null)
            {
                ChoicesSwapped(this, new ChoicesSwappedEventArgs() { IndexA = index, IndexB = index - 1 });
            }

            MarkDeckDirty();
        }

        public void MoveChoiceDown(int index)
        {
            // The last index has no later neighbour, so it returns unchanged. On an empty list
            // Count - 1 is -1, so index 0 does not return here and the indexer throws.
            if (index == Choices.Count - 1)
            {
                return;
            }

            string backup = Choices[index];

            _Choices[index] = _Choices[index + 1];
            _Choices[index + 1] = backup;

            if (ChoicesSwapped != null)
            {
                ChoicesSwapped(this, new ChoicesSwappedEventArgs() { IndexA = index, IndexB = index + 1 });
            }

            MarkDeckDirty();
        }

        /// <summary>
        /// Replaces the text in place, so the position stays the same and a ChoiceItem holding that
        /// index keeps pointing at the same slot.
        /// </summary>
        public void RenameChoice(int index, string newName)
        {
            string oldName = _Choices[index];
            _Choices[index] = newName;

            if (ChoiceRenamed != null)
            {
                ChoiceRenamed(this, new ChoiceRenamedEventArgs() { OldName = oldName, NewName = newName, Position = index });
            }

            MarkDeckDirty();
        }

        /// <summary>
        /// Removal shifts every later choice down by one, and the event reports only the removed
        /// index.
        /// </summary>
        public void RemoveChoice(int index)
        {
            _Choices.RemoveAt(index);

            if (ChoiceRemoved != null)
            {
                ChoiceRemoved(this, new ChoiceRemovedEventArgs() { Index = index });
            }

            MarkDeckDirty();
        }

        public override System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation> AvailableOperations
        {
            get
            {
                // ChoiceItem.PassesFilterTerm handles exactly these two operations.
                return new System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation>(new FilterTerm.FilterOperation[] { FilterTerm.FilterOperation.Equals, FilterTerm.FilterOperation.NotEquals });
            }
        }

        /// <summary>
        /// After the optional properties element, one Choice element per entry is appended in list
        /// order. The document order therefore keeps the positions that ChoiceItem values depend
        /// on.
        /// </summary>
        internal override XElement GetXML()
        {
            XElement retElement = new XElement("Template",
                new XAttribute("Title", Title),
                new XAttribute("Side", Side),
                new XAttribute("Type", "Choice"));

            XElement propsElement = GetPropertiesDictionaryXML();

            if (propsElement.HasElements)
            {
                retElement.Add(propsElement);
            }

            foreach (var currChoice in _Choices)
            {
                XElement currChoiceElt = new XElement("Choice", new XAttribute("Text", currChoice));
                retElement.Add(currChoiceElt);
            }

            return retElement;
        }

        /// <summary>
        /// Goes through AddChoice for each entry, so every copied choice raises ChoiceAdded on the
        /// new template and calls MarkDeckDirty.
        /// </summary>
        public override ComponentTemplate NewFromThis()
        {
            CTChoice retVal = new CTChoice(Title);
            retVal.Side = Side;
            retVal._Properties = CloneProperties();

            foreach (string c in Choices)
            {
                retVal.AddChoice(c);
            }

            return retVal;
        }
    }

    /// <summary>
    /// Stores the selected choice as a position in the template's Choices; a new item starts at 0.
    /// </summary>
    public class ChoiceItem : Item
    {
        int _choiceIndex;

        public ChoiceItem(Component component)
            : base(component)
        {
        }

        public int ChoiceIndex
        {
            get { return _choiceIndex; }
            set
            {
                if (_choiceIndex != value)
                {
                    MarkDeckDirty();
                    _choiceIndex = value;
                    FireItemValueChanged();
                }
            }
        }

        /// <summary>
        /// Compares the selected choice's text, not its index, against the key using
        /// JXEqualsIgnoreCase. Other operations throw.
        /// </summary>
        public override bool PassesFilterTerm(FilterTerm.FilterOperation operation, string key)
        {
            switch (operation)
            {
                case FilterTerm.FilterOperation.Equals:
                    return DisplayValue.JXEqualsIgnoreCase(key);
                case FilterTerm.FilterOperation.NotEquals:
                    return !DisplayValue.JXEqualsIgnoreCase(key);
                default:
                    throw new UnsupportedFilterOperationException("Component does not support the given filter operation.");
            }
        }

        public override string ItemValue
        {
            // Serialized as the decimal index, so ChoiceIndex 2 gives "2". The setter accepts any
            // integer that int.TryParse reads and throws otherwise.
            get { return ChoiceIndex.ToString(); }
            set
            {
                int choiceIndexVal;
                if (int.TryParse(value, out choiceIndexVal))
                {
                    ChoiceIndex = choiceIndexVal;
                    return;
                }

                throw new Exception("Could not parse Choice value.");
            }
        }

        public override string DisplayValue
        {
            get
            {

                // An index of -1, or a template with no choices, yields an empty string before any
                // lookup.
                if (ChoiceIndex == -1 || (Template as CTChoice).Choices.Count == 0)
                {
                    return string.Empty;
                }

                return (Template as CTChoice).Choices.ElementAt(_choiceIndex);
            }
        }
    }

    /// <summary>
    /// Template for a date field that offers the six ordering and equality comparisons.
    /// </summary>
    public class CTDate : ComponentTemplate
    {
        public CTDate(string title)
            : base(title)
        {
        }

        internal override XElement GetXML()
        {
            XElement retElement = new XElement("Template",
                new XAttribute("Title", Title),
                new XAttribute("Side", Side),
                new XAttribute("Type", "Date"));

            XElement propsElement = GetPropertiesDictionaryXML();

            if (propsElement.HasElements)
            {
                retElement.Add(propsElement);
            }

            return retElement;
        }

        public override System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation> AvailableOperations
        {
            get
            {
                // DateItem.PassesFilterTerm compares by day for these six operations.
                return new System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation>(new FilterTerm.FilterOperation[] { FilterTerm.FilterOperation.Equals,
                    FilterTerm.FilterOperation.NotEquals,
                    FilterTerm.FilterOperation.GreaterThan,
                    FilterTerm.FilterOperation.LessThan,
                    FilterTerm.FilterOperation.GreaterThanOrEquals,
                    FilterTerm.FilterOperation.LessThanOrEquals});
            }
        }

        public override ComponentTemplate NewFromThis()
        {
            return new CTDate(Title) { _Properties = CloneProperties(), Side = Side };
        }
    }

    /// <summary>
    /// Holds an optional date; null means no date is set.
    /// </summary>
    public class DateItem : Item
    {
        DateTime? _DateTime;

        public DateItem(Component component)
            : base(component)
        {
        }

        public DateTime? SelectedDate
        {
            get { return _DateTime; }
            set
            {
                // Nullable comparison: null to null counts as no change, null to a date counts as
                // a change.
                if (_DateTime != value)
                {
                    MarkDeckDirty();
                    _DateTime = value;

                    FireItemValueChanged();
                }
            }
        }

        /// <summary>
        /// Compares by day, with the key read as a date of the current culture, as DisplayValue
        /// shows it. An item with no date, or a key that is not a date, passes none of the six.
        /// </summary>
        public override bool PassesFilterTerm(FilterTerm.FilterOperation operation, string key)
        {
            DateTime keyDate;
            bool comparable = DateTime.TryParse(key, out keyDate) && SelectedDate != null;
            // Time of day is dropped on both sides, so an item set to the afternoon of the key's
            // day compares equal (0). When the values are not comparable the 0 is never used,
            // because every case also requires comparable.
            int comparison = comparable ? SelectedDate.Value.Date.CompareTo(keyDate.Date) : 0;

            switch (operation)
            {
                case FilterTerm.FilterOperation.Equals:
                    return comparable && comparison == 0;
                case FilterTerm.FilterOperation.NotEquals:
                    return comparable && comparison != 0;
                case FilterTerm.FilterOperation.GreaterThan:
                    return comparable && comparison > 0;
                case FilterTerm.FilterOperation.LessThan:
                    return comparable && comparison < 0;
                case FilterTerm.FilterOperation.GreaterThanOrEquals:
                    return comparable && comparison >= 0;
                case FilterTerm.FilterOperation.LessThanOrEquals:
                    return comparable && comparison <= 0;
                default:
                    throw new UnsupportedFilterOperationException("Component does not support the given filter operation.");
            }
        }

        // Encodes the DateTime as a string of an integer.
        public override string ItemValue
        {
            get
            {
                if (SelectedDate != null)
                {
                    // Ticks count 100-nanosecond units since the start of year 1. new
                    // DateTime(ticks) in the setter restores the same value with
                    // DateTimeKind.Unspecified.
                    return SelectedDate.Value.Ticks.ToString();
                }

                return string.Empty;
            }
            set
            {
                // An empty string clears the date. Any other text must be a whole number of ticks,
                // or the setter throws.
                if (value != string.Empty)
                {
                    long dateVal;
                    if (long.TryParse(value, out dateVal))
                    {
                        SelectedDate = new DateTime(dateVal);
                        return;
                    }

                    throw new Exception("Could not parse value of Date component.");
                }
                else
                {
                    SelectedDate = null;
                }
            }
        }

        public override string DisplayValue
        {
            get
            {
                if (SelectedDate != null)
                {
                    // "d" is the short date pattern of the current culture, so the shown text
                    // differs between cultures while ItemValue does not.
                    return SelectedDate.Value.ToString("d");
                }

                return string.Empty;
            }
        }
    }
}
