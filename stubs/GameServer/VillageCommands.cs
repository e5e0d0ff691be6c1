// Stand-in for the game's server: the requests the village sends on entering (MyVillageScene), for the
// character logged in. The server keeps no items, stages, friends, skills, runes, posts, pets or guilds
// yet, so each list is answered empty; the ProudNet servers are the relays of this server.
using System.Collections;
using System.Collections.Generic;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameService
    {
        void AddVillageCommands()
        {
            On(Protocols.Quest.QuestInforms, r => { Playing(r); return Map("quests", new ArrayList()); });
            On(Protocols.Item.InformCharacterItems, r => Map("character_inven", Map("item_inven", ItemsData(_state.Character(Playing(r).CharacterSeq)))));
            On(Protocols.Character.InformStagesData, r =>
            {
                Playing(r);
                return Map("area_info", new ArrayList(), "stage_info", new ArrayList(), "stage_event", new ArrayList());
            });
            On(Protocols.Character.SyncCharStat, r => { Playing(r); return Map(); });
            On(Protocols.Character.DisplayData, r => { Playing(r); return DisplayData(r.Has("func") ? r.Fields["func"] as ArrayList : null); });
            On(Protocols.Friend.GetFriendList, r => { Playing(r); return new ArrayList(); });
            On(Protocols.Skill.InformSkills, r => { Playing(r); return new ArrayList(); });
            On(Protocols.Rune.InformRunes, r => { Playing(r); return Map("runes", new ArrayList()); });
            On(Protocols.Post.InformPosts, r => { Playing(r); return Map("post_data", new ArrayList(), "normal", 0, "gift", 0); });
            On(Protocols.Pet.PetInven, r => { Playing(r); return Map("pets", new ArrayList()); });
            On(Protocols.Achievement.DailyInform, r => { Playing(r); return Map("count", 0); });
            // Asked on coming back to the village from anywhere but character select: no guild, no offers.
            On(Protocols.Guild.Inform, r => { Playing(r); return Map("new_offer", 0); });
            On(Protocols.ChannelUrl.ChannelUrl, r => { Playing(r); return Map("ip", "127.0.0.1", "port", _settings.RelayPort); });
            On(Protocols.ChannelUrl.WorldChatUrl, r => { Playing(r); return Map("ip", "127.0.0.1", "port", _settings.WorldChatRelayPort); });
            // The village's clock check (FriendManager, each minute): the client reads only that it succeeded.
            // The cash shop's free gacha tickets and their timers (ShopProtocol.parseGachaInfo): the server keeps none.
            On(Protocols.Shop.ShopItemStatusList, r => { Playing(r); return new ArrayList(); });
            On(Protocols.Coupon.SysServerTime, r => { Playing(r); return Map(); });
            // The village menu asks for the hero's training missions on entering and asks again until it has
            // them (UIVillageMenu.RefreshTraining): the server keeps none, so one category with no mission.
            On(Protocols.Quest.TrainingInforms, r => { Playing(r); return Map("training", List(new ArrayList())); });
        }

        /// <summary>
        /// The counters of the sections asked for ("func") that the server keeps: no new quests,
        /// achievement or mission rewards, events, packages or attendance. The client skips absent sections.
        /// </summary>
        static Dictionary<string, object> DisplayData(ArrayList sections)
        {
            var data = Map();
            foreach (object section in sections ?? new ArrayList())
            {
                switch (section as string)
                {
                    case "quest": data["quest"] = Map("create", 0, "complate", 0); break;
                    case "achieve": data["achieve"] = Map("count", 0); break;
                    case "daily_mission": data["daily_mission"] = Map("count", 0); break;
                    case "event": data["event"] = 0; break;
                    case "package": data["package"] = 0; break;
                    // Attendance is not kept: no rewards due and no days counted (EventProtocol, AttendanceManager).
                    case "attend": data["attend"] = Map("reward", new ArrayList(), "attend", new ArrayList()); break;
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
            "item_count", item.Count, "item_level", item.Level, "item_exp", item.Exp, "item_equip", item.Equipped ? 1 : 0);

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
