// Stand-in for the game's server: the bag and the character window (ItemProtocol): equip, sell, use,
// box opening (and its keys bought), growing the bag, and the crafting at the blacksmith (enchant,
// evolve, extract). Each command checks that the items are the character's and that the price can be
// paid, from the data tables (10 items, 22 inventory pages, 81 enchant levels), changes the
// character's state and answers as ItemProtocol reads it: the items changed ("item_add" by inventory
// block, "item_remove" serials) and the currencies.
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
        public int EnchantCode = GameService.FirstEnchantCode; // table 81: the item's enchant level row
    }

    public sealed partial class Account
    {
        public bool StartGemsGiven; // the server's start gems are given once, at the account's first login
    }

    public sealed partial class GameCharacter
    {
        public readonly Dictionary<int, int> InventoryPages = new Dictionary<int, int>(); // bag kind (2201..2204) -> last open page (table 22 code)
    }

    public sealed partial class GameService
    {
        public const int FirstEnchantCode = 810110001; // ItemTableInfo.BeginEnchantTableCode: enchant level 0
        const int EquipSortType = 1;
        const int UseStaminaCharge = 1, UseOpenBox = 8; // Constants.ConsumableType
        // Refusals of this part (the client shows any nonzero result as a failed request).
        const ServerError ItemRefused = (ServerError)9701, NotEnoughMoney = (ServerError)9702;

        readonly Random _itemRandom = new Random();

        /// <summary> The first page of each bag category (CharacterInventory.SetInvenCode) and the login field naming its open page. </summary>
        static readonly (int Kind, string Field)[] InventoryKinds =
        {
            (220110001, "euqip_inven_value"), (220410001, "equip_piece_inven_value"),
            (220210001, "resource_inven_value"), (220310001, "consumable_inven_value"),
        };

        /// <summary> The item blocks of a reply by sort type (ItemManager.InvenNames: categories 1 to 4). </summary>
        static readonly string[] InventoryBlocks = { "item_inven", "piece_inven", "material_inven", "consumable_inven" };

        void AddInventoryCommands()
        {
            // Equips a bag item; the item worn on the same part goes back to the bag.
            On(Protocols.Item.CharacterEquipChange, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerItem item = OwnItem(c, r.Int("item_idx"));
                DataRow row = ItemRow(item.Code);
                if (Int(row, "sort_type") != EquipSortType || item.Equipped)
                    throw new CommandError(ServerError.BadRequest, "item " + item.Seq + " is not equipment in the bag");
                if (Int(row, "need_cha_class_code") != c.ClassCode)
                    throw new CommandError(ServerError.BadRequest, "item " + item.Seq + " is not for class " + c.ClassCode);
                ServerItem worn = c.Items.FirstOrDefault(i => i.Equipped && Int(ItemRow(i.Code), "item_parts_code") == Int(row, "item_parts_code"));
                if (worn != null) worn.Equipped = false;
                item.Equipped = true;
                _log.WriteLine("game server: character " + c.Seq + " wears item " + item.Seq + " (" + item.Code + ")" + (worn == null ? "" : ", item " + worn.Seq + " back in the bag"));
                return Map("item_equip", worn == null ? string.Empty : worn.Seq.ToString(), "item_wearing", item.Seq.ToString());
            });

            // Sells a count of a bag item for its table price (sell_price_gold each); worn gear is not sold.
            On(Protocols.Item.Sell, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerItem item = OwnItem(c, r.Int("item_idx"));
                int count = r.Int("item_count");
                DataRow row = ItemRow(item.Code);
                if (item.Equipped || Int(row, "sell_able") != 1)
                    throw new CommandError(ItemRefused, "item " + item.Seq + " cannot be sold");
                if (count <= 0 || count > item.Count)
                    throw new CommandError(ServerError.BadRequest, "count " + count + " of item " + item.Seq);
                int gold = Int(row, "sell_price_gold") * count;
                c.Gold += gold;
                var reply = TakeItem(c, item, count);
                reply["gold"] = c.Gold;
                _log.WriteLine("game server: character " + c.Seq + " sold " + count + " of item " + item.Seq + " (" + item.Code + ") for " + gold + " gold; gold " + c.Gold);
                return reply;
            });

            // Uses one consumable: a stamina potion adds its use_value to the stamina kept, past the level's limit too.
            On(Protocols.Item.Used, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerItem item = OwnItem(c, r.Int("item_idx"));
                DataRow row = ItemRow(item.Code);
                if (Int(row, "use_type") != UseStaminaCharge)
                    throw new CommandError(ItemRefused, "item " + item.Seq + " is not used this way");
                int stamina = (int)Convert.ToSingle(row["use_value"]);
                int before = StaminaOf(c);
                c.Stamina = before + stamina;
                var reply = TakeItem(c, item, 1);
                reply["bonus_stamina"] = stamina;
                _log.WriteLine("game server: character " + c.Seq + " used item " + item.Seq + " (" + item.Code + "): " + stamina + " stamina, stamina " + before + " -> " + c.Stamina);
                return reply;
            });

            // Opens a box: spends the keys its recipe names (evolve_material_item1_code: need_item1_code
            // -> get_item1_code, need_item1_count) and the box, and gives one item drawn from its contents.
            On(Protocols.Item.BoxOpenUse, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int boxCode = r.Int("item_code");
                ServerItem box = c.Items.FirstOrDefault(i => i.Code == boxCode && !i.Equipped)
                    ?? throw new CommandError(ItemRefused, "no box " + boxCode);
                DataRow boxRow = ItemRow(boxCode);
                if (Int(boxRow, "use_type") != UseOpenBox)
                    throw new CommandError(ItemRefused, "item " + boxCode + " is not a box");
                DataRow recipe = Row(Int(boxRow, "evolve_material_item1_code"));
                int keyCode = Int(Row(Int(recipe, "need_item1_code")), "get_item1_code");
                int keys = Int(recipe, "need_item1_count");
                var contents = Enumerable.Range(1, 10).Select(i => "get_item" + i + "_code")
                    .Where(col => boxRow.Table.Columns.Contains(col) && Int(boxRow, col) > 0).Select(col => Int(boxRow, col)).ToList();
                if (contents.Count == 0)
                    throw new CommandError(ItemRefused, "box " + boxCode + " holds nothing");
                // Keys too few are bought first, for the key's gold price (UIOpenBoxKeyBuyPopup sends the box alone).
                int shortfall = keys - HeldCount(c, keyCode);
                int price = shortfall * MaterialPrice(keyCode, "price_gold");
                if (shortfall > 0 && (price <= 0 || c.Gold < price))
                    throw new CommandError(NotEnoughMoney, shortfall + " key(s) " + keyCode + " cost " + price + " gold");
                if (shortfall > 0)
                {
                    c.Gold -= price;
                    Give(c, keyCode, shortfall);
                    _log.WriteLine("game server: character " + c.Seq + " bought " + shortfall + " key(s) " + keyCode + " for " + price + " gold; gold " + c.Gold);
                }
                var reply = TakeItems(c, keyCode, keys);
                Merge(reply, TakeItem(c, box, 1));
                int code = contents[_itemRandom.Next(contents.Count)];
                int count = Int(boxRow, "get_item_count");
                ServerItem got = Give(c, code, count);
                Merge(reply, Changed(got));
                _log.WriteLine("game server: character " + c.Seq + " opened box " + boxCode + " with " + keys + " key(s): " + count + " of " + code);
                return Map("property", Map("gold", c.Gold), "reward", Map("item", reply),
                           "display", Map("items", List(Map("item_code", code, "item_count", count))));
            });

            // Opens the next page of a bag category for its gem price (table 22 price_gem).
            On(Protocols.Item.AddInven, r =>
            {
                Session session = Playing(r);
                GameCharacter c = _state.Character(session.CharacterSeq);
                int next = r.Int("inven_kind");
                int kind = InventoryKinds.Select(k => k.Kind).FirstOrDefault(k => next > k && next / 10000 == k / 10000);
                DataRow row = _tables.Tables["22"]?.Rows.Find(next);
                if (kind == 0 || row == null || next != OpenPage(c, kind) + 1)
                    throw new CommandError(ServerError.BadRequest, "no next page " + next);
                int price = Int(row, "price_gem");
                if (session.Account.Cash < price)
                    throw new CommandError(NotEnoughMoney, "page " + next + " costs " + price + " gems");
                session.Account.Cash -= price;
                c.InventoryPages[kind] = next;
                _log.WriteLine("game server: character " + c.Seq + " opened bag page " + next + " for " + price + " gems; gems " + session.Account.Cash);
                return Map("inven_kind", next / 100000 % 10 * 10 + 1, "inven_code", next, "cash", session.Account.Cash);
            });

            // Enchants a piece of gear one level: spends the level's gold and enchant stones (table 81
            // price_gold, material_item_count; the stone of ItemTableInfo.UpgradeStoneIndex) and draws
            // success against the level's success_rate (per 10000).
            On(Protocols.Item.Enchant, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerItem item = OwnItem(c, r.Int("item_idx"));
                DataRow row = ItemRow(item.Code);
                DataRow level = Row(item.EnchantCode);
                int next = item.EnchantCode + 1;
                if (Int(row, "sort_type") != EquipSortType || Int(row, "enchant_able") != 1 || _tables.Tables["81"].Rows.Find(next) == null)
                    throw new CommandError(ItemRefused, "item " + item.Seq + " cannot be enchanted further");
                int gold = Int(level, "price_gold");
                if (c.Gold < gold)
                    throw new CommandError(NotEnoughMoney, "enchant costs " + gold + " gold");
                int stoneCode = (item.EnchantCode - FirstEnchantCode) / 5 + 100220003;
                int stones = Int(level, "material_item_count");
                if (HeldCount(c, stoneCode) < stones)
                    throw new CommandError(ItemRefused, "enchant needs " + stones + " of " + stoneCode);
                c.Gold -= gold;
                var reply = TakeItems(c, stoneCode, stones);
                bool success = _itemRandom.Next(10000) < Int(level, "success_rate");
                if (success) item.EnchantCode = next;
                Merge(reply, Changed(item));
                reply["enchant_result"] = success ? 1 : 0;
                reply["serial_code"] = item.Seq.ToString();
                reply["gold"] = c.Gold;
                _log.WriteLine("game server: character " + c.Seq + " enchant of item " + item.Seq + " (" + item.Code + ") " + (success ? "succeeded: +" : "failed: stays +")
                               + (item.EnchantCode - FirstEnchantCode) + "; spent " + gold + " gold and " + stones + " stone(s); gold " + c.Gold);
                return reply;
            });

            // Evolves a piece of gear into its evolve_item_code: spends the table's gold and hero coins
            // (evolve_price_gold, evolve_price_herocoin) and materials (evolve_material_itemN_code/_count);
            // the item keeps its serial, level and enchant.
            On(Protocols.Item.EquipEvolve, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerItem item = OwnItem(c, r.Int("item_idx"));
                DataRow row = ItemRow(item.Code);
                int next = Int(row, "evolve_item_code");
                if (Int(row, "sort_type") != EquipSortType || Int(row, "levelup_able") != 1 || next <= 0)
                    throw new CommandError(ItemRefused, "item " + item.Seq + " does not evolve");
                int gold = Int(row, "evolve_price_gold"), coins = Int(row, "evolve_price_herocoin");
                if (c.Gold < gold || c.HeroCoin < coins)
                    throw new CommandError(NotEnoughMoney, "evolve costs " + gold + " gold and " + coins + " hero coins");
                var materials = Enumerable.Range(1, 5).Select(i => (Code: Int(row, "evolve_material_item" + i + "_code"), Count: Int(row, "evolve_material_item" + i + "_count")))
                    .Where(m => m.Code > 0).ToList();
                if (materials.Any(m => HeldCount(c, m.Code) < m.Count))
                    throw new CommandError(ItemRefused, "evolve materials missing");
                c.Gold -= gold;
                c.HeroCoin -= coins;
                var reply = Map();
                foreach (var (code, count) in materials) Merge(reply, TakeItems(c, code, count));
                int before = item.Code;
                item.Code = next;
                Merge(reply, Changed(item));
                reply["serial_code"] = item.Seq.ToString();
                reply["gold"] = c.Gold;
                reply["hero_coin"] = c.HeroCoin;
                _log.WriteLine("game server: character " + c.Seq + " evolved item " + item.Seq + " from " + before + " to " + next + "; spent " + gold + " gold; gold " + c.Gold);
                return reply;
            });

            // Extracts (decomposes) bag gear: each piece is taken and gives its table's fairy powder
            // (get_powder); worn gear and gear that does not extract (extract_able) are refused.
            On(Protocols.Item.DecomposeItem, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var taken = ((r.Has("items") ? r.Fields["items"] : null) as ArrayList ?? new ArrayList()).Cast<Dictionary<string, object>>()
                    .Select(i => OwnItem(c, Convert.ToInt32(i["serial_code"]))).Distinct().ToList();
                if (taken.Count == 0 || taken.Any(i => !Extractable(i)))
                    throw new CommandError(ItemRefused, "items that cannot be extracted");
                return Extract(c, taken);
            });
        }

        bool Extractable(ServerItem item) => !item.Equipped && Int(ItemRow(item.Code), "extract_able") == 1;

        /// <summary> Extracts bag gear: each piece is taken for its table's fairy powder (get_powder); the reply
        /// as ItemProtocol reads an extract (the items removed, the powder held and the powder got). </summary>
        Dictionary<string, object> Extract(GameCharacter c, List<ServerItem> taken)
        {
            int powder = taken.Sum(i => Int(ItemRow(i.Code), "get_powder") * i.Count);
            c.Powder += powder;
            var reply = Map();
            foreach (ServerItem item in taken) Merge(reply, TakeItem(c, item, item.Count));
            reply["fairy_powder"] = c.Powder;
            reply["display"] = Map("items", new ArrayList(), "fairy_powder", powder);
            _log.WriteLine("game server: character " + c.Seq + " extracted " + string.Join(", ", taken.Select(i => "item " + i.Seq + " (" + i.Code + ")"))
                           + " for " + powder + " fairy powder; powder " + c.Powder);
            return reply;
        }

        /// <summary> The open page of each bag category, as InformLoginCharacter tells it. </summary>
        void AddInventoryPages(GameCharacter c, Dictionary<string, object> data)
        {
            foreach (var (kind, field) in InventoryKinds) data[field] = OpenPage(c, kind);
        }

        static int OpenPage(GameCharacter c, int kind) => c.InventoryPages.TryGetValue(kind, out int page) ? page : kind;

        /// <summary> A new character's start gold and items, when the server is set to give them (off by default). </summary>
        void GiveStartSet(GameCharacter c)
        {
            c.Gold += _settings.StartGold;
            foreach (var (code, count) in _settings.StartItems) Give(c, code, count);
        }

        /// <summary> An account's start gems, at its first login, when the server is set to give them (off by default). </summary>
        void GiveStartGems(Account account)
        {
            if (account.StartGemsGiven) return;
            account.StartGemsGiven = true;
            account.GiveFreeGems(_settings.StartGems);
        }

        /// <summary> Items of a code put in the bag: added to a held stack unless it is equipment, whose options are drawn. </summary>
        ServerItem Give(GameCharacter c, int code, int count)
        {
            ServerItem held = Int(ItemRow(code), "sort_type") == EquipSortType ? null : c.Items.FirstOrDefault(i => i.Code == code);
            if (held == null) return DrawOptions(_state.GiveItem(c, code, count));
            held.Count += count;
            return held;
        }

        /// <summary> An item's price (price_gold or price_gem), as ItemTableInfo.PriceGold and PriceGem read it: the
        /// price of its first material's need_item1_code row, or of the material itself. </summary>
        int MaterialPrice(int code, string column)
        {
            int material = Int(ItemRow(code), "evolve_material_item1_code");
            if (material <= 0) return 0;
            int need = Int(Row(material), "need_item1_code");
            return Int(Row(need > 0 ? need : material), column);
        }

        /// <summary> How many of a code the character holds in the bag, over all its stacks (worn gear left out). </summary>
        static int HeldCount(GameCharacter c, int code) => c.Items.Where(i => i.Code == code && !i.Equipped).Sum(i => i.Count);

        /// <summary> Takes a count of a code from the bag's stacks in turn (worn gear left out): the reply's changes. </summary>
        Dictionary<string, object> TakeItems(GameCharacter c, int code, int count)
        {
            var reply = Map();
            foreach (ServerItem item in c.Items.Where(i => i.Code == code && !i.Equipped).ToList())
            {
                if (count <= 0) break;
                int taken = Math.Min(count, item.Count);
                Merge(reply, TakeItem(c, item, taken));
                count -= taken;
            }
            return reply;
        }

        static ServerItem OwnItem(GameCharacter c, int seq)
            => c.Items.FirstOrDefault(i => i.Seq == seq) ?? throw new CommandError(ItemRefused, "character " + c.Seq + " holds no item " + seq);

        /// <summary> Takes a count of an item: the reply's change, the item removed when none is left. </summary>
        Dictionary<string, object> TakeItem(GameCharacter c, ServerItem item, int count)
        {
            item.Count -= count;
            if (item.Count > 0) return Changed(item);
            c.Items.Remove(item);
            return Map("item_remove", List(item.Seq.ToString()));
        }

        /// <summary> The items a character holds (ItemsData), each in the inventory block of its sort type. </summary>
        Dictionary<string, object> InventoryData(GameCharacter c)
        {
            var blocks = Map("item_inven", new ArrayList());
            foreach (var items in ItemsData(c).Cast<Dictionary<string, object>>().GroupBy(i => InventoryBlock((int)i["item_code"])))
                blocks[items.Key] = new ArrayList(items.ToList());
            return blocks;
        }

        /// <summary> An item's new state, in the inventory block of its sort type. </summary>
        Dictionary<string, object> Changed(ServerItem item)
            => Map("item_add", Map(InventoryBlock(item.Code), List(ItemData(item))));

        string InventoryBlock(int code)
        {
            int sortType = Int(ItemRow(code), "sort_type");
            return InventoryBlocks[sortType >= 1 && sortType <= InventoryBlocks.Length ? sortType - 1 : 2];
        }

        /// <summary> Joins two replies' item changes. </summary>
        static void Merge(Dictionary<string, object> into, Dictionary<string, object> from)
        {
            foreach (var kv in from)
            {
                if (!into.TryGetValue(kv.Key, out object have)) into[kv.Key] = kv.Value;
                else if (have is ArrayList list) list.AddRange((ArrayList)kv.Value);
                else foreach (var block in (Dictionary<string, object>)kv.Value)
                {
                    var blocks = (Dictionary<string, object>)have;
                    if (blocks.TryGetValue(block.Key, out object items)) ((ArrayList)items).AddRange((ArrayList)block.Value);
                    else blocks[block.Key] = block.Value;
                }
            }
        }

        DataRow ItemRow(int code) => _tables.Tables["10"]?.Rows.Find(code) ?? throw new CommandError(ServerError.BadRequest, "no item " + code);

        /// <summary> The row of a code in its table (the code's first two digits, as OBTARIX.DataTable finds it). </summary>
        DataRow Row(int code) => _tables.Tables[code.ToString().Substring(0, 2)]?.Rows.Find(code) ?? throw new CommandError(ServerError.BadRequest, "no row " + code);

    }
}
