// Stand-in for the game's server: the daily shop (DalyShopProtocol), its six shops (DailyShopManager.eSHOP_TYPE).
// A shop's goods are table 25 rows of its shop_type: each day, and at each refresh, the character's shop offers
// one row of each group_type, drawn at random. A good is bought once for its price (price_money_value; no row
// names sale dates, so none is on sale) in the currency of price_money_type, and gives get_count of
// get_type (an item, get_code_<class>, or a currency the server keeps). A refresh costs gems (settings 800506t01
// and 800506t07 a refresh already made, t the shop's digit as DailyShopManager.GetRefreshGem reads them), as many
// a day as the VIP level's today_shop_refresh_count (table 39).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    /// <summary> A character's shop of one type on a day: the goods offered, those bought, the refreshes made. </summary>
    public sealed class DailyShop
    {
        public DateTime Day;
        public List<int> Goods = new List<int>();
        public readonly HashSet<int> Bought = new HashSet<int>(); // positions in Goods
        public int Renew;
    }

    public sealed partial class GameCharacter
    {
        public readonly Dictionary<int, DailyShop> DailyShops = new Dictionary<int, DailyShop>(); // shop type -> today's shop
    }

    public sealed partial class GameService
    {
        // The refresh price settings' shop digit, by shop type (DailyShopManager.GetRefreshGem: the guild's is 4, the friends' 5).
        static readonly int[] RefreshSettingDigit = { 0, 0, 1, 2, 3, 5, 4 };
        readonly Random _goodsRandom = new Random();

        void AddDailyShopCommands()
        {
            On(Protocols.DailyShop.Info, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                lock (c) return ShopData(r.LoggedIn, c, r.Int("type"));
            });
            On(Protocols.DailyShop.Buy, BuyGood);
            On(Protocols.DailyShop.Refresh, RefreshShop);
        }

        /// <summary> A character's shop of a type today; drawn anew on a new day. </summary>
        DailyShop ShopOf(GameCharacter c, int type)
        {
            if (type < 1 || type >= RefreshSettingDigit.Length)
                throw new CommandError(ServerError.BadRequest, "no shop type " + type);
            if (!c.DailyShops.TryGetValue(type, out DailyShop shop) || shop.Day != Today)
                c.DailyShops[type] = shop = new DailyShop { Day = Today, Goods = DrawGoods(type) };
            return shop;
        }

        /// <summary> One good of each group of a shop type's rows, at random. </summary>
        List<int> DrawGoods(int type)
            => Rows("25").Where(g => Int(g, "shop_type") == type).GroupBy(g => Int(g, "group_type")).OrderBy(g => g.Key)
                .Select(g => Int(g.ElementAt(_goodsRandom.Next(g.Count())), "code")).ToList();

        /// <summary> The shop as DalyShopProtocol.RecvInform reads it: the seconds to the next day, the refreshes, the goods. </summary>
        Dictionary<string, object> ShopData(Session session, GameCharacter c, int type)
        {
            DailyShop shop = ShopOf(c, type);
            var goods = new ArrayList(shop.Goods.Select((code, i) => (object)Map(
                "item", code, "buy", shop.Bought.Contains(i) ? 1 : 0, "is_sale", 0)).ToList());
            return Map("type", type, "remain", (int)(Today.AddDays(1) - DateTime.UtcNow).TotalSeconds,
                       "limit", Int(VipRow(session.Account), "today_shop_refresh_count"), "renew", shop.Renew, "lists", goods);
        }

        object BuyGood(Request r)
        {
            Session session = Playing(r);
            GameCharacter c = _state.Character(session.CharacterSeq);
            int type = r.Int("type"), product = r.Int("product");
            lock (c)
            {
                DailyShop shop = ShopOf(c, type);
                if (product < 0 || product >= shop.Goods.Count || shop.Bought.Contains(product))
                    throw new CommandError(ItemRefused, "shop " + type + " offers no good " + product);
                DataRow row = _tables.Tables["25"].Rows.Find(shop.Goods[product]);
                if (Level(c) < Int(row, "need_level"))
                    throw new CommandError(ItemRefused, "good " + shop.Goods[product] + " needs level " + Int(row, "need_level"));
                TakePrice(session, c, Int(row, "price_money_type"), Int(row, "price_money_value"));
                var items = GiveGoods(session, c, row);
                shop.Bought.Add(product);
                _log.WriteLine("game server: character " + c.Seq + " bought good " + shop.Goods[product] + " of shop " + type + " for " + Int(row, "price_money_value")
                               + " of currency " + (Constants.RewardType)Int(row, "price_money_type") + "; gems " + session.Account.Cash + ", gold " + c.Gold
                               + "; " + Currency(session, c, Int(row, "price_money_type")) + " of it left");
                return Map("property", Property(session, c), "reward", items == null ? Map() : Map("item", items));
            }
        }

        /// <summary> New goods for gems, while the refreshes made today are fewer than the VIP level allows. </summary>
        object RefreshShop(Request r)
        {
            Session session = Playing(r);
            GameCharacter c = _state.Character(session.CharacterSeq);
            int type = r.Int("type");
            lock (c)
            {
                DailyShop shop = ShopOf(c, type);
                int limit = Int(VipRow(session.Account), "today_shop_refresh_count");
                if (shop.Renew >= limit)
                    throw new CommandError(ItemRefused, "shop " + type + " was refreshed " + shop.Renew + " times today, the VIP level allows " + limit);
                int digit = RefreshSettingDigit[type];
                int gems = (int)(Setting(800506001 + digit * 100) + Setting(800506007 + digit * 100) * shop.Renew);
                TakePrice(session, c, (int)Constants.RewardType.Gem, gems);
                shop.Goods = DrawGoods(type);
                shop.Bought.Clear();
                shop.Renew++;
                _log.WriteLine("game server: character " + c.Seq + " refreshed shop " + type + " for " + gems + " gems (" + shop.Renew + " of " + limit
                               + " today), " + session.Account.Cash + " left: goods " + string.Join(", ", shop.Goods));
                var reply = ShopData(session, c, type);
                foreach (var kv in Property(session, c)) reply[kv.Key] = kv.Value;
                return reply;
            }
        }

        /// <summary> Gives a row's get_count of get_type: an item (get_code_&lt;class&gt;), whose change it answers, or a currency the server keeps (null). </summary>
        Dictionary<string, object> GiveGoods(Session session, GameCharacter c, DataRow row)
        {
            int type = Int(row, "get_type"), count = Int(row, "get_count"), item = Int(row, ClassRewardColumns[c.ClassCode - 300000001]);
            _log.WriteLine("game server: character " + c.Seq + " given " + count + " of " + (type == (int)Constants.RewardType.Item ? "item " + item : "currency " + (Constants.RewardType)type) + " (" + Int(row, "code") + ")");
            if (type == (int)Constants.RewardType.Item)
                return Changed(Give(c, item, count));
            GiveReward(session, c, type, count);
            return null;
        }

        /// <summary> Takes a price in a currency the server keeps (a Constants.RewardType, as GiveReward gives it), or refuses when too little is held. </summary>
        static void TakePrice(Session session, GameCharacter c, int type, int price)
        {
            ref int held = ref Currency(session, c, type);
            if (held < price)
                throw new CommandError(NotEnoughMoney, "the price is " + price + " of currency " + (Constants.RewardType)type);
            held -= price;
        }
    }
}
