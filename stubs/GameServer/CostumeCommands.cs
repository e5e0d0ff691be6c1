// Stand-in for the game's server: costumes (ItemProtocol's costume commands). The costume shop sells the
// costume sets of table 18 whose costume (get_code1, a table 10 item) fits the character's class (its
// need_cha_class_code, 0 for all: the shop lists those under the wings); a set is bought once for its price
// (price_money_value in the currency of price_money_type; no set names sale dates, so none is on sale) and gives
// its costumes (get_code1, get_code2), kept apart from the bag, each worn on its part (item_parts_code) and
// shown or hidden.
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class ServerItem
    {
        public bool Visible = true; // a costume: shown over the gear worn (item_visible)
    }

    public sealed partial class GameCharacter
    {
        public readonly List<ServerItem> Costumes = new List<ServerItem>(); // the costumes bought, worn or not
    }

    public sealed partial class GameState
    {
        /// <summary> A new costume of a code, with a new item_seq, put in a character's costumes. </summary>
        public ServerItem GiveCostume(GameCharacter character, int code)
        {
            lock (this)
            {
                var costume = new ServerItem { Seq = ++_lastItemSeq, Code = code };
                character.Costumes.Add(costume);
                return costume;
            }
        }
    }

    public sealed partial class GameService
    {
        void AddCostumeCommands()
        {
            On(Protocols.Item.CostumeInformList, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                return new ArrayList(Rows("18").Where(set => SetFits(c, set)).Select(set => (object)Map(
                    "costume_code", Int(set, "code"), "class", Int(ItemRow(Int(set, "get_code1")), "need_cha_class_code"), "is_sale", 0)).ToList());
            });
            On(Protocols.Item.CostumePurchase, BuyCostume);
            On(Protocols.Item.CostumeEquip, r => WearCostume(PlayingCharacter(r), r.Int("item_idx")));
            On(Protocols.Item.CostumeUnEquip, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                lock (c)
                {
                    ServerItem costume = OwnCostume(c, r.Int("item_idx"));
                    if (!costume.Equipped)
                        throw new CommandError(ItemRefused, "costume " + costume.Seq + " is not worn");
                    costume.Equipped = false;
                    _log.WriteLine("game server: character " + c.Seq + " takes off costume " + costume.Seq + " (" + costume.Code + ")");
                    return List(Map("item_unequip", costume.Seq.ToString()));
                }
            });
            On(Protocols.Item.CostumeVisible, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var changed = new ArrayList();
                lock (c)
                    foreach (Dictionary<string, object> asked in (r.Has("visible") ? r.Fields["visible"] as ArrayList : null) ?? new ArrayList())
                    {
                        ServerItem costume = OwnCostume(c, System.Convert.ToInt32(asked["item_idx"]));
                        costume.Visible = System.Convert.ToInt32(asked["item_visible"]) != 0;
                        _log.WriteLine("game server: character " + c.Seq + " costume " + costume.Seq + " (" + costume.Code + ") " + (costume.Visible ? "shown" : "hidden"));
                        changed.Add(Map("serial_code", costume.Seq.ToString(), "item_visible", costume.Visible ? 1 : 0));
                    }
                return changed;
            });
        }

        /// <summary> Whether a set's costume is for the character's class (or for all). </summary>
        bool SetFits(GameCharacter c, DataRow set)
        {
            int classCode = Int(ItemRow(Int(set, "get_code1")), "need_cha_class_code");
            return classCode == 0 || classCode == c.ClassCode;
        }

        object BuyCostume(Request r)
        {
            Session session = Playing(r);
            GameCharacter c = _state.Character(session.CharacterSeq);
            int code = r.Int("costume_code");
            DataRow set = _tables.Tables["18"]?.Rows.Find(code);
            if (set == null || !SetFits(c, set))
                throw new CommandError(ItemRefused, "no costume set " + code + " for class " + c.ClassCode);
            int[] costumes = { Int(set, "get_code1"), Int(set, "get_code2") };
            lock (c)
            {
                if (c.Costumes.Any(x => costumes.Contains(x.Code)))
                    throw new CommandError(ItemRefused, "character " + c.Seq + " holds a costume of set " + code);
                TakePrice(session, c, Int(set, "price_money_type"), Int(set, "price_money_value"));
                var given = new ArrayList(costumes.Where(x => x > 0).Select(x => (object)CostumeData(_state.GiveCostume(c, x))).ToList());
                _log.WriteLine("game server: character " + c.Seq + " bought costume set " + code + " for " + Int(set, "price_money_value") + " of currency "
                               + (Constants.RewardType)Int(set, "price_money_type") + ", " + session.Account.Cash + " gems left; costumes " + string.Join(", ", c.Costumes.Select(x => x.Code)));
                return Map("property", Property(session, c), "costume", given);
            }
        }

        /// <summary> Wears a costume; the one worn on the same part is taken off (ItemProtocol.ReceiveCostumeEquip: item_equip off, item_wearing on). </summary>
        object WearCostume(GameCharacter c, int seq)
        {
            lock (c)
            {
                ServerItem costume = OwnCostume(c, seq);
                DataRow row = ItemRow(costume.Code);
                if (costume.Equipped || (Int(row, "need_cha_class_code") != 0 && Int(row, "need_cha_class_code") != c.ClassCode))
                    throw new CommandError(ItemRefused, "costume " + seq + " cannot be worn");
                ServerItem worn = c.Costumes.FirstOrDefault(x => x.Equipped && Int(ItemRow(x.Code), "item_parts_code") == Int(row, "item_parts_code"));
                if (worn != null) worn.Equipped = false;
                costume.Equipped = true;
                _log.WriteLine("game server: character " + c.Seq + " wears costume " + costume.Seq + " (" + costume.Code + ")" + (worn == null ? "" : ", costume " + worn.Seq + " taken off"));
                return List(Map("item_equip", worn == null ? string.Empty : worn.Seq.ToString(), "item_wearing", costume.Seq.ToString()));
            }
        }

        static ServerItem OwnCostume(GameCharacter c, int seq)
            => c.Costumes.FirstOrDefault(x => x.Seq == seq) ?? throw new CommandError(ItemRefused, "character " + c.Seq + " holds no costume " + seq);

        /// <summary> A costume as CostumeManager.CreateItem reads it. </summary>
        static Dictionary<string, object> CostumeData(ServerItem costume)
        {
            var data = ItemData(costume);
            data["item_visible"] = costume.Visible ? 1 : 0;
            return data;
        }

        /// <summary> The costumes a character wears. </summary>
        static ArrayList WornCostumes(GameCharacter c) => new ArrayList(c.Costumes.Where(x => x.Equipped).Select(x => (object)CostumeData(x)).ToList());

        /// <summary> A character's costumes, as the login's costume_inven lists them. </summary>
        static ArrayList CostumesData(GameCharacter c)
        {
            lock (c) return new ArrayList(c.Costumes.Select(x => (object)CostumeData(x)).ToList());
        }
    }
}
