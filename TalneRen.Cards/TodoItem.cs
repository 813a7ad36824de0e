/*
 * Stores a to-do entry, a check state and text, on a component, marking the deck dirty and raising
 * the item-changed event only on real changes. ItemValue packs both into one string for storage,
 * and PassesFilterTerm answers the six filter operations that CTToDo lists.
 */
using TelveFen.General;

namespace TalneRen.Cards
{
	public class TodoItem : Item
	{
		public TodoItem(Component component)
			: base(component)
		{ }

		private bool _checked;
		public bool Checked
		{
			get
			{
				return this._checked;
			}
			set
			{
				if (this._checked != value)
				{
					this.MarkDeckDirty();
					this._checked = value;
					this.FireItemValueChanged();
				}
			}
		}

		private string _text = string.Empty;
		public string Text
		{
			get
			{
				return this._text;
			}
			set
			{
				if (this._text != value)
				{
					this.MarkDeckDirty();
					this._text = value;
					this.FireItemValueChanged();
				}
			}
		}

		public override string ItemValue
		{
			get
			{
				// Backslashes are doubled before semicolons are escaped, so the added escapes are
				// not doubled again; Checked false with text a;b gives False;a\;b.
				return this.Checked.ToString() + ";" + this.Text.Replace("\\", "\\\\").Replace(";", "\\;");
			}
			set
			{
				var splitted = Strings.SmartSplit(value, ';', '\\', false);
				// bool.Parse throws on anything but True or False, in any letter case.
				this.Checked = bool.Parse(splitted[0]);
				this.Text = splitted[1];
			}
		}

		public override string DisplayValue
		{
			get
			{
				return this.Text;
			}
		}
		public override bool PassesFilterTerm(FilterTerm.FilterOperation operation, string key)
		{
			switch (operation)
			{
				// Comparison ignores case. Any operation not listed reaches the default case and
				// throws.
				case FilterTerm.FilterOperation.Equals:
					return Text.JXEqualsIgnoreCase(key);
				case FilterTerm.FilterOperation.NotEquals:
					return !Text.JXEqualsIgnoreCase(key);
				case FilterTerm.FilterOperation.Contains:
					return Text.JXContainsIgnoreCase(key);
				case FilterTerm.FilterOperation.NotContains:
					return !Text.JXContainsIgnoreCase(key);
				case FilterTerm.FilterOperation.IsChecked:
					// The key is not used for the check-state operations.
					return Checked;
				case FilterTerm.FilterOperation.IsNotChecked:
					return !Checked;
				default:
					throw new UnsupportedFilterOperationException("Component does not support the given filter operation.");
			}
		}
	}
}
