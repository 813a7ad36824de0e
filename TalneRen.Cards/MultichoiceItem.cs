/*
 * Holds the ordered tag list of one item. Each change marks the deck dirty and then raises the
 * value-changed event. ItemValue turns the list into a single comma-joined string with escapes and
 * parses it back, and filtering tests the key against each tag in turn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelveFen.General;
using System.Collections.ObjectModel;

namespace TalneRen.Cards
{
    public class MultichoiceItem : Item
    {
        private List<string> _tags = new List<string>();

        public MultichoiceItem(Component component)
            : base(component)
        {
        }

        public ReadOnlyCollection<string> Tags
        {
            get
            {
                return _tags.AsReadOnly();
            }
        }

        /// <summary>
        /// The list accepts duplicates and empty strings without any check.
        /// </summary>
        public void AddTag(string tag)
        {
            _tags.Add(tag);
            MarkDeckDirty();
            FireItemValueChanged();
        }

        public void RemoveTag(string tag)
        {
            // List.Remove drops only the first matching tag. If the tag is absent the list is
            // unchanged, but the deck is still marked dirty and the event still fires.
            _tags.Remove(tag);
            MarkDeckDirty();
            FireItemValueChanged();
        }

        public override bool PassesFilterTerm(FilterTerm.FilterOperation operation, string key)
        {
            switch (operation)
            {
                case FilterTerm.FilterOperation.Contains:
                    foreach (string t in Tags)
                    {
                        // One matching tag is enough for Contains. With no tags, Contains returns
                        // false and NotContains returns true.
                        if (t.JXContainsIgnoreCase(key)) return true;
                    }

                    return false;
                case FilterTerm.FilterOperation.NotContains:
                    foreach (string t in Tags)
                    {
                        if (t.JXContainsIgnoreCase(key)) return false;
                    }

                    return true;

                default:
                    throw new UnsupportedFilterOperationException("Component does not support the given filter operation.");
            }
        }

        public override string ItemValue
        {
            get
            {
                // Backslashes are escaped before commas, so the escapes added for commas are not
                // doubled. For example, tags "a,b" and "c\d" give "a\,b,c\\d".
                return string.Join(",", Tags.Select(t => t.Replace("\\", @"\\").Replace(",", @"\,")));
            }
            set
            {
                // Setting the value replaces the whole list, and it marks the deck dirty even when
                // the parsed tags are the same as before.
                _tags.Clear();
                // Split on unescaped commas with backslash as escape, the inverse of the getter.
                string[] tags = Strings.SmartSplit(value, ',', '\\', true);
                _tags.AddRange(tags);
                MarkDeckDirty();
                FireItemValueChanged();
            }
        }


        public override string DisplayValue
        {
            get { return ItemValue; }
        }
    }
}
