// Stand-in for the game's server: the crafting at the blacksmith that the bag's part leaves (ItemProtocol):
// the equipment level up. It checks that the item is the character's and levels up, that the story has
// opened it (ContentsExcuteManager.ComposeItem: stage 611010004 cleared) and that the gold and fairy powder
// can be paid, from the data tables (10 items, 11 grades, 80 the prices per point of exp), raises the
// item's exp and level and answers as ItemProtocol reads it.
using System;
using System.Data;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameService
    {
        const int LevelUpOpenStage = 611010004;                          // ContentsExcuteManager.ComposeItem
        const int LevelUpGoldRatio = 800505103, LevelUpPowderRatio = 800505104; // table 80: per point of item exp
        const int LevelUpOne = 1, LevelUpTen = 2, LevelUpMax = 3;       // UIEquipLevelUp.ComposeLevelType + 1

        void AddEquipCommands()
        {
            // Levels up a piece of gear: one level, ten, or as much as the gold and powder pay for, no further
            // than the hero's level (ItemTableInfo.MaxLevel); each point of exp costs the table's gold and powder.
            On(Protocols.Item.EquipLevelup, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerItem item = OwnItem(c, r.Int("item_idx"));
                DataRow row = ItemRow(item.Code);
                if (!c.Stages.ContainsKey(LevelUpOpenStage))
                    throw new CommandError(ItemRefused, "level up opens after stage " + LevelUpOpenStage);
                int maxLevel = Level(c);
                if (Int(row, "sort_type") != EquipSortType || Int(row, "levelup_able") != 1 || item.Level >= maxLevel)
                    throw new CommandError(ItemRefused, "item " + item.Seq + " cannot be levelled up");
                int perLevel = Math.Max(Int(Row(Int(row, "item_grade_code")), "levelup_exp_value"), 1);
                int goldRatio = (int)Setting(LevelUpGoldRatio), powderRatio = (int)Setting(LevelUpPowderRatio);
                int maxExp = Math.Max(LevelUpExp(perLevel, maxLevel) - item.Exp, 0);
                int type = r.Int("levelup_type");
                int exp = type == LevelUpOne ? LevelUpExp(perLevel, Math.Min(item.Level + 1, maxLevel)) - item.Exp
                        : type == LevelUpTen ? LevelUpExp(perLevel, Math.Min(item.Level + 10, maxLevel)) - item.Exp
                        : type == LevelUpMax ? Math.Min(c.Gold / goldRatio, c.Powder / powderRatio)
                        : throw new CommandError(ServerError.BadRequest, "level up type " + type);
                exp = Math.Min(exp, maxExp);
                int gold = exp * goldRatio, powder = exp * powderRatio;
                if (exp <= 0 || c.Gold < gold || c.Powder < powder)
                    throw new CommandError(NotEnoughMoney, exp + " exp cost " + gold + " gold and " + powder + " fairy powder");
                c.Gold -= gold;
                c.Powder -= powder;
                int before = item.Level;
                item.Exp += exp;
                while (item.Level < maxLevel && item.Exp >= LevelUpExp(perLevel, item.Level + 1)) item.Level++;
                var reply = Changed(item);
                reply["gold"] = c.Gold;
                reply["fairy_powder"] = c.Powder;
                _log.WriteLine("game server: character " + c.Seq + " levelled up item " + item.Seq + " (" + item.Code + ") from level " + before + " to " + item.Level
                               + " (exp " + item.Exp + "); spent " + gold + " gold and " + powder + " fairy powder; gold " + c.Gold + ", powder " + c.Powder);
                return reply;
            });
        }

        /// <summary> The item exp at which a level starts: level k to k + 1 needs the grade's exp times k (EquipmentItem.AccumulateExp). </summary>
        static int LevelUpExp(int perLevel, int level)
        {
            int sum = 0;
            for (int k = 1; k < level; ++k) sum += perLevel * k;
            return sum;
        }
    }
}
