/*
 * Holds one item's text. ItemValue and DisplayValue both expose the raw text, and writes go
 * through the Text setter, which marks the deck dirty and raises the change event only when the
 * value actually differs.
 */
using TelveFen.General;

namespace TalneRen.Cards
{
    public class TextDataItem : Item
    {
        private string _text = string.Empty;
        
        public TextDataItem(Component component)
            : base(component)
        {
        }

        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // String inequality compares values, so assigning identical text causes no dirty
                // mark and no event.
                if (_text != value)
                {
                    MarkDeckDirty();
                    this._text = value;
                    // The event fires after the assignment, so handlers read the new text.
                    FireItemValueChanged();
                }
            }
        }      

        public override string ItemValue
        {
            get
            {
                return Text;
            }
            set
            {
                // Routing through Text keeps the same change detection for writes made through
                // ItemValue.
                Text = value;
            }
        }

        public override string DisplayValue
        {
            get
            {
                return Text;
            }
        }

        public override bool PassesFilterTerm(FilterTerm.FilterOperation operation, string key)
        {
            // Equals tests the whole text, while Contains tests for the key anywhere in it. Each
            // negated case simply inverts its positive counterpart.
            switch (operation)
            {
                case FilterTerm.FilterOperation.Equals:
                    return this.Text.JXEqualsIgnoreCase(key);
                case FilterTerm.FilterOperation.NotEquals:
                    return !this.Text.JXEqualsIgnoreCase(key);
                case FilterTerm.FilterOperation.Contains:
                    return this.Text.JXContainsIgnoreCase(key);
                case FilterTerm.FilterOperation.NotContains:
                    return !this.Text.JXContainsIgnoreCase(key);
                    
               
                default:
                    throw new UnsupportedFilterOperationException("Component does not support the given filter operation.");
            }
        }
    }
}
