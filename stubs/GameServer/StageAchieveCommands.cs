// Stand-in for the game's server: an area's achievement boxes (Character.RewardStageAchieve, UIWorldmap): a box opens
// when the stars of the area's cleared stages reach its table 60 reward{n}_need_count; its gems, gold and hero coins
// are given once.
using System.Collections.Generic;
using System.Data;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public readonly Dictionary<int, bool[]> AreaRewards = new Dictionary<int, bool[]>(); // the boxes taken, by area
    }

    public sealed partial class GameService
    {
        public const int BoxLocked = 9106, BoxTaken = 9107;

        void AddStageAchieveCommands()
        {
            On(Protocols.Character.RewardStageAchieve, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int area = r.Int("clear_area_code"), box = r.Int("area_reward");
                DataRow row = _tables.Tables["60"].Rows.Find(area);
                if (row == null || box < 1 || box > 3) throw new CommandError(ServerError.BadRequest, "no box " + box + " in area " + area);
                int stars = 0;
                foreach (ClearedStage s in c.Stages.Values)
                    if (s.AreaCode == area) stars += s.Achieves[0] + s.Achieves[1] + s.Achieves[2];
                string reward = "reward" + box + "_";
                if (stars < Int(row, reward + "need_count"))
                    throw new CommandError((ServerError)BoxLocked, "area " + area + " has " + stars + " stars, box " + box + " needs " + Int(row, reward + "need_count"));
                if (!c.AreaRewards.TryGetValue(area, out bool[] taken)) c.AreaRewards[area] = taken = new bool[3];
                if (taken[box - 1]) throw new CommandError((ServerError)BoxTaken, "box " + box + " of area " + area + " was taken");
                taken[box - 1] = true;
                Account account = r.LoggedIn.Account;
                account.GiveFreeGems(Int(row, reward + "gem"));
                c.Gold += Int(row, reward + "gold");
                c.HeroCoin += Int(row, reward + "herocoin");
                _log.WriteLine("game server: character " + c.Seq + " took box " + box + " of area " + area + " (" + stars + " stars): gems "
                               + account.Cash + ", gold " + c.Gold + ", hero coins " + c.HeroCoin);
                return Map("area_code", area, "area_reward1", taken[0] ? 1 : 0, "area_reward2", taken[1] ? 1 : 0, "area_reward3", taken[2] ? 1 : 0);
            });
        }
    }
}
