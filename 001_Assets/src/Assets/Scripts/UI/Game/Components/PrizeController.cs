/*
 * Shows the current bet as the prize text, formatted with thousands grouping and a dollar prefix.
 * OnModelChanged is empty, so the text only changes when UpdatePrize is called.
 */
using SyroLio.Core;
using SyroLio.Net.Facebook.Commands;
using SyroLio.Net.Facebook;
using SyroLio.UI;
using UnityEngine;
using PokerKO.UI.Components;
using UnityEngine.UI;
using PokerKO.Domain;

namespace PokerKO.UI.Game.Components
{
    public sealed class PrizeController : MGComponentWithModel<BettingModel>
    {
        private const string kWalletTextFormat = "$ {0}";

        [SerializeField]
        private Text _prize;

        public void UpdatePrize()
        {
            // For example, a CurrentBet formatted by FormatNumberByThousands as "1,500" is shown
            // as "$ 1,500".
            _prize.text = string.Format(kWalletTextFormat, UIService.FormatNumberByThousands(Model.CurrentBet));
        }

        protected override void OnModelChanged(BettingModel model)
        {
        }
    }
}
