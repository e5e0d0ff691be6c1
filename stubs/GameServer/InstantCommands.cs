// Stand-in for the game's server: instant clears (Stage.InstantStage, UIStageInstant, InstantStageTicket) and their
// tickets (Stage.BuyInstantTicket). A stage the character has cleared with all three stars and whose row is skip_able
// is cleared at once for one ticket and the stage's stamina, giving the clear's gold, exp and drops. Tickets are
// bought with gems: table 80's rows 800870001 (the gems a purchase costs) and 800870002 (the tickets it gives), as
// often a day as the VIP row's dungeon_skip_max; each day the VIP row's dungeon_skip_refresh tickets are given.
using System;
using System.Collections.Generic;
using System.Data;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public int SkipTickets, SkipBought; // instant tickets held, and bought on SkipDay
        public DateTime SkipDay;
    }

    public sealed partial class GameService
    {
        public const int SkipPriceCode = 800870001, SkipCountCode = 800870002, NoTickets = 9110, NoPurchasesLeft = 9111;

        void AddInstantCommands()
        {
            On(Protocols.Stage.InstantStage, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int stage = r.Int("stage_code");
                DataRow row = StageRow(stage);
                if (Int(row, "skip_able") != 1 || !c.Stages.TryGetValue(stage, out ClearedStage cleared)
                    || cleared.Achieves[0] + cleared.Achieves[1] + cleared.Achieves[2] < 3)
                    throw new CommandError((ServerError)StageLocked, "stage " + stage + " is not cleared with three stars");
                DataRow vip = SkipDayOf(c, r.LoggedIn.Account);
                if (c.SkipTickets <= 0) throw new CommandError((ServerError)NoTickets, "character " + c.Seq + " holds no instant ticket");
                int stamina = Int(row, "need_stamina");
                if (StaminaOf(c) < stamina)
                    throw new CommandError((ServerError)NotEnoughStamina, "stamina " + c.Stamina + " < " + stamina);
                c.SkipTickets--;
                c.Stamina -= stamina;
                cleared.PlayCount++;
                c.ClearDays.Add(Today);
                Dictionary<string, object> data = StageReward(c, row, out string given);
                _log.WriteLine("game server: character " + c.Seq + " cleared stage " + stage + " at once: " + given + ", stamina "
                               + c.Stamina + ", tickets " + c.SkipTickets);
                foreach (var pair in StageData(cleared)) data[pair.Key] = pair.Value;
                foreach (var pair in StaminaData(c)) data[pair.Key] = pair.Value;
                foreach (var pair in SkipInfo(c, vip)) data[pair.Key] = pair.Value;
                return data;
            });
            On(Protocols.Stage.BuyInstantTicket, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                Account account = r.LoggedIn.Account;
                DataRow vip = SkipDayOf(c, account);
                int price = (int)Setting(SkipPriceCode), max = vip == null ? 0 : Int(vip, "dungeon_skip_max");
                if (c.SkipBought >= max)
                    throw new CommandError((ServerError)NoPurchasesLeft, "tickets bought " + c.SkipBought + " of " + max + " times today");
                if (account.Cash < price)
                    throw new CommandError((ServerError)NotEnoughGems, "tickets cost " + price + " gems, the user has " + account.Cash);
                account.Cash -= price;
                c.SkipBought++;
                c.SkipTickets += (int)Setting(SkipCountCode);
                _log.WriteLine("game server: character " + c.Seq + " bought " + (int)Setting(SkipCountCode) + " instant ticket(s) for " + price
                               + " gems (" + c.SkipBought + " of " + max + " today): tickets " + c.SkipTickets + ", gems " + account.Cash);
                Dictionary<string, object> data = SkipInfo(c, vip);
                data["cash"] = account.Cash;
                return data;
            });
        }

        /// <summary> The account's VIP row, the day's purchases counted from the server's day, and its tickets given. </summary>
        DataRow SkipDayOf(GameCharacter c, Account account)
        {
            DataRow vip = VipRow(account);
            if (c.SkipDay != DateTime.UtcNow.Date)
            {
                c.SkipDay = DateTime.UtcNow.Date;
                c.SkipBought = 0;
                c.SkipTickets += vip == null ? 0 : Int(vip, "dungeon_skip_refresh");
            }
            return vip;
        }

        /// <summary> The tickets as InstantStageTicket.Setup reads them: skip_info and skip_buy_info. </summary>
        Dictionary<string, object> SkipInfo(GameCharacter c, DataRow vip) => Map(
            "skip_info", Map("dungeon_skip_count", c.SkipTickets, "dungeon_skip_daily_chargy_count", vip == null ? 0 : Int(vip, "dungeon_skip_refresh"),
                             "dungeon_skip_daily_buy_count", c.SkipBought, "dungeon_skip_daily_buy_count_max", vip == null ? 0 : Int(vip, "dungeon_skip_max")),
            "skip_buy_info", Map("dungeon_skip_buy_gem", (int)Setting(SkipPriceCode), "dungeon_skip_buy_count", (int)Setting(SkipCountCode)));

        Dictionary<string, object> SkipInfo(GameCharacter c, Account account) => SkipInfo(c, SkipDayOf(c, account));

        /// <summary> The server's start stars (--start-stars): stages a new character has cleared with the stars of all the
        /// missions its row names, as a player earns them on a stage's level (the blank field level fails each stage as it
        /// clears, which drops its mission checks: StageController.StageFail). </summary>
        void GiveStartStars(GameCharacter c)
        {
            foreach (int stage in _settings.StartStars)
            {
                DataRow row = StageRow(stage);
                var cleared = c.Stages[stage] = new ClearedStage { Code = stage, AreaCode = Int(row, "area_code"), PlayCount = 1 };
                for (int i = 0; i < 3; i++) cleared.Achieves[i] = Int(row, "stage_mission" + (i + 1) + "_code") > 0 ? 1 : 0;
            }
        }
    }
}
