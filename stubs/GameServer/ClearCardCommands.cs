// Stand-in for the game's server: a stage clear's reward cards (StageProtocol's clear_reward, UIStageRewardNew,
// UIStageClearRewardCard, Stage.RewardStage). A stage's start offers the cards its row names (table 61
// clear_reward<n>_code/_count, n = 1..4), in an order drawn at each start (the reply's clear_reward<n>); once that
// entry is cleared, the player's picks take the first cards of the offer, as StageClearRewardInfo.GetSelectItem hands
// them out in list order: as many as table 80's 800405201 allows plus one, each past the first for the gems
// UIStageClearRewardCard asks.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public ClearCardOffer ClearCards;         // the cards offered at the last stage start, until taken
    }

    /// <summary> The cards a stage start offered (item code and count each), and whether that entry was cleared. </summary>
    public sealed class ClearCardOffer
    {
        public int Stage, EnterIndex;
        public bool Cleared;
        public List<(int Code, int Count)> Cards;
    }

    public sealed partial class GameService
    {
        public const int ClearCardBonusPicks = 800405201, ClearCardPrice = 800405301, ClearCardLastPrice = 800405302;
        const int ClearCardSlots = 4;             // clear_reward1..4 (StageProtocol.ReceiveStartStage)

        /// <summary> The cards a stage start offers (its row's clear_reward<n>, in a drawn order), kept for that entry and put
        /// in the start's reply (StageProtocol.ReceiveStartStage); the entry's clear (StageCommands.ClearStage) lets them be taken. </summary>
        void OfferClearCards(GameCharacter c, DataRow row, Dictionary<string, object> data)
        {
            var drawn = Enumerable.Range(1, ClearCardSlots).Select(n => (Code: Int(row, "clear_reward" + n + "_code"), Count: Int(row, "clear_reward" + n + "_count")))
                                  .Where(card => card.Code > 0).ToArray();
            Random.Shared.Shuffle(drawn);
            var cards = drawn.ToList();
            c.ClearCards = new ClearCardOffer { Stage = c.PlayingStage, EnterIndex = c.StageEnterIndex, Cards = cards };
            if (cards.Count == 0) return;
            _log.WriteLine("game server: character " + c.Seq + " offered the clear reward cards of stage " + c.PlayingStage + ": "
                           + string.Join(", ", cards.Select(card => card.Code + " x" + card.Count)));
            var offer = new Dictionary<string, object>();
            for (int i = 0; i < cards.Count; i++) offer["clear_reward" + (i + 1)] = Map("reward", cards[i].Code, "reward_count", cards[i].Count);
            data["clear_reward"] = offer;
        }

        void AddClearCardCommands()
        {
            // The picks (StageProtocol.RequestClearReward sends how many cards were turned) of the cleared entry's offer.
            On(Protocols.Stage.RewardStage, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ClearCardOffer offer = c.ClearCards;
                if (offer == null || !offer.Cleared || offer.Cards.Count == 0)
                    throw new CommandError((ServerError)NotPlaying, "character " + c.Seq + " has no cleared stage's cards to take");
                int picks = r.Int("clear_reward"), allowed = (int)Setting(ClearCardBonusPicks) + 1;
                if (picks < 1 || picks > Math.Min(allowed, offer.Cards.Count))
                    throw new CommandError(ServerError.BadRequest, picks + " cards picked of " + offer.Cards.Count + ", " + allowed + " allowed");
                // Each pick past the first costs the price for the picks then left (UIStageClearRewardCard.GetBonusPrice).
                int price = Enumerable.Range(2, picks - 1).Sum(k => (int)Setting(allowed - (k - 1) >= 2 ? ClearCardPrice : ClearCardLastPrice));
                Account account = r.LoggedIn.Account;
                if (account.Cash < price)
                    throw new CommandError((ServerError)NotEnoughGems, picks + " cards cost " + price + " gems, the user has " + account.Cash);
                account.Cash -= price;
                c.ClearCards = null;
                var items = new Dictionary<string, object>();
                var given = new List<string>();
                foreach (var card in offer.Cards.Take(picks))
                {
                    ServerItem item = Give(c, card.Code, card.Count);
                    Merge(items, Changed(item));
                    given.Add(card.Code + " x" + card.Count + " (item " + item.Seq + "; " + HeldCount(c, card.Code) + " held)");
                }
                _log.WriteLine("game server: character " + c.Seq + " took " + picks + " of " + offer.Cards.Count + " clear reward cards of stage " + offer.Stage + ": "
                               + string.Join(", ", given) + (price > 0 ? " for " + price + " gems" : "") + "; gems " + account.Cash);
                return Map("reward_item", Map("item", items["item_add"]), "cash", account.Cash);
            });
        }
    }
}
