// Stand-in for the game's server: the cash shop (ShopProtocol). The products are the table 25 rows of the
// asked product type; once its gem or gold price is paid, a product gives its gold or item, or a box is drawn
// here from its table 14 set (the row's get_code_<class>: items, runes or pets). Real-money products are sold only against a store's receipt, which the
// billing stand-in never gives, so PayShopItem is not served.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class Account
    {
        public int BoughtGems;        // gems bought with money (PayShopItem, not served here: no store pays): the VIP count
        public readonly List<int> VipRewardsTaken = new List<int>(); // the VIP codes (table 39) whose special reward was taken
        public DateTime VipDailyDay;  // the day the VIP daily box was last bought (User.PurchaseVIP): once a day
    }

    public sealed partial class GameCharacter
    {
        public int EquipMileage;      // shop_equip_mileage: what the equipment boxes have gathered (InGamePurchaseManager)
    }

    public sealed partial class GameService
    {
        readonly Random _draws = new Random();
        static readonly string[] ClassRewardColumns = { "get_code_knight", "get_code_archer", "get_code_wizard", "get_code_hammerlin", "get_code_assassin" };

        void AddShopCommands()
        {
            // The products of a type (ProductListConstants.ProductType n: the codes 250n....).
            On(Protocols.Shop.ShopItemList, r =>
            {
                Playing(r);
                int type = r.Int("product_type");
                var products = new ArrayList();
                foreach (DataRow row in _tables.Tables["25"].Rows)
                    if (Int(row, "code") / 100000 == 2500 + type && Int(row, "buy_able") == 1)
                        products.Add(RowData(row));
                return Map("product_type", type, "lists", products);
            });
            // The free gacha tickets and their timers (ShopProtocol.parseGachaInfo): the server gives none.
            On(Protocols.Shop.ShopItemStatusList, r => { Playing(r); return new ArrayList(); });
            On(Protocols.Shop.BuyShopItem, BuyShopItem);
            // VIP (VipBenefitInfo): the level is the last table 39 row whose need_gem the gems bought reach.
            On(Protocols.User.InformVIP, r =>
            {
                Account account = Playing(r).Account;
                return Map("vip_code", VipCode(account), "lists", new ArrayList(account.VipRewardsTaken), "vip_exp", account.BoughtGems, "daily", account.VipDailyDay == Today);
            });
            On(Protocols.User.RewardSpecialVIP, RewardSpecialVip);
            On(Protocols.User.PurchaseVIP, PurchaseDailyVip);
        }

        /// <summary> A product bought: the price paid, then what it gives, as ReceivePurchaseShopItem reads it: gold (get_gold),
        /// an item (get_item1_code, get_item1_count a unit), or a box's gacha_count draws of its set, each an item, a rune or a pet's piece. </summary>
        object BuyShopItem(Request r)
        {
            Session session = Playing(r);
            GameCharacter c = _state.Character(session.CharacterSeq);
            int code = r.Int("Gacha"), amount = Math.Max(1, r.Int("Amount"));
            DataRow row = _tables.Tables["25"].Rows.Find(code);
            if (row == null || Int(row, "buy_able") != 1)
                throw new CommandError(ServerError.BadRequest, "no product " + code);
            if (r.Int("IsFree") != 0)
                throw new CommandError(ServerError.BadRequest, "no free draw is due");
            DataRow box = Int(row, "gacha_count") > 0 ? _tables.Tables["14"].Rows.Find(Int(row, ClassRewardColumns[c.ClassCode - 300000001])) : null;
            int getGold = Int(row, "get_gold") * amount, itemCode = Int(row, "get_item1_code");
            if (box == null && getGold <= 0 && itemCode <= 0)
                throw new CommandError(ServerError.BadRequest, "product " + code + " gives nothing");
            int gems = Int(row, "price_gem") * amount, gold = Int(row, "price_gold") * amount;
            lock (_state)
            {
                if (session.Account.Cash < gems || c.Gold < gold)
                    throw new CommandError(NotEnoughMoney, "price " + gems + " gems, " + gold + " gold; held " + session.Account.Cash + " gems, " + c.Gold + " gold");
                session.Account.Cash -= gems;
                c.Gold += getGold - gold;
                c.EquipMileage += Int(row, "get_gacha_mileage") * amount;
            }
            var reply = Map("tableCode", code, "IsPiece", 0);
            if (itemCode > 0)
                reply["item"] = Changed(Give(c, itemCode, Int(row, "get_item1_count") * amount));
            var set = new List<int>();
            for (int i = 1; box != null && i <= 10; i++)
                if (Int(box, "item" + i + "_code") > 0) set.Add(Int(box, "item" + i + "_code"));
            ArrayList items = new ArrayList(), runes = new ArrayList(), pets = new ArrayList();
            for (int i = 0; box != null && i < Int(row, "gacha_count") * amount; i++)
            {
                int drawn = set[_draws.Next(set.Count)];
                if (drawn / 10000000 == 35) // table 35: a rune
                {
                    ServerRune rune = _state.GiveRune(c, drawn);
                    _log.WriteLine("game server: box " + code + " drew rune " + rune.Code + " (idx " + rune.Seq + ") for character " + c.Seq);
                    runes.Add(RuneData(c, rune));
                }
                else if (drawn / 10000000 == 47) // table 47: a pet's piece
                {
                    ServerPet pet = _state.GivePetPieces(c, drawn, 1);
                    _log.WriteLine("game server: box " + code + " drew a piece of pet " + pet.Code + " (" + pet.Pieces + " held) for character " + c.Seq);
                    pets.Add(PetData(pet));
                }
                else
                {
                    ServerItem item = Give(c, drawn, 1);
                    _log.WriteLine("game server: box " + code + " drew item " + item.Code + " (item_seq " + item.Seq + ") for character " + c.Seq);
                    items.Add(ItemData(item));
                }
            }
            _log.WriteLine("game server: character " + c.Seq + " bought " + amount + " of product " + code + " for " + gems + " gems, " + gold + " gold; "
                           + session.Account.Cash + " gems, " + c.Gold + " gold left" + (itemCode > 0 ? "; " + HeldCount(c, itemCode) + " of item " + itemCode + " held" : ""));
            if (box != null) reply["item_inven"] = items;
            if (runes.Count > 0) reply["rune"] = runes;
            if (pets.Count > 0) reply["pets"] = reply["newpets"] = pets;
            foreach (var kv in Map("gem", session.Account.Cash, "gold", c.Gold, "shop_equip_mileage", c.EquipMileage))
                reply[kv.Key] = kv.Value;
            return reply;
        }

        /// <summary> The account's VIP row of table 39 (VipCode); none where the table is not shipped. </summary>
        DataRow VipRow(Account account) => _tables.Tables["39"]?.Rows.Find(VipCode(account));

        /// <summary> The account's VIP row (table 39): the highest whose need_gem the gems bought reach. </summary>
        int VipCode(Account account)
        {
            int code = VipBaseCode;
            foreach (DataRow row in _tables.Tables["39"].Rows)
                if (Int(row, "need_gem") <= account.BoughtGems) code = Math.Max(code, Int(row, "code"));
            return code;
        }

        const int VipBaseCode = 390010000; // VipBenefitInfo.DEF_VIP_CODE: no VIP level

        /// <summary> A reached level's special reward, once: its gems and items (special_reward_item1..4). </summary>
        object RewardSpecialVip(Request r)
        {
            Session session = Playing(r);
            GameCharacter c = _state.Character(session.CharacterSeq);
            int code = r.Int("vip_code");
            DataRow row = _tables.Tables["39"].Rows.Find(code);
            if (row == null || code > VipCode(session.Account))
                throw new CommandError(ServerError.BadRequest, "VIP level " + code + " not reached");
            var items = new ArrayList();
            lock (_state)
            {
                if (session.Account.VipRewardsTaken.Contains(code))
                    throw new CommandError(ServerError.BadRequest, "the special reward of " + code + " was taken");
                session.Account.VipRewardsTaken.Add(code);
                session.Account.GiveFreeGems(Int(row, "special_reward_gem"));
            }
            for (int i = 1; i <= 4; i++)
                if (Int(row, "special_reward_item" + i + "_code") > 0)
                    items.Add(ItemData(Give(c, Int(row, "special_reward_item" + i + "_code"), Math.Max(1, Int(row, "special_reward_item" + i + "_count")))));
            _log.WriteLine("game server: VIP " + code + " special reward taken by user " + session.Account.UserSeq + ": " + Int(row, "special_reward_gem") + " gems, " + items.Count + " items");
            return Map("cash", session.Account.Cash, "item", Map("item_inven", items));
        }

        /// <summary> The VIP level's daily box, once a day: its gem price (daily_buy_price_gem) taken, its items
        /// (daily_buy_item1..4) given, answered as UserProtocol.RecvDailyPurchase reads it. </summary>
        object PurchaseDailyVip(Request r)
        {
            Session session = Playing(r);
            GameCharacter c = _state.Character(session.CharacterSeq);
            DataRow row = VipRow(session.Account) ?? throw new CommandError(ServerError.BadRequest, "no VIP row");
            int price = Int(row, "daily_buy_price_gem");
            var items = Map();
            var given = new List<string>();
            lock (_state)
            {
                if (session.Account.VipDailyDay == Today)
                    throw new CommandError(ServerError.BadRequest, "the VIP daily box was bought today");
                if (session.Account.Cash < price)
                    throw new CommandError(NotEnoughMoney, "the VIP daily box costs " + price + " gems; held " + session.Account.Cash);
                session.Account.Cash -= price;
                session.Account.VipDailyDay = Today;
                for (int i = 1; i <= 4; i++)
                {
                    int code = Int(row, "daily_buy_item" + i + "_code"), count = Math.Max(1, Int(row, "daily_buy_item" + i + "_count"));
                    if (code <= 0) continue;
                    Merge(items, Changed(Give(c, code, count)));
                    given.Add(count + " of " + code);
                }
            }
            _log.WriteLine("game server: VIP " + Int(row, "code") + " daily box bought by user " + session.Account.UserSeq + " for " + price + " gems, "
                           + session.Account.Cash + " left: " + string.Join(", ", given));
            return Map("cash", session.Account.Cash, "item", items);
        }

        /// <summary> A table row's set values, by column name. </summary>
        static Dictionary<string, object> RowData(DataRow row)
        {
            var data = Map();
            foreach (DataColumn column in row.Table.Columns)
                if (row[column] != DBNull.Value) data[column.ColumnName] = row[column];
            return data;
        }
    }
}
