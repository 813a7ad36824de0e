using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TalneRen.Cards
{
	/// <summary>
	/// A deck of cards: its component templates, the cards that hold a component for each of them,
	/// and the card filters. Every change made through the deck marks it dirty.
	/// </summary>
	public class Deck
	{
		public class ComponentTemplateChangedEventArgs : EventArgs
		{
			public ComponentTemplate ComponentTemplate;
		}
		public event EventHandler ComponentTemplateChanged;

		public class ComponentTemplatePropertyChangedEventArgs : EventArgs
		{
			public ComponentTemplate ComponentTemplate;
			public string PropertyName;
			public object OldPropertyValue;
			public object NewPropertyValue;
		}
		public event EventHandler ComponentTemplatePropertyChanged;

		/// <summary>
		/// Raised when a clean deck turns dirty, not on every later change.
		/// </summary>
		public event EventHandler DeckDirtied;

		private readonly List<ComponentTemplate> _componentTemplates = new List<ComponentTemplate>();
		private readonly List<Card> _cards = new List<Card>();
		private readonly List<CardFilter> _cardFilters = new List<CardFilter>();

		public bool IsDirty { get; private set; }

		public void MarkDirty()
		{
			if (this.IsDirty)
				return;

			this.IsDirty = true;
			if (this.DeckDirtied != null)
				this.DeckDirtied(this, EventArgs.Empty);
		}

		#region Component Templates
		/// <summary>
		/// In the order they were added.
		/// </summary>
		public ReadOnlyCollection<ComponentTemplate> AllComponentTemplates
		{
			get
			{
				return this._componentTemplates.AsReadOnly();
			}
		}

		public ComponentTemplate FindComponentTemplate(string title)
		{
			var template = this._componentTemplates.FirstOrDefault(ct => ct.Title == title);
			if (template == null)
				throw new ComponentNotFoundException("Component template '" + title + "' not found.");
			return template;
		}

		/// <summary>
		/// Adds the template on the given side and creates its component on every card.
		/// </summary>
		public void AddComponentTemplate(ComponentTemplate template, string side)
		{
			if (this._componentTemplates.Any(ct => ct.Title == template.Title))
				throw new TemplateTitleInUseException("ComponentTemplate title is already in use.");

			template._deck = this;
			template.Side = side;
			this._componentTemplates.Add(template);

			foreach (var card in this._cards)
			{
				template.CreateComponentOnCard(card);
			}
			this.MarkDirty();
		}

		public void RemoveComponentTemplate(ComponentTemplate template)
		{
			this._componentTemplates.Remove(template);

			foreach (var card in this._cards)
			{
				card._RemoveComponentTemplate(template);
			}
			this.MarkDirty();
		}

		/// <summary>
		/// The distinct sides of the templates, in the order first used.
		/// </summary>
		public ReadOnlyCollection<string> Sides
		{
			get
			{
				return this._componentTemplates.Select(ct => ct.Side).Distinct().ToList().AsReadOnly();
			}
		}

		internal void AlertComponentTemplateChanged(ComponentTemplate template)
		{
			if (this.ComponentTemplateChanged != null)
				this.ComponentTemplateChanged(this, new ComponentTemplateChangedEventArgs()
				{
					ComponentTemplate = template
				});
		}

		internal void FireComponentTemplatePropertyChangedEvent(ComponentTemplate template, string name, object oldValue, object newValue)
		{
			if (this.ComponentTemplatePropertyChanged != null)
				this.ComponentTemplatePropertyChanged(this, new ComponentTemplatePropertyChangedEventArgs()
				{
					ComponentTemplate = template,
					PropertyName = name,
					OldPropertyValue = oldValue,
					NewPropertyValue = newValue,
				});
		}
		#endregion

		#region Cards
		public ReadOnlyCollection<Card> Cards
		{
			get
			{
				return this._cards.AsReadOnly();
			}
		}

		/// <summary>
		/// A new card holding a component, with one item, for every template.
		/// </summary>
		public Card NewCard()
		{
			var card = new Card(this);
			foreach (var template in this._componentTemplates)
			{
				template.CreateComponentOnCard(card);
			}

			this._cards.Add(card);
			this.MarkDirty();
			return card;
		}

		public void RemoveCard(Card card)
		{
			this._cards.Remove(card);
			this.MarkDirty();
		}

		/// <summary>
		/// Every item of the component with the given title, on every card.
		/// </summary>
		public IEnumerable<Item> AllItems(string title)
		{
			return this._cards.SelectMany(card => card[title].Items);
		}
		#endregion

		#region Card Filters
		public ReadOnlyCollection<CardFilter> AllCardFilters
		{
			get
			{
				return this._cardFilters.AsReadOnly();
			}
		}

		public void AddCardFilter(CardFilter filter)
		{
			filter.SetDeck(this);
			this._cardFilters.Add(filter);
			this.MarkDirty();
		}

		public void RemoveCardFilter(CardFilter filter)
		{
			this._cardFilters.Remove(filter);
			this.MarkDirty();
		}
		#endregion
	}
}
