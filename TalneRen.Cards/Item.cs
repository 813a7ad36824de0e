using System;
using System.Xml.Linq;

namespace TalneRen.Cards
{
	/// <summary>
	/// One value of a component; the component's template decides which Item type it is.
	/// </summary>
	public abstract class Item
	{
		public event EventHandler ItemValueChanged;

		private readonly Component _component;

		public Item(Component component)
		{
			this._component = component;
		}

		public ComponentTemplate Template
		{
			get
			{
				return this._component.Template;
			}
		}

		public void MarkDeckDirty()
		{
			this.Template.MarkDeckDirty();
		}

		public void FireItemValueChanged()
		{
			if (this.ItemValueChanged != null)
				this.ItemValueChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// The whole value as one string, as it is saved and pasted.
		/// </summary>
		public abstract string ItemValue { get; set; }

		public abstract string DisplayValue { get; }

		public abstract bool PassesFilterTerm(FilterTerm.FilterOperation operation, string key);

		internal XElement GetXML()
		{
			// An attribute keeps the value exactly, white space and line breaks included.
			return new XElement("Item", new XAttribute("Value", this.ItemValue));
		}
	}
}
