using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace TalneRen.Cards
{
	/// <summary>
	/// A card of one deck; it holds one component per component template and its own dictionary of
	/// typed properties.
	/// </summary>
	public class Card
	{
		public class CardPropertyChangedEventArgs : EventArgs
		{
			public Card Card;
			public string PropertyName;
			public object OldPropertyValue;
			public object NewPropertyValue;
		}
		public event EventHandler CardPropertyChanged;

		private readonly Deck _deck;
		public Deck Deck
		{
			get
			{
				return _deck;
			}
		}

		private int _uniqueID;

		/// <summary>
		/// Each card takes a fresh id here, so a copy made through this constructor is never equal
		/// to the card it was copied from.
		/// </summary>
		internal Card(Deck deck)
		{
			this._uniqueID = Utils.NextUniqueID();
			this._deck = deck;
		}

		/// <summary>
		/// Get a hash code for this object.
		/// </summary>
		/// <returns>A hash code for this object.</returns>
		public override int GetHashCode()
		{
			// Hash and equality rest only on the id, so cards stay usable as dictionary keys while
			// their contents change.
			return this._uniqueID.GetHashCode();
		}

		/// <summary>
		/// Determine whether this object "equals" another object.
		/// </summary>
		/// <param name="obj">An instance of an object to compare with this instance.</param>
		/// <returns>True or False based on whether objects are the same.</returns>
		public override bool Equals(object obj)
		{
			Card other = obj as Card; // will return null if obj not castable to Card
			return (other != null && this._uniqueID == other._uniqueID);
		}

		public System.Collections.ObjectModel.ReadOnlyCollection<string> Sides
		{
			get
			{
				return this._deck.Sides;
			}
		}

		internal IDictionary<ComponentTemplate, Component> _components = new Dictionary<ComponentTemplate, Component>();
		public List<Component> Components
		{
			get
			{
				// Follows the deck's template order and looks each one up by title, so a template
				// with no component on this card throws ComponentNotFoundException.
				var list = new List<Component>();
				foreach (var template in this._deck.AllComponentTemplates)
				{
					list.Add(this[template.Title]);
				}
				return list;
			}
		}

		internal void _RemoveComponentTemplate(ComponentTemplate ct)
		{
			this._components.Remove(ct);
		}

		internal XElement GetXML()
		{
			XElement xel = new XElement("Card");

			// Components are written in dictionary order, not in deck template order.
			foreach (var c in this._components.Values)
			{
				xel.Add(c.GetXML());
			}

			var propXel = this.GetPropertiesDictionaryXML();
			// The CardProperties element is left out when the card has no properties.
			if (propXel.HasElements)
			{
				xel.Add(propXel);
			}

			return xel;
		}

		/// <summary>
		/// Check if this Card passes a given FilterTerm, i.e. whether every
		/// item of the filtered component passes the term's operation and key.
		/// </summary>
		/// <param name="filter">The FilterTerm to check this AgainstCard</param>
		public bool PassesFilterTerm(FilterTerm filter)
		{
			// If the FilterTerm applies to all components, then it passes.
			if (filter.ComponentTemplate == null)
				return true;

			// Find all items on this card that pass the FilterTerm. Inefficient.
			foreach (var item in this[filter.ComponentTemplate].Items)
			{
				// One failing item fails the whole card; a component with no items passes any
				// term.
				if (!item.PassesFilterTerm(filter.Operation, filter.Key))
					return false;
			}

			// The filter must have passed with the given text.
			return true;
		}

		/// <summary>
		/// Check if this Card passes all FilterTerms of all active Filters.
		/// </summary>
		public bool PassesAllActiveFilters()
		{
			// Terms of all active filters are joined with AND; with no active filter every card
			// passes.
			foreach (var filter in this._deck.AllCardFilters.Where(f => f.IsActive))
			{
				foreach (var filterTerm in filter.FilterTerms)
				{
					if (!this.PassesFilterTerm(filterTerm))
						return false;
				}
			}
			return true;
		}

		#region Components

		/// <summary>
		/// Get a Component from the Card by its Title.
		/// </summary>
		/// <param name="ComponentTitle">Title of the component, according to its Template</param>
		/// <returns>The Component associated with the given ComponentTemplate</returns>
		public Component this[string ComponentTitle]
		{
			get
			{
				return this[this._deck.FindComponentTemplate(ComponentTitle)];
			}
		}

		/// <summary>
		/// Get a Component from the Card by its Template.
		/// </summary>
		/// <param name="template">The component template whose Component you would like</param>
		/// <returns>The Component associated with the given ComponentTemplate</returns>
		public Component this[ComponentTemplate template]
		{
			get
			{
				Component component = null;
				if (this._components.TryGetValue(template, out component))
					return component;
				else
					throw new ComponentNotFoundException("Component '" + template.Title + "' not found.");
			}
		}
		#endregion

		#region Dictionary-style access to Properties
		// Yeah there's some repetition below/above.
		protected internal Dictionary<string, object> _Properties = new Dictionary<string, object>();

		public T GetProperty<T>(string name)
		{
			object result = null;
			// A missing key and a stored null both give default(T); a stored value of another type
			// throws InvalidCastException.
			this._Properties.TryGetValue(name, out result);
			if (result == null)
			{
				return default(T);
			}
			else
			{
				return (T)result;
			}
		}

		public T GetProperty<T>(string name, T defaultReturn)
		{
			object result = null;
			this._Properties.TryGetValue(name, out result);
			if (result == null)
			{
				return defaultReturn;
			}
			else
			{
				return (T)result;
			}
		}

		public void SetProperty<T>(string name, object obj)
		{
			// Reads the old value before overwriting so the change event can carry both values.
			T oldValue = this.GetProperty<T>(name);
			// A null obj clears the property.
			if (obj == null)
				this._Properties.Remove(name);
			else
				this._Properties[name] = obj;
			// Setting an equal value raises no event and leaves the deck clean.
			if (!object.Equals(obj, oldValue))
			{
				this._deck.MarkDirty();
                if (CardPropertyChanged != null)
                    CardPropertyChanged(this, new CardPropertyChangedEventArgs()
					{
						Card = this,
						PropertyName = name,
						OldPropertyValue = oldValue,
						NewPropertyValue = obj,
					});
			}
		}

		public XElement GetPropertiesDictionaryXML()
		{

			XElement root = new XElement("CardProperties");

			foreach (var key in this._Properties.Keys)
			{
				root.Add(
					new XElement("CardProperty",
						new XAttribute("Name", key),
						new XAttribute("Type", this._Properties[key].GetType()),
						new XAttribute("Value", this._Properties[key].ToString())
					)
				);
			}

			return root;
		}

		internal Dictionary<string, object> CloneProperties()
		{
			var newPropDict = new Dictionary<string, object>();
			foreach (var key in this._Properties.Keys)
			{
				// Copies the dictionary but not the values, so reference-type values stay shared
				// with this card.
				newPropDict.Add(key, this._Properties[key]);
			}
			return newPropDict;
		}
		#endregion
	}
}
