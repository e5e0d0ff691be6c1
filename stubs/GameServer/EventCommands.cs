// Stand-in for the game's server: the events it holds (table 26 rows named by the setting --event CODE or
// GAME_SERVER_EVENTS "CODE,CODE"; none by default), listed by group (the hero package and hero event
// screens) with their products (the event row's product_code1..), and their rewards, each given once. A
// first-charge package's reward (event_type 14) is due only after the account's first paid charge; the
// billing stand-in never completes a purchase, so it stays refused. Another event's products (the hero
// event's login gift, event_type 23) are due while the event is held.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class Account
    {
        public bool FirstCharged; // a paid charge was made (a purchase the store confirmed); none here
        public readonly HashSet<int> EventProductsRewarded = new HashSet<int>();
    }

    public sealed partial class GameService
    {
        public const ServerError EventRefused = (ServerError)9265; // no such event or product, or its reward is not due

        const int FirstPurchase = 14; // PackageFormType.FirstPurchase
        const int EventStatusLocked = 0, EventStatusDue = 1, EventStatusTaken = 2;

        void AddEventCommands()
        {
            On(Protocols.Event.InformEventList, r => { Session s = Playing(r); return EventList(s.Account, r.Int("group")); });
            On(Protocols.Event.RewardEvent, r => RewardEvent(Playing(r), r.Int("code"), r.Int("product")));
        }

        IEnumerable<DataRow> HeldEvents() => _settings.Events.Select(code => _tables.Tables["26"]?.Rows.Find(code)).Where(e => e != null);

        static IEnumerable<int> Products(DataRow e)
            => Enumerable.Range(1, 9).Select(i => Int(e, "product_code" + i)).Where(p => p > 0);

        int ProductStatus(Account a, DataRow e, int product)
            => a.EventProductsRewarded.Contains(product) ? EventStatusTaken
             : Int(e, "event_type") == FirstPurchase && !a.FirstCharged ? EventStatusLocked : EventStatusDue;

        /// <summary> The held events of a group, as EventInfo and EventItemInfo read them. </summary>
        ArrayList EventList(Account a, int group)
        {
            int remain = (int)(new DateTime(Today.Year, Today.Month, 1).AddMonths(1) - DateTime.UtcNow).TotalSeconds;
            lock (a)
                return new ArrayList(HeldEvents().Where(e => Int(e, "event_group") == group).Select(e => (object)Map(
                    "event_code", Int(e, "code"), "remain", remain, "purchase", a.FirstCharged ? 1 : 0,
                    "lists", new ArrayList(Products(e).Select(p => (object)Map("code", p, "status", ProductStatus(a, e, p), "count", 1, "remain", remain)).ToList()))).ToList());
        }

        /// <summary> The display data's event and package flags: 1 when a held event of the group has a reward due. </summary>
        int EventsDue(Account a, int group)
        {
            lock (a)
                return HeldEvents().Any(e => Int(e, "event_group") == group && Products(e).Any(p => ProductStatus(a, e, p) == EventStatusDue)) ? 1 : 0;
        }

        /// <summary> A held event's product reward (the product row's gems, gold, hero coins, and the rows of its reward_code1..2,
        /// a login event's slot: LoginDataTable), once, when due. </summary>
        object RewardEvent(Session session, int code, int product)
        {
            Account a = session.Account;
            GameCharacter c = _state.Character(session.CharacterSeq);
            DataRow e = HeldEvents().FirstOrDefault(h => Int(h, "code") == code);
            DataRow p = _tables.Tables["25"]?.Rows.Find(product);
            lock (a)
            {
                if (e == null || p == null || !Products(e).Contains(product) || ProductStatus(a, e, product) != EventStatusDue)
                    throw new CommandError(EventRefused, "event " + code + " product " + product + " is not due");
                session.Account.GiveFreeGems(Int(p, "get_gem") + Int(p, "get_bonus_gem"));
                c.Gold += Int(p, "get_gold") + Int(p, "get_bonus_gold");
                c.HeroCoin += Int(p, "get_herocoin");
                Dictionary<string, object> items = Map();
                foreach (int reward in Enumerable.Range(1, 2).Select(i => Int(p, "reward_code" + i)).Where(x => x > 0))
                    if (GiveGoods(session, c, Row(reward)) is Dictionary<string, object> given) Merge(items, given);
                a.EventProductsRewarded.Add(product);
                _log.WriteLine("game server: character " + c.Seq + " event " + code + " product " + product + " rewarded; gems " + a.Cash + ", gold " + c.Gold + ", hero coins " + c.HeroCoin);
                var reply = Map("event_code", code, "lists", List(Map("code", product, "status", EventStatusTaken, "count", 1)), "property", Property(session, c));
                if (items.Count > 0) reply["reward"] = Map("item", items);
                return reply;
            }
        }
    }
}
