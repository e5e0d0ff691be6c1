// Stand-in for the game's server: the story stages (StageProtocol, CharacterProtocol's stage data): the
// stages each character has cleared, stamina (spent on entering and on clearing, as the stage table
// names it), the start of a stage, its clear and reward, and reviving for gems.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public int Stamina = -1;                  // -1: not yet counted, full for the character's level
        public DateTime StaminaSince;             // when the point being recharged started
        public readonly Dictionary<int, ClearedStage> Stages = new Dictionary<int, ClearedStage>();
        public int PlayingStage, StageEnterIndex; // the stage started and not yet cleared or left
        public int Revives, FreeRevives;          // revives in the stage being played, and those of them free
    }

    /// <summary> A stage a character has cleared (StageInfo): its three missions and how often it was played. </summary>
    public sealed class ClearedStage
    {
        public int Code, AreaCode, PlayCount;
        public readonly int[] Achieves = new int[3];
    }

    public sealed partial class GameService
    {
        public const int FirstStage = 611010001;  // StageManager: open from the start
        public const int NotEnoughStamina = 9101, StageLocked = 9102, NotPlaying = 9103, NotEnoughGems = 9104;

        void AddStageCommands()
        {
            On(Protocols.Character.InformStagesData, r => StagesData(PlayingCharacter(r)));

            On(Protocols.Stage.StartStage, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int stage = r.Int("stage_code");
                DataRow row = StageRow(stage);
                if (!IsOpen(c, stage) || Level(c) < Int(row, "need_cha_level"))
                    throw new CommandError((ServerError)StageLocked, "stage " + stage + " is not open");
                int enter = Int(row, "need_enter_stamina");
                if (StaminaOf(c) < Int(row, "need_stamina"))
                    throw new CommandError((ServerError)NotEnoughStamina, "stamina " + c.Stamina + " < " + Int(row, "need_stamina"));
                // The blessings chosen are paid in gems (stage_buff1/2_price_gem), which the user must hold.
                int price = 0;
                var blessings = new List<object>();
                for (int n = 1; n <= 2; n++)
                    if (r.Has("buff" + n + "_use") && r.Int("buff" + n + "_use") == 1)
                    {
                        price += Int(row, "stage_buff" + n + "_price_gem");
                        blessings.Add("buff" + n + "_code");
                        blessings.Add(Int(row, "stage_buff" + n + "_code"));
                    }
                Account account = r.LoggedIn.Account;
                if (account.Cash < price)
                    throw new CommandError((ServerError)NotEnoughGems, "blessings cost " + price + " gems, the user has " + account.Cash);
                // A friend's AI taken along (reward_target_seq: the friend; PartyCommands) spends one of the day's AI invites.
                int aiFriend = r.Has("reward_target_seq") ? r.Int("reward_target_seq") : 0;
                var (aiUsed, aiLimit) = AIInvitesToday(c);
                if (aiFriend > 0)
                {
                    FriendOf(c, aiFriend);
                    if (aiUsed >= aiLimit) throw new CommandError(ServerError.BadRequest, "the day's " + aiLimit + " AI invites are used");
                    c.ModeTicketsUsed[FriendAIInvites] = ++aiUsed;
                }
                account.Cash -= price;
                c.Stamina -= enter;
                c.PlayingStage = stage;
                c.StageEnterIndex++;
                c.Revives = c.FreeRevives = 0;
                _log.WriteLine("game server: character " + c.Seq + " started stage " + stage + ", stamina " + (c.Stamina + enter) + " -> " + c.Stamina
                               + (price > 0 ? ", blessings " + string.Join(" ", blessings) + " for " + price + " gems, gems " + (account.Cash + price) + " -> " + account.Cash : "")
                               + (aiFriend > 0 ? ", with character " + aiFriend + "'s AI, AI invites used today " + aiUsed + " of " + aiLimit : ""));
                Dictionary<string, object> data = Map("stage_enter_idx", c.StageEnterIndex, "clear_gold", Int(row, "clear_gold"),
                           "clear_xp", Map("normal", Int(row, "clear_xp")), "gold", c.Gold, "cash", account.Cash, "friend_ai_limit_count", aiUsed);
                for (int i = 0; i < blessings.Count; i += 2) data[(string)blessings[i]] = blessings[i + 1];
                OfferClearCards(c, row, data);
                return data;
            });
            On(Protocols.Stage.ClearStage, ClearStage);
            On(Protocols.Stage.Revive, Revive);
            // The level-up sync asks for the stamina (Hero: CharacterProtocol.RequestSyncCharacterInfo).
            On(Protocols.Character.SyncCharacter, r => StaminaData(PlayingCharacter(r)));
        }

        /// <summary> The clear of the stage started (StageProtocol.RequestStageClear): the rest of the stamina the stage
        /// needs is spent, the clear and its missions recorded, and the stage row's gold, exp and drops given. </summary>
        object ClearStage(Request r)
        {
            GameCharacter c = PlayingCharacter(r);
            int stage = r.Int("stage_code");
            if (stage != c.PlayingStage || r.Int("stage_idx") != c.StageEnterIndex)
                throw new CommandError((ServerError)NotPlaying, "stage " + stage + " was not started (playing " + c.PlayingStage + ")");
            DataRow row = StageRow(stage);
            c.PlayingStage = 0;
            if (c.ClearCards != null && c.ClearCards.EnterIndex == c.StageEnterIndex) c.ClearCards.Cleared = true; // ClearCardCommands.cs
            c.Stamina = Math.Max(0, StaminaOf(c) - (Int(row, "need_stamina") - Int(row, "need_enter_stamina")));
            bool first = !c.Stages.TryGetValue(stage, out ClearedStage cleared);
            if (first) c.Stages[stage] = cleared = new ClearedStage { Code = stage, AreaCode = Int(row, "area_code") };
            cleared.PlayCount++;
            c.ClearDays.Add(Today);
            // A star is kept once won, for a mission the stage row names (stage_mission{n}_code).
            for (int i = 0; i < 3; i++)
                if (r.Has("stage_achieve" + (i + 1)) && r.Int("stage_achieve" + (i + 1)) == 1 && Int(row, "stage_mission" + (i + 1) + "_code") > 0)
                    cleared.Achieves[i] = 1;
            Dictionary<string, object> reward = StageReward(c, row, out string given);
            _log.WriteLine("game server: character " + c.Seq + " cleared stage " + stage + (first ? " (first clear)" : "") + ": " + given
                           + ", stamina " + c.Stamina);
            var data = StageData(cleared);
            foreach (var pair in StaminaData(c)) data[pair.Key] = pair.Value;
            data["clear_gold"] = reward["clear_gold"];
            data["drop_item"] = reward["drop_item"];
            return data;
        }

        /// <summary> A clear's reward (the stage row's gold, exp and drops) given to the character, as the clear's reply
        /// names it: clear_gold, clear_xp and drop_item. </summary>
        Dictionary<string, object> StageReward(GameCharacter c, DataRow row, out string given)
        {
            int gold = Int(row, "clear_gold"), exp = Int(row, "clear_xp");
            c.Gold += gold;
            GainExp(c, exp);
            // Each drop in the list of its kind (item table sort_type 1-4), as StageProtocol.SetRewardItems files them.
            var drops = Map("item_add", Map());
            int count = 0;
            for (int n = 1; row.Table.Columns.Contains("drop_item" + n + "_code"); n++)
            {
                int code = Int(row, "drop_item" + n + "_code");
                if (code <= 0) continue;
                Merge(drops, Changed(Give(c, code, 1)));
                count++;
            }
            given = "gold +" + gold + ", exp +" + exp + " (level " + Level(c) + "), " + count + " item(s)";
            return Map("clear_gold", gold, "clear_xp", Map("normal", exp), "drop_item", Map("item", drops["item_add"]));
        }

        /// <summary> A revive in the stage being played (UIRevivePopup): free while the VIP row's free_revival lasts, else
        /// for the gems of the stage row's rebirth{n}_price_gem (the third price for every later one), which the user
        /// must hold. </summary>
        object Revive(Request r)
        {
            GameCharacter c = PlayingCharacter(r);
            Account account = r.LoggedIn.Account;
            int stage = r.Int("stage_code");
            if (stage != c.PlayingStage) throw new CommandError((ServerError)NotPlaying, "stage " + stage + " is not being played");
            DataRow vip = VipRow(account);
            if (vip != null && c.FreeRevives < Int(vip, "free_revival"))
                c.FreeRevives++;
            else
            {
                int price = Int(StageRow(stage), "rebirth" + Math.Min(c.Revives - c.FreeRevives + 1, 3) + "_price_gem");
                if (account.Cash < price)
                    throw new CommandError((ServerError)NotEnoughGems, "revive costs " + price + " gems, the user has " + account.Cash);
                account.Cash -= price;
            }
            c.Revives++;
            _log.WriteLine("game server: character " + c.Seq + " revived in stage " + stage + ", gems " + account.Cash);
            return Map("dungeon_revival_count", c.Revives - c.FreeRevives, "free_revival_count", c.FreeRevives, "cash", account.Cash);
        }

        /// <summary> Exp gained, and the level it reaches: a level's accumulate_xp (table 31) is the exp that passes it,
        /// as Hero.LevelData reads it. </summary>
        void GainExp(GameCharacter c, int exp)
        {
            c.Exp += exp;
            while (_tables.Tables["31"].Rows.Find(c.LevelCode + 1) != null && c.Exp >= Int(_tables.Tables["31"].Rows.Find(c.LevelCode), "accumulate_xp"))
                c.LevelCode++;
        }


        DataRow StageRow(int stage)
            => _tables.Tables["61"]?.Rows.Find(stage) ?? throw new CommandError(ServerError.BadRequest, "no stage " + stage);


        /// <summary> Open: the first stage, one cleared, or a next stage (next_stage1/2_code) of one cleared. </summary>
        bool IsOpen(GameCharacter c, int stage)
        {
            if (stage == FirstStage || c.Stages.ContainsKey(stage)) return true;
            foreach (int cleared in c.Stages.Keys)
            {
                DataRow row = StageRow(cleared);
                if (Int(row, "next_stage1_code") == stage || Int(row, "next_stage2_code") == stage) return true;
            }
            return false;
        }

        int StaminaMax(GameCharacter c) => Int(_tables.Tables["31"].Rows.Find(c.LevelCode), "stamina_max");

        /// <summary> Seconds a stamina point takes to recharge (table 80, as the game reads it at login). </summary>
        int RechargeSeconds => Math.Max(1, Convert.ToInt32(Setting(800401006)));

        /// <summary> The stamina now: a point recharged every RechargeSeconds while below the level's limit. </summary>
        int StaminaOf(GameCharacter c)
        {
            DateTime now = DateTime.UtcNow;
            if (c.Stamina < 0) c.Stamina = StaminaMax(c);
            if (c.Stamina >= StaminaMax(c)) c.StaminaSince = now;
            int points = (int)((now - c.StaminaSince).TotalSeconds / RechargeSeconds);
            if (points > 0)
            {
                c.Stamina = Math.Min(StaminaMax(c), c.Stamina + points);
                c.StaminaSince = c.StaminaSince.AddSeconds(points * RechargeSeconds);
            }
            return c.Stamina;
        }

        /// <summary> The stamina as StaminaInfo.SetParseData reads it: the count and the seconds to the next point; the
        /// stamina potions and friends gave is in the count, so no bonus stands apart. </summary>
        Dictionary<string, object> StaminaData(GameCharacter c)
        {
            int stamina = StaminaOf(c);
            int remain = RechargeSeconds - (int)(DateTime.UtcNow - c.StaminaSince).TotalSeconds;
            return Map("bonus_stamina", 0, "current_stamina", stamina, "recharge_remain_stamina", remain);
        }

        /// <summary> The areas and stages cleared, as CharacterProtocol.ReceiveInformStagesData reads them. </summary>
        static Dictionary<string, object> StagesData(GameCharacter c)
        {
            var areas = new SortedDictionary<int, int>();
            var stages = new ArrayList();
            foreach (ClearedStage s in c.Stages.Values)
            {
                areas[s.AreaCode] = (areas.TryGetValue(s.AreaCode, out int n) ? n : 0) + s.Achieves[0] + s.Achieves[1] + s.Achieves[2];
                stages.Add(StageData(s));
            }
            var areaInfo = new ArrayList();
            foreach (var area in areas)
            {
                c.AreaRewards.TryGetValue(area.Key, out bool[] taken);
                areaInfo.Add(Map("clear_area_code", area.Key, "area_achieve_count", area.Value, "area_reward1", taken?[0] == true ? 1 : 0,
                                 "area_reward2", taken?[1] == true ? 1 : 0, "area_reward3", taken?[2] == true ? 1 : 0));
            }
            return Map("area_info", areaInfo, "stage_info", stages, "stage_event", new ArrayList());
        }

        static Dictionary<string, object> StageData(ClearedStage s) => Map(
            "stage_code", s.Code, "area_code", s.AreaCode, "stage_play_count", s.PlayCount,
            "stage_achieve1", s.Achieves[0], "stage_achieve2", s.Achieves[1], "stage_achieve3", s.Achieves[2]);
    }
}
