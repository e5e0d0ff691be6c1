// Stand-in for the game's server: the requests the village sends on entering (MyVillageScene), for the
// character logged in, that no job's own file serves (each job's file serves its lists from the state it
// keeps); the ProudNet servers are the relays of this server.
using System.Collections;
using System.Collections.Generic;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameService
    {
        void AddVillageCommands()
        {
            On(Protocols.Item.InformCharacterItems, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                return Map("character_inven", InventoryData(c), "costume_inven", CostumesData(c));
            });
            On(Protocols.Character.SyncCharStat, r => { Playing(r); return Map(); });
            On(Protocols.Character.DisplayData, r => DisplayData(Playing(r), r.Has("func") ? r.Fields["func"] as ArrayList : null));
            On(Protocols.ChannelUrl.ChannelUrl, r => { Playing(r); return Map("ip", "127.0.0.1", "port", _settings.RelayPort); });
            On(Protocols.ChannelUrl.WorldChatUrl, r => { Playing(r); return Map("ip", "127.0.0.1", "port", _settings.WorldChatRelayPort); });
            On(Protocols.ChannelUrl.GuildChatUrl, r => { Playing(r); return Map("ip", "127.0.0.1", "port", _settings.GuildChatRelayPort); });
            // The village's clock check (FriendManager, each minute): the client reads only that it succeeded.
            On(Protocols.Coupon.SysServerTime, r => { Playing(r); return Map("time", (long)(System.DateTime.UtcNow - System.DateTime.UnixEpoch).TotalSeconds); });
        }

        /// <summary>
        /// The counters of the sections asked for ("func") that the server keeps: the quests given and
        /// complete, the training shown, the achievement and daily mission rewards waiting, whether a held
        /// event or package has a reward due, the stamina, the day's attendance check-in.
        /// The client skips absent sections.
        /// </summary>
        Dictionary<string, object> DisplayData(Session session, ArrayList sections)
        {
            GameCharacter c = _state.Character(session.CharacterSeq);
            var data = Map();
            foreach (object section in sections ?? new ArrayList())
            {
                switch (section as string)
                {
                    case "quest": data["quest"] = QuestCounters(c); break;
                    case "stamina": data["stamina"] = StaminaData(c); break;                 // StageCommands.cs
                    case "training": data["training"] = TrainingDisplay(); break;
                    case "achieve": data["achieve"] = AchieveCounters(c, false); break;
                    case "daily_mission": data["daily_mission"] = AchieveCounters(Visited(c), true); break;
                    case "event": data["event"] = EventsDue(session.Account, 3); break;     // eEventGroup.Event
                    case "package": data["package"] = EventsDue(session.Account, 2); break; // eEventGroup.Package
                    case "attend": data["attend"] = Attend(session); break; // the day's check-in (AttendanceCommands)
                }
            }
            return data;
        }

        /// <summary> The items a character holds, as ItemManager.CreateItem reads an item. </summary>
        static ArrayList ItemsData(GameCharacter c)
        {
            var items = new ArrayList();
            foreach (ServerItem item in c.Items)
                items.Add(ItemData(item));
            return items;
        }

        static Dictionary<string, object> ItemData(ServerItem item) => Map(
            "item_code", item.Code, "serial_code", item.Seq.ToString(), "item_idx", item.Seq, "item_seq", item.Seq,
            "item_count", item.Count, "item_level", item.Level, "item_exp", item.Exp, "item_equip", item.Equipped ? 1 : 0,
            "item_enchant_code", item.EnchantCode, "item_option1", item.Options[0], "item_option2", item.Options[1],
            "item_option3", item.Options[2], "item_option4", item.Options[3], "item_option5", item.Options[4],
            "option_change_count", item.OptionChangeCount);

        /// <summary> The currencies, in GameInfo.SetMoney's "money" order: gems, gold, hero coins, powder, premium powder. </summary>
        static ArrayList Money(Session session, GameCharacter c)
            => List(session.Account.Cash, c.Gold, c.HeroCoin, c.Powder, c.PremiumPowder);

        /// <summary> The session of a request made with a character logged in. </summary>
        static Session Playing(Request r)
        {
            Session session = r.LoggedIn;
            if (session.CharacterSeq == 0)
                throw new CommandError(ServerError.NoSuchCharacter, "no character logged in");
            return session;
        }
    }
}
