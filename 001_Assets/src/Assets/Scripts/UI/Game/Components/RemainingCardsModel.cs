/*
 * Holds the cards seen on the table for the remaining-cards panel and whether that panel is
 * currently slid into view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SyroLio.Core;
using SyroLio.UI;
using PokerKO.UI.Components;
using PokerKO.Domain;

namespace PokerKO.UI.Game.Components
{
    public sealed class RemainingCardsModel : Observable
    {
        /// <summary>
        /// The list reference is readonly but its contents change through the two methods below,
        /// and neither method calls SetChanged.
        /// </summary>
        public readonly List<CardModel> CardsOnTable;
        public bool IsOnScreen;

        public RemainingCardsModel()
        {
            CardsOnTable = new List<CardModel>();
            // Starts false, which matches the panel controller's OnStart moving the panel off to
            // its offset position.
            IsOnScreen = false;
        }

        public void AddCardToTable(CardModel card)
        {
            // Duplicates are allowed, and a card added twice is removed only once per
            // RemoveCardFromTable call.
            CardsOnTable.Add(card);
        }

        public void RemoveCardFromTable(CardModel card)
        {
            // List.Remove drops the first equal entry and does nothing if the card is absent.
            CardsOnTable.Remove(card);
        }
    }
}
