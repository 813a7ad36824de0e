/*
 * Holds a named, switchable list of filter terms for a deck and reports each change through
 * events. Title, IsActive and the term list all mark the owning deck dirty when they change, so
 * SetDeck has to be called before any of them is used, as _deck is dereferenced without a check.
 * GetXML writes the title, the active flag and each term's own XML.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace TalneRen.Cards
{
	public class CardFilter
	{
		public class CardFilterRenamedEventArgs : EventArgs
		{
			public string OldTitle;
		}
		public event EventHandler CardFilterRenamed;

		public class CardFilterActiveChangedEventArgs : EventArgs
		{
		}
		public event EventHandler CardFilterActiveChanged;

		public class FilterTermAddedEventArgs : EventArgs
		{
			public FilterTerm FilterTerm;
		}
		public event EventHandler FilterTermAdded;

		public class FilterTermRemovedEventArgs : EventArgs
		{
			public FilterTerm FilterTerm;
		}
		public event EventHandler FilterTermRemoved;

		/* Notice: This works because CardFilter instances are never copied. */
		private int ID;
		private Deck _deck;
		internal void SetDeck(Deck deck)
		{
			this._deck = deck;
		}

		/// <summary>
		/// New filters start active with a null Title; the ID from Utils.NextUniqueID is what
		/// Equals compares.
		/// </summary>
		public CardFilter()
		{
			this.ID = Utils.NextUniqueID();
			this._IsActive = true;
		}

		public override bool Equals(object obj)
		{
			var other = obj as CardFilter;
			return (other != null && this.ID == other.ID);
		}

		private string _Title;
		public string Title
		{
			get
			{
				return this._Title;
			}
			set
			{
				if (value != this._Title)
				{
					var args = new CardFilterRenamedEventArgs();
					args.OldTitle = this._Title;

					this._Title = value;

					// Reached only when the title really changes; the event gets the old title
					// through args, captured before the assignment.
					this._deck.MarkDirty();

					if (this.CardFilterRenamed != null)
						this.CardFilterRenamed(this, args);
				}
			}
		}

		private bool _IsActive;
		public bool IsActive
		{
			get
			{
				return this._IsActive;
			}
			set
			{
				if (this._IsActive != value)
				{
					var args = new CardFilterActiveChangedEventArgs();

					this._IsActive = value;

					this._deck.MarkDirty();

					if (this.CardFilterActiveChanged != null)
						this.CardFilterActiveChanged(this, args);
				}
			}
		}

		private List<FilterTerm> _FilterTerms = new List<FilterTerm>();
		public void AddFilterTerm(FilterTerm ft)
		{
			// Sets the term's back-reference before adding, so FilterTermAdded handlers see a
			// fully linked term.
			ft._CardFilter = this;

			this._FilterTerms.Add(ft);

			if (this.FilterTermAdded != null)
				this.FilterTermAdded(this, new FilterTermAddedEventArgs()
				{
					FilterTerm = ft
				});
			this._deck.MarkDirty();
		}

		public void RemoveFilterTerm(FilterTerm ft)
		{
			// List.Remove drops only the first matching entry.
			this._FilterTerms.Remove(ft);

			if (this.FilterTermRemoved != null)
				this.FilterTermRemoved(this, new FilterTermRemovedEventArgs()
				{
					FilterTerm = ft
				});
			this._deck.MarkDirty();
		}

		public System.Collections.ObjectModel.ReadOnlyCollection<FilterTerm> FilterTerms
		{
			get
			{
				return this._FilterTerms.AsReadOnly();
			}
		}

		internal XElement GetXML()
		{
			XElement root = new XElement(
					"Filter",
					new XAttribute("Title", this.Title ?? string.Empty),
					new XAttribute("IsActive", this.IsActive.ToString())
				);

			foreach (var ft in this.FilterTerms)
			{
				root.Add(ft.GetXML());
			}

			return root;
		}
	}
}
