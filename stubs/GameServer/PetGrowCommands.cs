// Stand-in for the game's server: a pet's growth (PetProtocol's PetLevel and PetEvolve), from the pet table
// (47: evolve_pet_code, evolve_price_gold/herocoin, evolve_material_item<n>_code/_count), the items' table
// (10: use_type 208, use_value the experience an item gives) and the character's pets, items and currencies.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameService
    {
        const int PetExpPotion = 208;       // ConsumableType.PetExpPotion
        const int PetExpPerLevel = 100;     // PetManager: the experience from level L to L + 1 is 100 * L
        const int PetEvolveMaterials = 3;   // PetManager.MaxEvolveMaterialCount

        void AddPetGrowCommands()
        {
            // Experience items fed to a summoned pet, up to the hero's level (UIPetInfo's isPetMaxLevel, UIPetInfoLevelPopup's cap).
            On(Protocols.Pet.PetLevel, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerPet pet = SummonedPet(c, r.Int("pet_code"));
                int count = r.Int("item_count");
                ServerItem item = c.Items.FirstOrDefault(i => i.Code == r.Int("item_code"));
                if (item == null || Int(ItemRow(item.Code), "use_type") != PetExpPotion || count <= 0)
                    throw new CommandError(ItemRefused, "character " + c.Seq + " holds no pet experience item " + r.Int("item_code"));
                if (HeldCount(c, item.Code) < count)
                    throw new CommandError(NotEnough, "character " + c.Seq + " holds " + HeldCount(c, item.Code) + " of item " + item.Code + ", " + count + " asked");
                int before = pet.Exp, after = pet.Exp + count * Int(ItemRow(item.Code), "use_value");
                if (PetLevel(before) >= Level(c) || PetLevel(after) > Level(c))
                    throw new CommandError(SkillLocked, "pet " + pet.Code + " would pass the hero's level " + Level(c));
                pet.Exp = after;
                TakeItems(c, item.Code, count);
                _log.WriteLine("game server: character " + c.Seq + " fed pet " + pet.Code + " " + count + " of item " + item.Code + ": exp " + pet.Exp
                               + ", level " + PetLevel(before) + " to " + PetLevel(pet.Exp) + ", " + HeldCount(c, item.Code) + " items left");
                Dictionary<string, object> reply = PetData(pet);
                reply["material_item_1_code"] = item.Code;
                reply["material_item_1_after"] = HeldCount(c, item.Code);
                reply["before_level"] = before;
                reply["after_level"] = pet.Exp;
                reply["serial_code"] = item.Seq.ToString();
                return reply;
            });

            // A summoned pet becomes its evolve_pet_code for the row's materials, gold and hero coins.
            On(Protocols.Pet.PetEvolve, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerPet pet = SummonedPet(c, r.Int("pet_code"));
                DataRow row = _tables.Tables["47"].Rows.Find(pet.Code);
                int next = Int(row, "evolve_pet_code");
                if (next <= 0 || _tables.Tables["47"].Rows.Find(next) == null)
                    throw new CommandError(ServerError.BadRequest, "pet " + pet.Code + " does not evolve");
                var materials = Enumerable.Range(1, PetEvolveMaterials)
                    .Select(i => (Code: Int(row, "evolve_material_item" + i + "_code"), Count: Int(row, "evolve_material_item" + i + "_count"))).ToList();
                foreach (var (code, count) in materials.Where(m => m.Code > 0))
                    if (HeldCount(c, code) < count)
                        throw new CommandError(NotEnough, "evolving pet " + pet.Code + " needs " + count + " of item " + code);
                int gold = Int(row, "evolve_price_gold"), coins = Int(row, "evolve_price_herocoin");
                if (gold > c.Gold || coins > c.HeroCoin)
                    throw new CommandError(NotEnough, "evolving pet " + pet.Code + " costs " + gold + " gold and " + coins + " hero coins, the character has "
                                                      + c.Gold + " and " + c.HeroCoin);
                Pay(c, gold);
                PayHeroCoins(c, coins);
                int from = pet.Code;
                pet.Code = next;
                Dictionary<string, object> reply = PetData(pet);
                for (int i = 0; i < materials.Count; i++)
                {
                    TakeItems(c, materials[i].Code, materials[i].Count);
                    reply["material_item_" + (i + 1) + "_code"] = materials[i].Code;
                    reply["material_item_" + (i + 1) + "_after"] = HeldCount(c, materials[i].Code);
                }
                reply["gold_after"] = c.Gold;
                reply["herocoin_after"] = c.HeroCoin;
                _log.WriteLine("game server: character " + c.Seq + " evolved pet " + from + " (idx " + pet.Seq + ") into " + pet.Code + ", gold " + c.Gold
                               + ", hero coins " + c.HeroCoin + ", materials left " + string.Join(", ", materials.Select(m => m.Code + ":" + HeldCount(c, m.Code))));
                return reply;
            });
        }

        static ServerPet SummonedPet(GameCharacter c, int code)
            => c.Pets.FirstOrDefault(p => p.Code == code && p.Grade > 0)
               ?? throw new CommandError(NoSuchPet, "character " + c.Seq + " has not summoned pet " + code);

        /// <summary> A pet's level from its experience, as PetManager.GetPetLevelFromExp counts it. </summary>
        static int PetLevel(int exp)
        {
            int level = 1;
            while (PetExpPerLevel * (level + 1) * level / 2 <= exp) level++;
            return level;
        }
    }
}
