using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Linq;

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

		#region Saving and Loading
		/// <summary>
		/// Writes the templates, the cards and the filters into one Deck element; the deck is clean
		/// afterwards.
		/// </summary>
		public void Save(string path)
		{
			XElement root = new XElement("Deck");

			foreach (var template in this._componentTemplates)
			{
				root.Add(template.GetXML());
			}
			foreach (var card in this._cards)
			{
				root.Add(card.GetXML());
			}
			foreach (var filter in this._cardFilters)
			{
				root.Add(filter.GetXML());
			}

			new XDocument(root).Save(path);
			this.IsDirty = false;
		}

		/// <summary>
		/// Reads a deck written by Save. The components and filter terms find their templates by
		/// title, so a title that no template has throws ComponentNotFoundException.
		/// </summary>
		public static Deck Load(string path)
		{
			var deck = new Deck();
			XElement root = XDocument.Load(path).Root;

			foreach (var templateElement in root.Elements("Template"))
			{
				ComponentTemplate template = NewComponentTemplate((string)templateElement.Attribute("Type"), (string)templateElement.Attribute("Title"));
				deck.AddComponentTemplate(template, (string)templateElement.Attribute("Side"));
				template._Properties = ReadProperties(templateElement.Element("TemplateProperties"));

				foreach (var choiceElement in templateElement.Elements("Choice"))
				{
					((CTChoice)template).AddChoice((string)choiceElement.Attribute("Text"));
				}
			}

			foreach (var cardElement in root.Elements("Card"))
			{
				var card = deck.NewCard();
				foreach (var componentElement in cardElement.Elements("Component"))
				{
					// NewCard gave the component one empty item; the saved items replace it.
					var component = card[(string)componentElement.Attribute("Template")];
					component.ClearItems();
					foreach (var itemElement in componentElement.Elements("Item"))
					{
						component.AddItem().ItemValue = (string)itemElement.Attribute("Value");
					}
				}
				card._Properties = ReadProperties(cardElement.Element("CardProperties"));
			}

			foreach (var filterElement in root.Elements("Filter"))
			{
				var filter = new CardFilter();
				deck.AddCardFilter(filter);
				filter.Title = (string)filterElement.Attribute("Title");
				filter.IsActive = bool.Parse((string)filterElement.Attribute("IsActive"));

				foreach (var termElement in filterElement.Elements("Term"))
				{
					filter.AddFilterTerm(new FilterTerm()
					{
						ComponentTemplate = deck.FindComponentTemplate((string)termElement.Attribute("ComponentTemplate")),
						Operation = FilterTerm.FilterOperationFromFriendlyString((string)termElement.Attribute("Operation")),
						Key = (string)termElement.Attribute("Key"),
					});
				}
			}

			deck.IsDirty = false;
			return deck;
		}

		private static ComponentTemplate NewComponentTemplate(string type, string title)
		{
			switch (type)
			{
				case "TextData":
					return new CTTextData(title);
				case "Tags":
					return new CTMultichoice(title);
				case "Check":
					return new CTCheck(title);
				case "Choice":
					return new CTChoice(title);
				case "Date":
					return new CTDate(title);
				case "ToDo":
					return new CTToDo(title);
				case "Image":
					return new CTImage(title);
				case "Attachment":
					return new CTAttachment(title);
				default:
					throw new Exception("Unknown component template type '" + type + "'.");
			}
		}

		/// <summary>
		/// Reads the TemplateProperties or CardProperties element written by
		/// GetPropertiesDictionaryXML, turning each value back into the type it names.
		/// </summary>
		private static Dictionary<string, object> ReadProperties(XElement propertiesElement)
		{
			var properties = new Dictionary<string, object>();
			if (propertiesElement == null)
				return properties;

			foreach (var propertyElement in propertiesElement.Elements())
			{
				var type = Type.GetType((string)propertyElement.Attribute("Type"), true);
				properties[(string)propertyElement.Attribute("Name")] =
					TypeDescriptor.GetConverter(type).ConvertFromString((string)propertyElement.Attribute("Value"));
			}
			return properties;
		}
		#endregion
	}
}
