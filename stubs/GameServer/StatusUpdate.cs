// Stand-in for the game's server: the status part of a reply ("update" beside "data": characters -> status, as
// UpdateProtocol and PlayerStatusManager read it). The game's attack and defense totals
// (FORMULA.HERO.Total_AtkMin, Total_AtkMax, Total_Def) start from Weapon_AtkMin, Weapon_AtkMax and Armor_Def,
// which only this part fills: the character's level row (table 31 <class>_atk, <class>_def) and the gear it
// wears (table 10 status_value1/2, grown by the item's level and enchant as EquipmentItem reads them). It is
// sent with the reply of any command that changed it: the login, gear worn, enchanted, evolved or levelled, a
// level gained.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameService
    {
        const int EnchantTopLevelCode = 800402201, DefenseEnchantCode = 810210001; // table 80; table 81's defense rows

        /// <summary> The playing character's status as text, to tell whether a command changed it; empty while none plays. </summary>
        string StatusText(Session s)
        {
            GameCharacter c = s != null && s.CharacterSeq > 0 ? _state.Character(s.CharacterSeq) : null;
            return c == null ? string.Empty : c.Seq + ":" + string.Join(",", Status(c).Values);
        }

        /// <summary> Puts the playing character's status in a reply where the command changed it (before: its StatusText then). </summary>
        void AddStatusUpdate(Dictionary<string, object> reply, Session s, string before)
        {
            string now = StatusText(s);
            if (now.Length == 0 || now == before) return;
            GameCharacter c = _state.Character(s.CharacterSeq);
            Dictionary<string, object> status = Status(c);
            reply[NetworkManager.UpdateField] = Map("characters", List(Map(ProtocolKey.CharacterSeq, c.Seq, "status", status)));
            _log.WriteLine("game server: character " + c.Seq + " status " + string.Join(", ", status.Select(kv => (ObjectStatusType)int.Parse(kv.Key) + " " + kv.Value)));
        }

        /// <summary> A character's Weapon_AtkMin, Weapon_AtkMax and Armor_Def, keyed by their ObjectStatusType codes. </summary>
        Dictionary<string, object> Status(GameCharacter c)
        {
            DataRow level = _tables.Tables["31"].Rows.Find(c.LevelCode);
            string prefix = ((Constants.HeroClassCode)c.ClassCode).ToString().ToLowerInvariant(); // Player.ClassName
            float atkMin = Int(level, prefix + "_atk"), atkMax = atkMin, def = Int(level, prefix + "_def");
            foreach (ServerItem item in c.Items.Where(i => i.Equipped))
            {
                DataRow row = ItemRow(item.Code);
                int parts = Int(row, "item_parts_code");
                // ItemTableInfo.IsWeapon: the weapon, and a sub-weapon but the knight's shield.
                if (parts == (int)Constants.EquipmentParts.Weapon || parts == (int)Constants.EquipmentParts.SubWeapon
                    && Int(row, "need_cha_class_code") != (int)Constants.HeroClassCode.Knight)
                {
                    atkMin += GearValue(c, item, row, "status_value1");
                    atkMax += GearValue(c, item, row, "status_value2");
                }
                else def += GearValue(c, item, row, "status_value1");
            }
            return Map(((int)ObjectStatusType.Weapon_AtkMin).ToString(), atkMin, ((int)ObjectStatusType.Weapon_AtkMax).ToString(), atkMax,
                       ((int)ObjectStatusType.Armor_Def).ToString(), def);
        }

        /// <summary> A base stat of a worn item, as EquipmentItem.GetOptionValue reads it: the table value times the grade's
        /// correction (1 where none), with the bonus of its level (toward status_max as it nears the character's level,
        /// ItemTableInfo.ComposeValueByComposeLevel), raised by its enchant level's percent (table 81 atk_up for the
        /// weapon, def_up for the rest, up to the top level of table 80: ForgeValueByForgeLevel). </summary>
        int GearValue(GameCharacter c, ServerItem item, DataRow row, string column)
        {
            float revision = Value(_tables.Tables["11"]?.Rows.Find(Int(row, "item_grade_code")), "option_correction_value");
            if (revision <= 0f) revision = 1f;
            int compose = item.Level <= 1 ? 0 : (int)((Int(row, "status_max") - Value(row, "status_value1")) * revision
                * MathF.Pow((item.Level - 1) / ((float)Level(c) - 1), Value(row, "lvup_status_change")));
            int value = (int)(Value(row, column) * revision + compose);
            int enchant = Math.Min(item.EnchantCode - FirstEnchantCode, Convert.ToInt32(Setting(EnchantTopLevelCode)));
            if (enchant <= 0) return value;
            bool weapon = Int(row, "item_parts_code") == (int)Constants.EquipmentParts.Weapon;
            float up = Value(_tables.Tables["81"]?.Rows.Find((weapon ? FirstEnchantCode : DefenseEnchantCode) + enchant), weapon ? "atk_up" : "def_up");
            return Convert.ToInt32(value * ((up + 100f) * 0.01f));
        }

        /// <summary> A table cell as a number with its fraction; 0 where the row, the column or the value is absent. </summary>
        static float Value(DataRow row, string column)
            => row != null && row.Table.Columns.Contains(column) && !(row[column] is DBNull) ? Convert.ToSingle(row[column]) : 0f;
    }
}
