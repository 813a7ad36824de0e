/*
 * Keeps copies of cards so their component item values and card properties can later be written
 * onto another card. CopyToClipboard builds a separate Card per source, OverwriteCardFromClipboard
 * replays one stored copy onto a target by index, and each change to the stored list raises
 * CardsToPasteAvailabilityChanged with the new count.
 */
using System;
using System.Collections.Generic;

namespace TalneRen.Cards
{
	public class Clipboard
	{
		public class CardsToPasteAvailabilityChangedEventArgs : EventArgs
		{
			public int CardsAvailableToPaste;
		}
		public event EventHandler CardsToPasteAvailabilityChanged;

		public void Invalidate()
		{
			this._ClipboardCards.Clear();
			this.FireAvailableCardsEvent();
		}

		public void Clear()
		{
			this._ClipboardCards.Clear();
			this.FireAvailableCardsEvent();
		}

		private void FireAvailableCardsEvent()
		{
			if (this.CardsToPasteAvailabilityChanged != null)
				this.CardsToPasteAvailabilityChanged(this,
					new CardsToPasteAvailabilityChangedEventArgs()
					{
						CardsAvailableToPaste = this._ClipboardCards.Count,
					});
		}

		public void CopyToClipboard(Card c)
		{
			// Note: Clone() doesn't exist (yet).
			// This code is copied from Deck.NewCard().
			var newCard = new Card(c.Deck);
			foreach (var template in c.Deck.AllComponentTemplates)
			{
				template.CreateComponentOnCard(newCard);

				// Same as absorbing all the templates.
				for (int i = 0; i < c[template].Items.Count; i++)
				{
					// CreateComponentOnCard already adds one item, so index 0 reuses it; for three
					// source items, two more are added.
					if (i != 0) // emulate Absorb
						newCard[template].AddItem();
					newCard[template].Items[i].ItemValue = c[template].Items[i].ItemValue;
				}
			}

			// Copy card properties!
			newCard._Properties = c.CloneProperties();

			// The stored card holds the same property value objects as the source, as
			// CloneProperties copies references only.
			this._ClipboardCards.Add(newCard);
			this.FireAvailableCardsEvent();
		}

		public void CopyToClipboard(IEnumerable<Card> cards)
		{
			foreach (var card in cards)
			{
				this.CopyToClipboard(card);
			}
		}

		public int Count
		{
			get
			{
				return this._ClipboardCards.Count;
			}
		}

		public void OverwriteCardFromClipboard(Card c, int clipboardIndex)
		{
			if (c == null)
				throw new ArgumentException("Card may not be null");

			if (clipboardIndex < 0 || clipboardIndex >= this.Count)
				throw new IndexOutOfRangeException();

			var source = _ClipboardCards[clipboardIndex];

			// Same as absorbing all the templates.
			foreach (var template in c.Deck.AllComponentTemplates)
			{
				// Items past the source's count stay as they were on the target; a clipboard card
				// missing a component for one of the deck's templates makes the indexer throw
				// ComponentNotFoundException.
				for (int i = 0; i < source[template].Items.Count; i++)
				{
					if (i >= c[template].Items.Count) // emulate Absorb
						c[template].AddItem();
					c[template].Items[i].ItemValue = source[template].Items[i].ItemValue;
				}
			}

			// Copy card properties
			c._Properties = source.CloneProperties();
		}

		private List<Card> _ClipboardCards = new List<Card>();
	}
}
