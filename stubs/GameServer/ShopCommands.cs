// Stand-in for the game's server: the cash shop (ShopProtocol). The products are the table 25 rows of the
// asked product type; a box is drawn here from its table 14 item set (the row's get_code_<class>) once its
// gem or gold price is paid. Real-money products are sold only against a store's receipt, which the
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
        public bool StartGemsGiven;   // the server's start gems (--start-gems) are given once, at the first login
    }

    public sealed partial class GameCharacter
    {
        public int EquipMileage;      // shop_equip_mileage: what the equipment boxes have gathered (InGamePurchaseManager)
    }

    public sealed partial class GameService
    {
        /// <summary> The price is more than the character holds (the client shows the error code). </summary>
        public const ServerError NotEnoughMoney = (ServerError)9101;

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
                    if (Convert.ToInt32(row["code"]) / 100000 == 2500 + type && Convert.ToInt32(row["buy_able"]) == 1)
                        products.Add(RowData(row));
                return Map("product_type", type, "lists", products);
            });
            // The free gacha tickets and their timers (ShopProtocol.parseGachaInfo): the server gives none.
            On(Protocols.Shop.ShopItemStatusList, r => { Playing(r); return new ArrayList(); });
            On(Protocols.Shop.BuyShopItem, BuyShopItem);
        }

        /// <summary> A box drawn: the price paid, then gacha_count items of the box's set, as ReceivePurchaseShopItem reads them. </summary>
        object BuyShopItem(Request r)
        {
            Session session = Playing(r);
            GameCharacter c = _state.Character(session.CharacterSeq);
            int code = r.Int("Gacha"), amount = Math.Max(1, r.Int("Amount"));
            DataRow row = _tables.Tables["25"].Rows.Find(code);
            if (row == null || Convert.ToInt32(row["buy_able"]) != 1 || Int(row, "gacha_count") <= 0)
                throw new CommandError(ServerError.BadRequest, "no box " + code);
            if (r.Int("IsFree") != 0)
                throw new CommandError(ServerError.BadRequest, "no free draw is due");
            DataRow box = _tables.Tables["14"].Rows.Find(Int(row, ClassRewardColumns[c.ClassCode - 300000001]));
            if (box == null)
                throw new CommandError(ServerError.BadRequest, "box " + code + " holds no item set");
            int gems = Int(row, "price_gem") * amount, gold = Int(row, "price_gold") * amount;
            lock (_state)
            {
                if (session.Account.Cash < gems || c.Gold < gold)
                    throw new CommandError(NotEnoughMoney, "price " + gems + " gems, " + gold + " gold; held " + session.Account.Cash + " gems, " + c.Gold + " gold");
                session.Account.Cash -= gems;
                c.Gold -= gold;
                c.EquipMileage += Int(row, "get_gacha_mileage") * amount;
            }
            var set = new List<int>();
            for (int i = 1; i <= 10; i++)
                if (Int(box, "item" + i + "_code") > 0) set.Add(Int(box, "item" + i + "_code"));
            var items = new ArrayList();
            for (int i = 0; i < Int(row, "gacha_count") * amount; i++)
            {
                ServerItem item = _state.GiveItem(c, set[_draws.Next(set.Count)]);
                _log.WriteLine("game server: box " + code + " drew item " + item.Code + " (item_seq " + item.Seq + ") for character " + c.Seq);
                items.Add(ItemData(item));
            }
            return Map("tableCode", code, "IsPiece", 0, "item_inven", items, "gem", session.Account.Cash, "gold", c.Gold, "shop_equip_mileage", c.EquipMileage);
        }

        /// <summary> An account's start gems, at its first login, when the server is set to give them (off by default). </summary>
        void GiveStartGems(Account account)
        {
            if (account.StartGemsGiven) return;
            account.StartGemsGiven = true;
            account.Cash += _settings.StartGems;
        }

        static int Int(DataRow row, string column)
            => row.Table.Columns.Contains(column) && row[column] != DBNull.Value ? (int)Convert.ToDouble(row[column]) : 0;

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
