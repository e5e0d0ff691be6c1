// Stand-in for the game's server: the character's skills (SkillProtocol), runes (RuneProtocol) and
// pets, kept in memory per character and answered from the data tables (32 skills, 34 rune
// slots, 35 runes; 14 and 10 the rune design scrolls and their materials) and the character's currencies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    /// <summary> One skill a character has learned (table 32 code), as CharacterSkill reads it. </summary>
    public sealed class ServerSkill
    {
        public int Seq;           // skill_idx, unique on the server
        public int Code;
        public int Level = 1;
        public bool Equipped;
        public int Slot;          // equip_slot: 1..5, the slots of the skill screen and the field HUD
    }

    /// <summary> One rune a character holds (table 35 code), as RuneManager.GetParseData reads it. </summary>
    public sealed class ServerRune
    {
        public int Seq;           // idx, unique on the server
        public int Code;
        public bool Equipped;
        public int Place;         // rune_equip_place: the socket, 0-based over all pages (12 a page)
    }

    /// <summary> One pet a character has pieces of or has summoned (table 47 code), as PetInfo.CreatePetInfo reads it. </summary>
    public sealed class ServerPet
    {
        public int Seq;           // idx, unique on the server
        public int Code;
        public int Exp;
        public int Grade;         // enchant: 0 until summoned, then the grade (start_grade up to 5)
        public int Pieces;
        public int Slot;          // 1..2 while it follows the hero, 0 when not
    }

    public sealed partial class GameCharacter
    {
        public readonly List<ServerPet> Pets = new List<ServerPet>();
        public readonly List<ServerSkill> Skills = new List<ServerSkill>();
        public readonly List<ServerRune> Runes = new List<ServerRune>();
        public readonly List<int> RunePages = new List<int>(); // the bought pages' first socket codes (table 34)
    }

    public sealed partial class GameState
    {
        int _lastSkillSeq, _lastRuneSeq, _lastPetSeq;

        public ServerPet GivePetPieces(GameCharacter character, int code, int pieces)
        {
            lock (this)
            {
                ServerPet pet = character.Pets.FirstOrDefault(p => p.Code == code);
                if (pet == null) character.Pets.Add(pet = new ServerPet { Seq = ++_lastPetSeq, Code = code });
                pet.Pieces += pieces;
                return pet;
            }
        }

        public ServerRune GiveRune(GameCharacter character, int code)
        {
            lock (this)
            {
                var rune = new ServerRune { Seq = ++_lastRuneSeq, Code = code };
                character.Runes.Add(rune);
                return rune;
            }
        }

        public ServerSkill LearnSkill(GameCharacter character, int code)
        {
            lock (this)
            {
                var skill = new ServerSkill { Seq = ++_lastSkillSeq, Code = code };
                character.Skills.Add(skill);
                return skill;
            }
        }
    }

    public sealed partial class GameService
    {
        // Result codes of this part's refusals (the client shows a failed reply's code).
        const ServerError SkillLocked = (ServerError)9801;   // the character's level is below the skill's
        const ServerError NotEnough = (ServerError)9802;     // too little currency or too few materials
        const ServerError NoSuchSkill = (ServerError)9803;
        const ServerError NoSuchRune = (ServerError)9804;
        const ServerError NoSuchPet = (ServerError)9805;
        const int PetSlots = 2;         // PetManager.MaxEquipSlotCount
        const int TopPetGrade = 5;      // PetInfo.IsReinforceEnable

        const int SocketsPerPage = 12;  // RuneConstant.RuneCommonInfo._RuneMaxSlotCount
        const int MinCombine = 2;       // the fewest runes UIRuneCompose combines (its rate counts from the second)

        public const int SkillSlots = 5;

        void AddRunesCommands()
        {
            On(Protocols.Skill.InformSkills, r => SkillsData(PlayingCharacter(r)));

            On(Protocols.Skill.LearnSkill, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int code = r.Int("skill_code");
                DataRow row = SkillRow(code);
                if (code / 1000000 % 10 != c.ClassCode % 10)
                    throw new CommandError(NoSuchSkill, "skill " + code + " is not of class " + c.ClassCode);
                if (c.Skills.Any(s => Chain(s.Code).Contains(code) || Chain(code).Contains(s.Code)))
                    throw new CommandError(ServerError.BadRequest, "skill " + code + " is already learned");
                int need = Int(row, "need_cha_level");
                if (need <= 0 || need > Level(c))
                    throw new CommandError(SkillLocked, "skill " + code + " needs level " + need + ", the character is " + Level(c));
                Pay(c, Int(row, "price_gold"));
                ServerSkill skill = _state.LearnSkill(c, code);
                _log.WriteLine("game server: character " + c.Seq + " learned skill " + code + " (skill_idx " + skill.Seq + "), gold " + c.Gold);
                return SkillReply(c, skill);
            });

            On(Protocols.Skill.LevelUpSkill, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerSkill skill = OwnSkill(c, r.Int("skill_code"));
                // One level (SkillPractice.Single, 1) or as many as the gold and the character's level allow (SeleBulk, 2).
                bool all = r.Has("levelup_type") && r.Int("levelup_type") == 2;
                int levels = 0, price = 0;
                while (skill.Level + levels < Level(c) && (levels == 0 || all))
                {
                    int next = PracticePrice(skill.Code, skill.Level + levels);
                    if (price + next > c.Gold) break;
                    price += next;
                    levels++;
                }
                if (levels == 0)
                    throw new CommandError(skill.Level >= Level(c) ? SkillLocked : NotEnough,
                        "skill " + skill.Code + " at level " + skill.Level + " cannot be levelled (character level " + Level(c) + ", gold " + c.Gold + ")");
                Pay(c, price);
                skill.Level += levels;
                _log.WriteLine("game server: character " + c.Seq + " skill " + skill.Code + " to level " + skill.Level + ", gold " + c.Gold);
                return SkillReply(c, skill);
            });

            On(Protocols.Skill.EvolveSkill, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerSkill skill = OwnSkill(c, r.Int("skill_code"));
                DataRow row = SkillRow(skill.Code);
                int next = Int(row, "next_skill_code");
                if (next <= 0 || Int(row, "need_skill_level") > skill.Level)
                    throw new CommandError(SkillLocked, "skill " + skill.Code + " cannot evolve at level " + skill.Level);
                var materials = new List<(int item, int count)>();
                for (int i = 1; row.Table.Columns.Contains("evolve_material_item" + i + "_code"); i++)
                {
                    int item = Int(row, "evolve_material_item" + i + "_code"), count = Int(row, "evolve_material_item" + i + "_count");
                    if (item <= 0) continue;
                    if (HeldCount(c, item) < count)
                        throw new CommandError(NotEnough, "evolving " + skill.Code + " needs " + count + " of item " + item);
                    materials.Add((item, count));
                }
                Pay(c, Int(row, "evolve_price_gold"));
                skill.Code = next;
                // The materials' new counts, or their removal, as ItemManager.ParseUpdateItemData reads them.
                var reply = SkillReply(c, skill);
                foreach (var (item, count) in materials) Merge(reply, TakeItems(c, item, count));
                _log.WriteLine("game server: character " + c.Seq + " skill " + row.Field<int>("code") + " (skill_idx " + skill.Seq + ") evolved to " + next + " at level " + skill.Level
                               + ", gold " + c.Gold + ", materials left: " + string.Join(", ", materials.Select(m => m.item + " x" + HeldCount(c, m.item))));
                return reply;
            });

            On(Protocols.Skill.EquipSkill, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var changes = r.Fields.TryGetValue("skill", out object list) ? list as ArrayList : null;
                foreach (Dictionary<string, object> change in (changes ?? new ArrayList()).OfType<Dictionary<string, object>>())
                {
                    int seq = Convert.ToInt32(change["skill_idx"]);
                    ServerSkill skill = c.Skills.FirstOrDefault(s => s.Seq == seq)
                        ?? throw new CommandError(NoSuchSkill, "no skill_idx " + seq + " for character " + c.Seq);
                    bool equip = Convert.ToBoolean(change["equip"]);
                    int slot = Convert.ToInt32(change["equip_slot"]);
                    if (equip && (slot < 1 || slot > SkillSlots))
                        throw new CommandError(ServerError.BadRequest, "no skill slot " + slot);
                    if (equip)
                        foreach (ServerSkill other in c.Skills.Where(s => s != skill && s.Equipped && s.Slot == slot))
                            other.Equipped = false;
                    skill.Equipped = equip;
                    skill.Slot = slot;
                }
                _log.WriteLine("game server: character " + c.Seq + " skills equipped: "
                               + string.Join(", ", c.Skills.Where(s => s.Equipped).OrderBy(s => s.Slot).Select(s => s.Code + " in slot " + s.Slot)));
                return SkillsData(c);
            });

            On(Protocols.Rune.InformRunes, r => Map("runes", RunesData(PlayingCharacter(r))));

            On(Protocols.Rune.EquipOrUnEquipOrBuy, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int seq = r.Int("idx");
                if (seq == 0)
                {
                    // A purchase: the rune's out_price_herocoin.
                    int code = r.Int("rune_code");
                    DataRow row = RuneRow(code);
                    PayHeroCoins(c, Int(row, "out_price_herocoin"));
                    ServerRune bought = _state.GiveRune(c, code);
                    _log.WriteLine("game server: character " + c.Seq + " bought rune " + code + " (idx " + bought.Seq + "), hero coins " + c.HeroCoin);
                    return Map("rune", List(RuneData(c, bought)), "hero_coin", c.HeroCoin, "money", Money(r.LoggedIn, c));
                }
                ServerRune rune = c.Runes.FirstOrDefault(x => x.Seq == seq) ?? throw new CommandError(NoSuchRune, "character " + c.Seq + " has no rune " + seq);
                if (r.Int("rune_equip") == 1)
                {
                    int place = r.Int("rune_equip_place");
                    DataRow socket = Socket(place) ?? throw new CommandError(ServerError.BadRequest, "no rune socket " + place);
                    if (place / SocketsPerPage > 0 && !c.RunePages.Contains(PageRows(place / SocketsPerPage + 1)[0].Field<int>("code")))
                        throw new CommandError(SkillLocked, "rune page " + (place / SocketsPerPage + 1) + " is not bought");
                    if (Int(socket, "need_lv") > Level(c))
                        throw new CommandError(SkillLocked, "socket " + place + " opens at level " + Int(socket, "need_lv"));
                    if (c.Runes.Any(x => x != rune && x.Equipped && x.Place == place))
                        throw new CommandError(ServerError.BadRequest, "socket " + place + " holds a rune");
                    rune.Equipped = true;
                    rune.Place = place;
                }
                else
                {
                    rune.Equipped = false;
                    rune.Place = 0;
                }
                _log.WriteLine("game server: character " + c.Seq + " rune " + rune.Seq + (rune.Equipped ? " put in socket " + rune.Place : " taken out"));
                return Map("rune", List(RuneData(c, rune)), "hero_coin", c.HeroCoin);
            });

            On(Protocols.Rune.RunePageBuy, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int page = r.Int("page");
                List<DataRow> rows = PageRows(page);
                if (page <= 1 || rows.Count == 0)
                    throw new CommandError(ServerError.BadRequest, "rune page " + page + " is not for sale");
                int first = rows[0].Field<int>("code");
                if (c.RunePages.Contains(first))
                    throw new CommandError(ServerError.BadRequest, "rune page " + page + " is bought");
                if (Int(rows[0], "need_lv") > Level(c))
                    throw new CommandError(SkillLocked, "rune page " + page + " opens at level " + Int(rows[0], "need_lv"));
                PayHeroCoins(c, rows.Select(x => Int(x, "unlock_price_herocoin")).FirstOrDefault(x => x > 0));
                c.RunePages.Add(first);
                _log.WriteLine("game server: character " + c.Seq + " bought rune page " + page + ", hero coins " + c.HeroCoin);
                return Map("hero_coin", c.HeroCoin, "rune_inven_unlocked", RunePagesUnlocked(c));
            });

            On(Protocols.Rune.Combine, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                if (r.Has("design_by") && r.Int("design_by") != 0)
                    throw new CommandError(ServerError.UnknownCommand, "rune designs are not served");
                var runes = new List<ServerRune>();
                for (int i = 1; r.Has("idx_" + i); i++)
                {
                    int seq = r.Int("idx_" + i);
                    ServerRune rune = c.Runes.FirstOrDefault(x => x.Seq == seq && !x.Equipped)
                        ?? throw new CommandError(NoSuchRune, "character " + c.Seq + " has no rune " + seq + " in the bag");
                    if (!runes.Contains(rune)) runes.Add(rune);
                }
                if (runes.Count < MinCombine)
                    throw new CommandError(NotEnough, "combining needs " + MinCombine + " runes of a rank, " + runes.Count + " given");
                int rank = Int(RuneRow(runes[0].Code), "rank_type");
                if (runes.Any(x => Int(RuneRow(x.Code), "rank_type") != rank))
                    throw new CommandError(ServerError.BadRequest, "the runes are not of one rank");
                DataRow result = CombineResult(RuneRow(runes[0].Code), rank + 1)
                    ?? throw new CommandError(ServerError.BadRequest, "no rune ranks above " + rank);
                Pay(c, (int)Setting(800209000 + rank));
                foreach (ServerRune used in runes) c.Runes.Remove(used);
                ServerRune made = _state.GiveRune(c, result.Field<int>("code"));
                _log.WriteLine("game server: character " + c.Seq + " combined runes " + string.Join(", ", runes.Select(x => x.Code)) + " into " + made.Code
                               + " (idx " + made.Seq + "), gold " + c.Gold + ", " + c.Runes.Count + " runes");
                return Map("rune", RuneData(c, made), "gold", c.Gold);
            });

            // A design scroll made in the crafting shop (UIRuneCreateScrollInfo): one the shop lists, for
            // its materials (craft_material_itemN_code/_count), answered as the items changed.
            On(Protocols.Rune.CreateDesign, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int code = r.Int("item_code");
                if (!DesignScrolls().Contains(code))
                    throw new CommandError(ServerError.BadRequest, "item " + code + " is not a design scroll the shop makes");
                DataRow row = ItemRow(code);
                var materials = new List<(int code, int count)>();
                for (int i = 1; row.Table.Columns.Contains("craft_material_item" + i + "_count"); i++)
                    if (Int(row, "craft_material_item" + i + "_code") > 0)
                        materials.Add((Int(row, "craft_material_item" + i + "_code"), Int(row, "craft_material_item" + i + "_count")));
                foreach (var (item, count) in materials)
                    if (HeldCount(c, item) < count)
                        throw new CommandError(NotEnough, "scroll " + code + " needs " + count + " of item " + item);
                var reply = Map();
                foreach (var (item, count) in materials) Merge(reply, TakeItems(c, item, count));
                ServerItem scroll = Give(c, code, 1);
                Merge(reply, Changed(scroll));
                _log.WriteLine("game server: character " + c.Seq + " made design scroll " + code + " (" + scroll.Count + " held) from "
                               + string.Join(", ", materials.Select(m => m.count + " of " + m.code)) + "; left: "
                               + string.Join(", ", materials.Select(m => m.code + " x" + HeldCount(c, m.code))));
                return reply;
            });

            On(Protocols.Pet.PetInven, r => Map("pets", new ArrayList(PlayingCharacter(r).Pets.Select(p => (object)PetData(p)).ToList())));

            // Summoned for the pieces of the pet's start grade; enchanted a grade up for the next grade's pieces.
            On(Protocols.Pet.PetSummon, r => GradeUp(PlayingCharacter(r), r.Int("pet_code"), true));
            On(Protocols.Pet.PetEnchant, r => GradeUp(PlayingCharacter(r), r.Int("pet_code"), false));

            On(Protocols.Pet.PetEquip, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var codes = (r.Fields.TryGetValue("pet_equips", out object list) ? list as ArrayList : null) ?? new ArrayList();
                var pets = new List<ServerPet>();
                for (int slot = 1; slot <= codes.Count && slot <= PetSlots; slot++)
                {
                    int code = Convert.ToInt32(codes[slot - 1]);
                    if (code <= 0) continue;
                    ServerPet pet = c.Pets.FirstOrDefault(p => p.Code == code && p.Grade > 0)
                        ?? throw new CommandError(NoSuchPet, "character " + c.Seq + " has not summoned pet " + code);
                    if ((int)Setting(800204021 + slot) > Level(c))
                        throw new CommandError(SkillLocked, "pet slot " + slot + " opens at level " + (int)Setting(800204021 + slot));
                    pets.Add(pet);
                }
                foreach (ServerPet pet in c.Pets) pet.Slot = pets.Contains(pet) ? pets.IndexOf(pet) + 1 : 0;
                _log.WriteLine("game server: character " + c.Seq + " pets following: " + string.Join(", ", pets.Select(p => p.Code + " in slot " + p.Slot)));
                return new ArrayList(pets.Select(p => (object)PetData(p)).ToList());
            });

            On(Protocols.Pet.PetUnEquip, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                ServerPet pet = c.Pets.FirstOrDefault(p => p.Code == r.Int("pet_code") && p.Slot > 0)
                    ?? throw new CommandError(NoSuchPet, "pet " + r.Int("pet_code") + " does not follow character " + c.Seq);
                pet.Slot = 0;
                _log.WriteLine("game server: character " + c.Seq + " pet " + pet.Code + " no longer follows");
                return PetData(pet);
            });
        }

        /// <summary> The runes and pet pieces the server's settings give a new character (--start-runes,
        /// --start-pet-pieces; its gold is the inventory's --start-gold). </summary>
        void GiveStartRunes(GameCharacter c)
        {
            foreach (int code in _settings.StartRunes) _state.GiveRune(c, RuneRow(code).Field<int>("code"));
            foreach (var pieces in _settings.StartPetPieces) _state.GivePetPieces(c, pieces.Key, pieces.Value);
        }


        /// <summary> A summon (grade 0 to the start grade) or an enchant (a grade up), paid in the pet's pieces (need_piece<grade>_count). </summary>
        Dictionary<string, object> GradeUp(GameCharacter c, int code, bool summon)
        {
            DataRow row = _tables.Tables["47"]?.Rows.Find(code) ?? throw new CommandError(NoSuchPet, "no pet " + code);
            ServerPet pet = c.Pets.FirstOrDefault(p => p.Code == code);
            if (summon ? pet != null && pet.Grade > 0 : pet == null || pet.Grade == 0 || pet.Grade >= TopPetGrade)
                throw new CommandError(ServerError.BadRequest, "pet " + code + (summon ? " is summoned" : " cannot be enchanted"));
            int grade = summon ? Math.Max(1, Int(row, "start_grade")) : pet.Grade + 1;
            int need = Int(row, "need_piece" + grade + "_count");
            if (pet == null || pet.Pieces < need)
                throw new CommandError(NotEnough, "pet " + code + " grade " + grade + " needs " + need + " pieces, the character has " + (pet?.Pieces ?? 0));
            pet.Pieces -= need;
            pet.Grade = grade;
            _log.WriteLine("game server: character " + c.Seq + (summon ? " summoned pet " : " enchanted pet ") + code + " (idx " + pet.Seq + ") to grade " + grade + ", " + pet.Pieces + " pieces left");
            return PetData(pet);
        }

        static Dictionary<string, object> PetData(ServerPet p) => Map(
            "idx", p.Seq, "code", p.Code, "exp", p.Exp, "enchant", p.Grade, "piece", p.Pieces, "slot", p.Slot);

        DataRow RuneRow(int code)
            => _tables.Tables["35"]?.Rows.Find(code) ?? throw new CommandError(NoSuchRune, "no rune " + code);

        /// <summary> The socket rows of a page (table 34, 12 a page in code order, as RuneManager reads them). </summary>
        List<DataRow> PageRows(int page)
            => Rows("34").OrderBy(x => x.Field<int>("code"))
                   .Skip((page - 1) * SocketsPerPage).Take(SocketsPerPage).ToList();

        DataRow Socket(int place) => place < 0 ? null : PageRows(place / SocketsPerPage + 1).ElementAtOrDefault(place % SocketsPerPage);

        /// <summary> The rune of the next rank that combining gives: the same shape and option if the table has it, else its first. </summary>
        DataRow CombineResult(DataRow from, int rank)
        {
            var ranked = Rows("35").Where(x => Int(x, "rank_type") == rank).OrderBy(x => x.Field<int>("code")).ToList();
            return ranked.FirstOrDefault(x => Int(x, "shape_type") == Int(from, "shape_type") && Int(x, "option_code") == Int(from, "option_code")) ?? ranked.FirstOrDefault();
        }

        /// <summary> The scrolls the crafting shop makes, as RuneManager.GetDesignScrollList lists them: item1..10_code
        /// of the table 14 groups of sub type 10 whose sort_type is 5, 6 or 7 (upgrade, option, shape) and craft_able 1. </summary>
        List<int> DesignScrolls()
            => Rows("14").Where(x => x.Field<int>("code") / 10000 - 14000 == 10 && Int(x, "sort_type") >= 5 && Int(x, "sort_type") <= 7 && Int(x, "craft_able") == 1)
                   .SelectMany(x => Enumerable.Range(1, 10).Select(i => Int(x, "item" + i + "_code"))).Where(x => x > 0).ToList();

        static void PayHeroCoins(GameCharacter c, int coins)
        {
            if (coins > c.HeroCoin)
                throw new CommandError(NotEnough, "costs " + coins + " hero coins, the character has " + c.HeroCoin);
            c.HeroCoin -= coins;
        }

        /// <summary> The bought pages, as RuneManager.SetRunePageUnLocked reads them: first socket codes, comma-separated. </summary>
        static string RunePagesUnlocked(GameCharacter c) => string.Join(",", c.RunePages);

        static Dictionary<string, object> RuneData(GameCharacter c, ServerRune rune) => Map(
            "idx", rune.Seq, ProtocolKey.CharacterSeq, c.Seq, "rune_code", rune.Code, "rune_equip", rune.Equipped ? 1 : 0, "rune_equip_place", rune.Place);

        static ArrayList RunesData(GameCharacter c) => new ArrayList(c.Runes.Select(x => (object)RuneData(c, x)).ToList());




        /// <summary> Takes gold from the character, or refuses when it has too little. </summary>
        static void Pay(GameCharacter c, int gold)
        {
            if (gold > c.Gold)
                throw new CommandError(NotEnough, "costs " + gold + " gold, the character has " + c.Gold);
            c.Gold -= gold;
        }

        DataRow SkillRow(int code)
            => _tables.Tables["32"]?.Rows.Find(code) ?? throw new CommandError(NoSuchSkill, "no skill " + code);

        /// <summary> A skill code and the codes it evolves into (next_skill_code). </summary>
        List<int> Chain(int code)
        {
            var codes = new List<int>();
            for (DataRow row = _tables.Tables["32"]?.Rows.Find(code); row != null && !codes.Contains(code); row = _tables.Tables["32"].Rows.Find(code = Int(row, "next_skill_code")))
                codes.Add(code);
            return codes;
        }

        static ServerSkill OwnSkill(GameCharacter c, int code)
            => c.Skills.FirstOrDefault(s => s.Code == code) ?? throw new CommandError(NoSuchSkill, "character " + c.Seq + " has not learned skill " + code);

        /// <summary> The gold one practice level costs from a level, priced as SkillInfoModeController.CalPracticeSkillPriceGold
        /// prices it from the settings 800207001-003 (table 80). </summary>
        int PracticePrice(int code, int level)
            => Convert.ToInt32(Setting(800207001) + Setting(800207002) * Math.Pow(level - 1, Setting(800207003)));


        static Dictionary<string, object> SkillData(ServerSkill s) => Map(
            "skill_idx", s.Seq, "skill_code", s.Code, "skill_level", s.Level, "equip", s.Equipped ? 1 : 0, "equip_slot", s.Slot);

        static Dictionary<string, object> SkillReply(GameCharacter c, ServerSkill s)
        {
            var reply = SkillData(s);
            reply["gold"] = c.Gold;
            return reply;
        }

        static ArrayList SkillsData(GameCharacter c) => new ArrayList(c.Skills.Select(s => (object)SkillData(s)).ToList());
    }
}
