using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;


namespace TalneRen.Cards
{
	/// <summary>
	/// The base class for one kind of card component. Titles have to be unique within a deck.
	/// </summary>
	public abstract class ComponentTemplate
	{
		#region Details
		/* Notice: This works because ComponentTemplate instances are never copied. */
		internal Deck _deck;

		private int _uniqueID;

		public abstract ComponentTemplate NewFromThis();

		public Deck Deck
		{
			get
			{
				return _deck;
			}
		}
		#endregion

		#region Title
		public event EventHandler TitleChanged;
		protected string _title;
		#endregion

		#region ToString, Comparisons

		/// <summary>
		/// Hash and equality rest on the id given by the titled constructor; the protected
		/// constructor leaves it at zero.
		/// </summary>
		public override int GetHashCode()
		{
			return this._uniqueID.GetHashCode();
		}

		public override bool Equals(object obj)
		{
			ComponentTemplate other = obj as ComponentTemplate; // will return null if obj not castable to ComponentTemplate
			return (other != null && this._uniqueID == other._uniqueID);
		}
		#endregion

		#region Creating the Component
		internal void CreateComponentOnCard(Card card)
		{
			var component = new Component(this);
			component.AddItem();
			// The component is built and given its first item before this check, so a duplicate
			// throws and adds nothing.
			if (card._components.ContainsKey(component.Template))
				throw new Exception("Component already present on this card.");
			card._components.Add(component.Template, component);
		}
		#endregion

		#region Base Constructor
		protected ComponentTemplate()
		{
		}

		public ComponentTemplate(string title)
			: this()
		{
			this._title = title;
			this._uniqueID = Utils.NextUniqueID();
		}
		#endregion

		#region Dictionary-style access to Dynamic (Component-specific) Properties
		// Yeah there's some repetition below/above.
		protected internal Dictionary<string, object> _Properties = new Dictionary<string, object>();

		public void MarkDeckDirty()
		{
			if (_deck != null)
				_deck.MarkDirty();
		}

		/// <summary>
		/// Get or set the title of the Component Template. Title must be unique.
		/// </summary>
		public string Title
		{
			get
			{
				return this._title;
			}
			set
			{
				if (value != this._title)
				{
					// Check for title usage
					// Compared against every template in the deck, this one included, with a
					// case-sensitive match.
					if (this._deck != null && this._deck.AllComponentTemplates.Where(ct => ct.Title == value).Any())
						throw new TemplateTitleInUseException("ComponentTemplate title is already in use.");

					this._title = value;

                    if (TitleChanged != null)
                        TitleChanged(this, EventArgs.Empty);

					// The title is set before the change is announced, so handlers read the new
					// name.
					if (this._deck != null)
						this._deck.AlertComponentTemplateChanged(this);
					this.MarkDeckDirty();
				}
			}
		}

		public T GetProperty<T>(string name)
		{
			object result = null;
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
			T oldValue = this.GetProperty<T>(name);
			// A null obj clears the property.
			if (obj == null)
				this._Properties.Remove(name);
			else
				this._Properties[name] = obj;
			if (!object.Equals(obj, oldValue))
			{
				this.MarkDeckDirty();
				if (this._deck != null)
					this._deck.FireComponentTemplatePropertyChangedEvent(this, name, oldValue, obj);
			}
		}

		public XElement GetPropertiesDictionaryXML()
		{

			XElement root = new XElement("TemplateProperties");

			foreach (var key in this._Properties.Keys)
			{
				root.Add(
					new XElement("TemplateProperty",
						new XAttribute("Name", key),
						new XAttribute("Type", this._Properties[key].GetType()),
						new XAttribute("Value", this._Properties[key].ToString())
					)
				);
			}

			return root;
		}

		/// <summary>
		/// Return a new Dictionary which contains all the properties
		/// from _Properties
		/// </summary>
		/// <returns>New Dictionary with all properties copied.</returns>
		protected Dictionary<string, object> CloneProperties()
		{
			var newPropDict = new Dictionary<string, object>();
			foreach (var key in this._Properties.Keys)
			{
				// !!  Values are never cloned! !!
				newPropDict.Add(key, this._Properties[key]);
			}
			return newPropDict;
		}
		#endregion

		internal abstract System.Xml.Linq.XElement GetXML();

		/// <summary>
		/// The set of filter operations this component type can be filtered on.
		/// </summary>
		public abstract System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm.FilterOperation> AvailableOperations { get; }

		public string Side
		{
			get;
			internal set;
		}
	}
}
