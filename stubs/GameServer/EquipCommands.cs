// Stand-in for the game's server: the crafting at the blacksmith that the bag's commands leave (ItemProtocol):
// the equipment level up and the option change. The level up checks that the item is the character's and
// levels up, that the story has opened it (ContentsExcuteManager.ComposeItem: stage 611010004 cleared) and
// that the gold and fairy powder can be paid, from the data tables (10 items, 11 grades, 80 the prices per
// point of exp), and raises the item's exp and level. An item's options are drawn when it is made, from its
// option groups by their rates (table 10 option_count, option_groupN_code/_rate; the group code is the option,
// table 85); the option change draws the unlocked ones again for option change stones, one doubled for each
// lock, and the revert gives back the options before the last change. The transfer moves a material's enchant
// and level, where higher, and the options chosen to a piece of gear of the same part, for the material's
// grade's transfer marks (table 11; the missing ones paid at the mark's gem price, table 10) and gems for each
// option chosen (table 80), and uses the material up. An item is bought (Item.BuyItem: the option change's
// missing stones) at its table 10 price times the count.
// Alchemy makes the piece of gear a recipe of the hero's class names (table 21 get_equip_code, get_equip_info)
// for the recipe's fairy powder (price_powder; luxury fairy powder, price_ccoin, where that is 0). The evolve
// screen makes a missing evolve material from its recipe's ingredients (table 10 craft_material_itemN_code/_count),
// and the shards screen a piece of gear from its pieces the same way (the recipes it lists: table 17).
// Each answers as ItemProtocol reads it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class ServerItem
    {
        public int[] Options = new int[GameService.MaxOptions]; // item_option1..5: option codes (table 85), 0 for none
        public int[] OptionsBefore;                            // the options before the last change, for its revert
        public int OptionChangeCount;
    }

    public sealed partial class GameService
    {
        public const int MaxOptions = 5;                              // EquipmentItem.MaxOptionCount
        const int OptionChangeStone = 100310001;                      // EquipOptionChangeController.OPTION_CHANGE_MAT
        const int TransferMark = 100230002, TransferOptionGems = 800505401; // UIEquipTransfer.ITEM_TRANSFER; table 80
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

            // Draws the unlocked options of a piece of gear again (option1_lock..option5_lock) for its stones.
            On(Protocols.Item.OptionChange, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerItem item = OwnItem(c, r.Int("item_idx"));
                DataRow row = ItemRow(item.Code);
                bool[] locks = Enumerable.Range(1, MaxOptions).Select(i => r.Int("option" + i + "_lock") == 1).ToArray();
                int count = item.Options.Count(o => o > 0);
                int locked = Enumerable.Range(0, MaxOptions).Count(i => locks[i] && item.Options[i] > 0);
                if (Int(row, "sort_type") != EquipSortType || count == 0 || locked >= count)
                    throw new CommandError(ItemRefused, "item " + item.Seq + " has no option to change");
                int stones = 1 << locked;
                if (HeldCount(c, OptionChangeStone) < stones)
                    throw new CommandError(ItemRefused, "the change needs " + stones + " option change stone(s)");
                var reply = TakeItems(c, OptionChangeStone, stones);
                item.OptionsBefore = (int[])item.Options.Clone();
                for (int i = 0; i < MaxOptions; i++)
                    if (item.Options[i] > 0 && !locks[i]) item.Options[i] = DrawOption(row);
                item.OptionChangeCount++;
                Merge(reply, Changed(item));
                _log.WriteLine("game server: character " + c.Seq + " changed the options of item " + item.Seq + " (" + item.Code + ") from "
                               + string.Join(",", item.OptionsBefore.Where(o => o > 0)) + " to " + string.Join(",", item.Options.Where(o => o > 0))
                               + " (" + locked + " locked) for " + stones + " stone(s)");
                return reply;
            });

            // Buys a count of an item (Item: [serial, code, count, options...]) at its table 10 gold and gem price
            // (ItemTableInfo.PriceGold, PriceGem); the option change buys its missing stones so.
            On(Protocols.Item.BuyItem, r =>
            {
                Session session = Playing(r);
                GameCharacter c = _state.Character(session.CharacterSeq);
                var bought = (r.Has("Item") ? r.Fields["Item"] as ArrayList : null) ?? throw new CommandError(ServerError.BadRequest, "no Item");
                int code = bought.Count > 2 ? Convert.ToInt32(bought[1]) : 0, count = bought.Count > 2 ? Convert.ToInt32(bought[2]) : 0;
                int gold = MaterialPrice(code, "price_gold") * count, gems = MaterialPrice(code, "price_gem") * count;
                if (count <= 0 || gold + gems <= 0)
                    throw new CommandError(ItemRefused, "item " + code + " is not sold");
                if (c.Gold < gold || session.Account.Cash < gems)
                    throw new CommandError(NotEnoughMoney, count + " of item " + code + " cost " + gold + " gold and " + gems + " gems");
                c.Gold -= gold;
                session.Account.Cash -= gems;
                ServerItem item = Give(c, code, count);
                var reply = Changed(item);
                reply["gold"] = c.Gold;
                reply["cash"] = session.Account.Cash;
                _log.WriteLine("game server: character " + c.Seq + " bought " + count + " of item " + code + " for " + gold + " gold and " + gems + " gems; "
                               + item.Count + " held, gold " + c.Gold + ", gems " + session.Account.Cash);
                return reply;
            });

            // Gives back the options a piece of gear had before its last change.
            On(Protocols.Item.OptionChangeRevert, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerItem item = OwnItem(c, r.Int("item_idx"));
                if (item.OptionsBefore == null)
                    throw new CommandError(ItemRefused, "item " + item.Seq + " has no option change to revert");
                item.Options = item.OptionsBefore;
                item.OptionsBefore = null;
                _log.WriteLine("game server: character " + c.Seq + " reverted the options of item " + item.Seq + " (" + item.Code + ") to " + string.Join(",", item.Options.Where(o => o > 0)));
                return Changed(item);
            });

            // Transfers a material's enchant and level (where higher) and its chosen options (options: a 0/1 flag
            // for each of its option slots) to a piece of gear of the same part; the material is used up.
            On(Protocols.Item.Transfer, r =>
            {
                Session session = Playing(r);
                GameCharacter c = _state.Character(session.CharacterSeq);
                ServerItem material = OwnItem(c, r.Int("material_item_idx")), target = OwnItem(c, r.Int("target_item_idx"));
                DataRow materialRow = ItemRow(material.Code), targetRow = ItemRow(target.Code);
                if (material == target || material.Equipped || Int(materialRow, "sort_type") != EquipSortType || Int(targetRow, "sort_type") != EquipSortType
                    || Int(materialRow, "item_parts_code") != Int(targetRow, "item_parts_code"))
                    throw new CommandError(ItemRefused, "no transfer from item " + material.Seq + " to item " + target.Seq);
                var flags = (r.Has("options") ? r.Fields["options"] as ArrayList : null) ?? new ArrayList();
                var chosen = Enumerable.Range(0, Math.Min(flags.Count, MaxOptions))
                    .Where(i => Convert.ToInt32(flags[i]) == 1 && material.Options[i] > 0).Select(i => material.Options[i]).ToList();
                if (chosen.Count > target.Options.Count(o => o > 0))
                    throw new CommandError(ItemRefused, chosen.Count + " options chosen for item " + target.Seq);
                int marks = Int(Row(Int(materialRow, "item_grade_code")), "transfer_item_count");
                int missing = Math.Max(marks - HeldCount(c, TransferMark), 0), markGems = missing * MaterialPrice(TransferMark, "price_gem");
                if (missing > 0 && markGems <= 0)
                    throw new CommandError(ItemRefused, "the transfer needs " + marks + " transfer mark(s)");
                int gems = chosen.Count * (int)Setting(TransferOptionGems) + markGems;
                if (session.Account.Cash < gems)
                    throw new CommandError(NotEnoughMoney, "the options chosen and " + missing + " missing mark(s) cost " + gems + " gems");
                session.Account.Cash -= gems;
                var reply = TakeItems(c, TransferMark, marks - missing);
                if (material.EnchantCode > target.EnchantCode) target.EnchantCode = material.EnchantCode;
                if (material.Level > target.Level || material.Level == target.Level && material.Exp > target.Exp)
                {
                    target.Level = material.Level;
                    target.Exp = material.Exp;
                }
                for (int i = 0; i < chosen.Count; i++) target.Options[i] = chosen[i];
                Merge(reply, TakeItem(c, material, material.Count));
                Merge(reply, Changed(target));
                reply["cash"] = session.Account.Cash;
                _log.WriteLine("game server: character " + c.Seq + " transferred item " + material.Seq + " (" + material.Code + ") to item " + target.Seq
                               + ": +" + (target.EnchantCode - FirstEnchantCode) + ", level " + target.Level + ", options " + string.Join(",", target.Options.Where(o => o > 0))
                               + "; spent " + (marks - missing) + " mark(s) and " + gems + " gems (" + markGems + " for " + missing + " missing mark(s)); gems " + session.Account.Cash);
                return reply;
            });

            // Makes by alchemy the piece of gear the request names (Item: [seq, code, parts, amount, options...]): the
            // recipe of the hero's class that is offered and makes it sets the price and the options (drawn from its
            // option groups, as Give draws any new piece's; replaced by the info row's where the recipe names one).
            On(Protocols.Item.AlchemyItem, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var made = (r.Has("Item") ? r.Fields["Item"] as ArrayList : null)?.OfType<ArrayList>().FirstOrDefault();
                int code = made != null && made.Count > 1 ? Convert.ToInt32(made[1]) : 0;
                DataRow recipe = Rows("21").FirstOrDefault(row => Int(row, "get_equip_code") == code && Int(row, "buy_able") == 1
                                                                  && Int(row, "need_cha_class_code") == c.ClassCode)
                                 ?? throw new CommandError(ItemRefused, "no alchemy recipe makes item " + code);
                int powder = Int(recipe, "price_powder"), premium = powder > 0 ? 0 : Int(recipe, "price_ccoin");
                if (c.Powder < powder || c.PremiumPowder < premium)
                    throw new CommandError(NotEnoughMoney, "recipe " + Int(recipe, "code") + " costs " + powder + " fairy powder and " + premium + " luxury fairy powder");
                c.Powder -= powder;
                c.PremiumPowder -= premium;
                ServerItem item = Give(c, code, Math.Max(Int(recipe, "get_item_count"), 1));
                int info = Int(recipe, "get_equip_info");
                if (info > 0) // fixed options: the info row's option1_code..option5_code (ItemManager.GetFixedItemInfo)
                    for (int i = 0; i < MaxOptions; i++) item.Options[i] = Int(Row(info), "option" + (i + 1) + "_code");
                var reply = Changed(item);
                reply["fairy_powder"] = c.Powder;
                reply["luxury_fairy_powder"] = c.PremiumPowder;
                _log.WriteLine("game server: character " + c.Seq + " made item " + item.Seq + " (" + code + ") by alchemy, recipe " + Int(recipe, "code")
                               + ", options [" + string.Join(",", item.Options.Where(o => o > 0)) + "]; spent " + powder + " fairy powder and " + premium
                               + " luxury fairy powder; powder " + c.Powder);
                return reply;
            });

            // Makes an evolve material on the evolve screen (UIEquipEvolve.CreateAndMove) from its recipe (table 10
            // craft_material_itemN_code/_count), the ingredients held in the bag taken; answered as the items changed.
            On(Protocols.Item.EvolveMatarialCreate, r => MakeFromIngredients(PlayingCharacter(r), r.Int("item_code"), "evolve material", out _));
            // The shards screen (UIPieceProducedItemSlotChild) makes a piece of gear from the pieces its recipe
            // names; the new item's serial opens the result popup (ItemProtocol.ReceivePieceProducedItem).
            On(Protocols.Item.PieceProducedItem, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var reply = MakeFromIngredients(c, r.Int("item_code"), "piece of gear", out ServerItem made);
                reply["serial_code"] = made.Seq.ToString();
                return reply;
            });
        }

        /// <summary> An item made from its recipe's ingredients (table 10 craft_material_itemN_code/_count, up to the
        /// first empty slot, as ItemTableInfo.CraftMaterialItemCount reads them), the unworn ones held; the items
        /// changed, as ItemManager.ParseUpdateItemData reads them. </summary>
        Dictionary<string, object> MakeFromIngredients(GameCharacter c, int code, string what, out ServerItem made)
        {
            DataRow row = ItemRow(code);
            var ingredients = Enumerable.Range(1, 3).Select(i => (Code: Int(row, "craft_material_item" + i + "_code"), Count: Int(row, "craft_material_item" + i + "_count")))
                .TakeWhile(m => m.Code > 0).ToList();
            if (ingredients.Count == 0)
                throw new CommandError(ItemRefused, "item " + code + " is not made from ingredients");
            if (ingredients.Any(m => HeldCount(c, m.Code) < m.Count))
                throw new CommandError(ItemRefused, "item " + code + " needs " + string.Join(", ", ingredients.Select(m => m.Count + " of " + m.Code)));
            var reply = Map();
            foreach (var (ingredient, count) in ingredients) Merge(reply, TakeItems(c, ingredient, count));
            made = Give(c, code, 1);
            Merge(reply, Changed(made));
            _log.WriteLine("game server: character " + c.Seq + " made " + what + " " + code + " (" + made.Count + " held) from "
                           + string.Join(", ", ingredients.Select(m => m.Count + " of " + m.Code)) + "; left: "
                           + string.Join(", ", ingredients.Select(m => m.Code + " x" + HeldCount(c, m.Code))));
            return reply;
        }

        /// <summary> A new piece of gear's options: option_count of them, each drawn from its option groups. </summary>
        ServerItem DrawOptions(ServerItem item)
        {
            DataRow row = ItemRow(item.Code);
            int count = row.Table.Columns.Contains("option_count") ? Math.Min(Int(row, "option_count"), MaxOptions) : 0;
            for (int i = 0; i < count; i++) item.Options[i] = DrawOption(row);
            return item;
        }

        /// <summary> One option drawn from an item's option groups by their rates (option_groupN_code, option_groupN_rate). </summary>
        int DrawOption(DataRow row)
        {
            var groups = Enumerable.Range(1, MaxOptions).Where(i => row.Table.Columns.Contains("option_group" + i + "_code"))
                .Select(i => (Code: Int(row, "option_group" + i + "_code"), Rate: Int(row, "option_group" + i + "_rate")))
                .Where(g => g.Code > 0 && g.Rate > 0).ToList();
            int pick = _itemRandom.Next(Math.Max(groups.Sum(g => g.Rate), 1));
            foreach (var (code, rate) in groups)
            {
                if (pick < rate) return code;
                pick -= rate;
            }
            return 0;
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
