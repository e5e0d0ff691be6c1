// Stand-in for the game's server: the bag's "extract all" (ItemProtocol.RequestAllExtractEquip, from
// UIEquipAllExtractPopUp): every piece of the character's gear in the bag whose grade is asked
// (table 10 item_grade_code) and that extracts is taken for its fairy powder, as the single extract does.
using System;
using System.Collections;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameService
    {
        void AddExtractAllCommands()
        {
            On(Protocols.Item.DecomposeItemAll, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var grades = ((r.Has("grade_codes") ? r.Fields["grade_codes"] : null) as ArrayList ?? new ArrayList()).Cast<object>().Select(Convert.ToInt32).ToList();
                var taken = c.Items.Where(i => Int(ItemRow(i.Code), "sort_type") == EquipSortType && grades.Contains(Int(ItemRow(i.Code), "item_grade_code")) && Extractable(i)).ToList();
                if (taken.Count == 0)
                    throw new CommandError(ItemRefused, "no gear of grade(s) " + string.Join(", ", grades) + " to extract");
                _log.WriteLine("game server: character " + c.Seq + " extracts all gear of grade(s) " + string.Join(", ", grades));
                return Extract(c, taken);
            });
        }
    }
}
