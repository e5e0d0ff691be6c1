/*
 * Each test starts the host with a chain of job scripts, sometimes seeding the starting account
 * through environment pairs passed to Run, and gets the whole log back as one string. NoQuit is
 * checked on every log, then InOrder checks that the listed lines appear in the given order. Its
 * int[] result is used as line indices into log.Split('\n'), one per expected string. Further
 * asserts check for absences in the whole log, in a slice between two of those indices, or after
 * the last "host> list".
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

// Job 14 (runes, pets, skills, costumes), each played by its script after a new user's way to the
// village (host/jobs/*.txt), the host as its own process against its own stand-in server.
public class RuneTests
{
    [Fact]
    public void Skills_TwoLearnedAndEquipped_TheOneAboveTheLevelIsNotOffered()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/skills.txt" });
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "Skill.InformSkills", "UISkillInfoSlotRoot00/slot/_btnInvenSkillSlotBg/_txtSkillName  [SpriteText]  \"Shield Bash  Learnable\"",
            // Shield Bash's info at level 1: the table's MP cost and cooldown as they stand.
            "_txtConsumMana  [SpriteText]  \"20\"", "_txtCooltime  [SpriteText]  \"6\"",
            "learned skill 321101001 (skill_idx 1)", "Skill.LearnSkill",
            "learned skill 321102001 (skill_idx 2)", "Skill.LearnSkill",
            "no open control is named _btnLearnSkill",
            "skills equipped: 321101001 in slot 2, 321102001 in slot 3", "Skill.EquipSkill",
            "Skill.InformSkills");
        // The third skill stays unlearned: its learn button was missing when tried, as the "no
        // open control" line in the sequence shows, and no learn line for it appears anywhere.
        Assert.DoesNotContain("learned skill 321103001", log);
        // The list offers the three skills of the class's lines, not its attack steps or passive.
        Assert.DoesNotContain("UISkillInfoSlotRoot03", log);
    }

    [Fact]
    public void SkillLevelUp_AHeroOfLevel3_TwoLevelsUpToTheHerosLevel_TooLittleGoldRefused()
    {
        // With 300 gold, learning costs nothing (still 300). Level 2 takes 100 (200 left) and
        // level 3 takes 150 (50 left), so 50 is too little to raise Whirlwind.
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/skill-levelup.txt" }, environment: new[] { ("GAME_START_EXP", "300"), ("GAME_START_GOLD", "300") });
        HostProcess.NoQuit(log);
        // at[4] is the level-3 line and at[6] Whirlwind's learn line, so the slice covers the
        // popup drawn while Shield Bash stands at the hero's level.
        int[] at = HostProcess.InOrder(log,
            "learned skill 321101001 (skill_idx 1), gold 300", "Skill.LearnSkill",
            "skill 321101001 to level 2, gold 200", "Skill.LevelUpSkill",
            "skill 321101001 to level 3, gold 50", "Skill.LevelUpSkill",
            "learned skill 321102001 (skill_idx 2), gold 50",
            "\"Not enough gold.\"");
        // At the hero's level the popup offers no level-up; Whirlwind's refusal sends nothing.
        Assert.DoesNotContain("_btnPracticeSkill  [UIButton]", string.Join("\n", log.Split('\n')[at[4]..at[6]]));
        Assert.DoesNotContain("skill 321102001 to level", log);
    }

    [Fact]
    public void SkillEvolve_TwoSkillsEvolvedForGoldAndStones_BelowTheSkillLevelNotOffered()
    {
        // With two 100220003 stones and 300 gold, each evolve takes one stone and 100 gold and the
        // level-up between them another 100, ending at gold 0 and no stones.
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/skill-evolve.txt" }, environment: new[]
        {
            ("GAME_START_EXP", "300"), ("GAME_START_GOLD", "300"), ("GAME_START_ITEMS", "100220003x2"),
        });
        HostProcess.NoQuit(log);
        // The missing evolve button comes right after Whirlwind is learned, before it is raised to
        // level 2. The last list shows both new names with the levels they kept.
        HostProcess.InOrder(log,
            "learned skill 321102001 (skill_idx 2)",
            "no open control is named _btnEvolveSkill",
            "skill 321101001 (skill_idx 1) evolved to 321101002 at level 1, gold 200, materials left: 100220003 x1", "Skill.EvolveSkill",
            "skill 321102001 to level 2, gold 100",
            "skill 321102001 (skill_idx 2) evolved to 321102002 at level 2, gold 0, materials left: 100220003 x0", "Skill.EvolveSkill",
            "Skill.InformSkills", "\"Shield Bash II  Lv.1\"", "\"Whirlwind II  Lv.2\"");
    }

    [Fact]
    public void RunePage_TwoPagesBoughtWithMailedHeroCoins_TooFewCoinsRefused()
    {
        // Taking mail 1 gives 100 hero coins, exactly page 2's price. The next page is refused at
        // 0 coins until mail 2 adds the 300 that page 3 costs.
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/rune-page.txt" }, environment: new[]
        {
            ("GAME_START_EXP", "5000"), ("GAME_WELCOME_MAIL", "4:0:100,4:0:300"),
        });
        HostProcess.NoQuit(log);
        // The slice runs from just after the first buy's request to just before mail 2 is taken,
        // so it holds only the refusal.
        int[] at = HostProcess.InOrder(log,
            "\"A rune page can be bought.\"",
            "took mail 1 (kind 4 x100)",
            "\"Open this rune page for 100 hero coins?\"",
            "bought rune page 2, hero coins 0", "Rune.RunePageBuy",
            "\"Not enough hero coins.\"",
            "took mail 2 (kind 4 x300)",
            "bought rune page 3, hero coins 0", "Rune.RunePageBuy");
        // Page 3's refusal sends nothing.
        Assert.DoesNotContain("Rune.RunePageBuy", string.Join("\n", log.Split('\n')[(at[4] + 1)..at[6]]));
    }

    [Fact]
    public void Runes_TwoCombinesOfTheServersRunes_OneRuneAloneIsNotCombined()
    {
        // Eight runes, two of each of four ids, and 1000 gold. Each combine costs 100 gold and
        // cuts the count from 8 to 5, then from 5 to 2, so the final list ends at slot 01.
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/runes.txt" }, environment: new[]
        {
            ("GAME_START_RUNES", "351010001,351010001,351010002,351010002,351020001,351020001,351020002,351020002"),
            ("GAME_START_GOLD", "1000"),
        });
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "Rune.InformRunes", "UIItemRune07/_imgBg/_btnSlot",
            "gold 900, 5 runes", "Rune.Combine",
            "no open control is named UIRuneCompose/_btnCompose",
            "gold 800, 2 runes", "Rune.Combine",
            "UIBtnTitleGold/_btnProperty  [UIButton]  \"800\"", "UIItemRune01/_imgBg/_btnSlot");
        // Only the final drawing is checked. Without a "host> list" line, LastIndexOf returns -1
        // and Substring throws, which fails the test.
        Assert.DoesNotContain("UIItemRune02/_imgBg/_btnSlot", log.Substring(log.LastIndexOf("host> list")));
    }

    [Fact]
    public void RuneDesign_AnOptionAndAShapeScrollMadeFromTheirMaterials_TooFewMaterialsAskNothing()
    {
        // The option scroll takes 2 of 100220003 and 1 of 100270001, so 5/2 and 1/1 become 3/2 and
        // 0/1, which is too few for a second one. The shape scroll then takes the remaining 3.
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/rune-design.txt" }, environment: new[] { ("GAME_START_ITEMS", "100220003x5,100270001") });
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "_txtNeedItemLeftCount  [SpriteText]  \"5/2\"", "_txtNeedItemRightCount  [SpriteText]  \"1/1\"",
            "made design scroll 100240101 (1 held) from 2 of 100220003, 1 of 100270001; left: 100220003 x3, 100270001 x0", "Rune.CreateDesign",
            "_txtNeedItemLeftCount  [SpriteText]  \"3/2\"", "_txtNeedItemRightCount  [SpriteText]  \"0/1\"",
            "\"Not enough materials to make this scroll.\"",
            "made design scroll 100240201 (1 held) from 3 of 100220003; left: 100220003 x0", "Rune.CreateDesign",
            "UIItemTooltipRenewalMAIN/_imgBg  [BTButton]  \"Option Design Scroll\"",
            "UIItemTooltipRenewalMAIN/_imgBg  [BTButton]  \"Shape Design Scroll\"");
        // Splitting on the request text gives one more piece than it has occurrences, so 2 means
        // the refused scroll sent no request.
        Assert.Equal(2, log.Split("Rune.CreateDesign {").Length - 1);
        Assert.DoesNotContain("UIItemTooltipRenewalMAIN/_imgBg  [", log.Substring(log.LastIndexOf("host> list")));
    }

    [Fact]
    public void Pets_TwoSummonedOneFollowsAndIsEnchanted_NoPiecesNoEnchant()
    {
        // Summoning takes 10 pieces from each pet's 30 and 10. The Ice Wolf's enchant to grade 2
        // takes the 20 left, and its next need shows as 0/40. The Fire Drake at 0/20 keeps Enchant
        // disabled.
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/pets.txt" }, environment: new[]
        {
            ("GAME_START_PET_PIECES", "471010001:30,471020001:10"),
        });
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "Pet.PetInven", "_btnBg  [UIButton]  \"30/10\"", "_btnBg  [UIButton]  \"10/10\"",
            "summoned pet 471010001 (idx 1) to grade 1, 20 pieces left", "Pet.PetSummon",
            "summoned pet 471020001 (idx 2) to grade 1, 0 pieces left", "Pet.PetSummon",
            "_btnBg  [UIButton]  \"0/20\"", "_btnReinforce  [UIButton]  \"Enchant\"  (disabled)",
            "pets following: 471010001 in slot 1", "Pet.PetEquip",
            "enchanted pet 471010001 (idx 1) to grade 2, 0 pieces left", "Pet.PetEnchant",
            "_btnBg  [UIButton]  \"0/40\"");
        Assert.DoesNotContain("enchanted pet 471020001", log);
    }

    [Fact]
    public void PetUnequip_TwoPetsTakenOutOfTheFollowSlot_AnEmptySlotOffersNothing()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/pets.txt", "jobs/pet-unequip.txt" }, environment: new[]
        {
            ("GAME_START_PET_PIECES", "471010001:30,471020001:10"),
        });
        HostProcess.NoQuit(log);
        // at[3] is the first unequip's reply and at[4] the press of _btnEquip#2. at[7] is the list
        // after the equip reply and at[8] the Fire Drake's unequip offer.
        int[] at = HostProcess.InOrder(log,
            "pets following: 471010001 in slot 1",
            "_btnMentBg  [BTButton]  \"Unequip Ice Wolf Lv.1\"",
            "pet 471010001 no longer follows", "Pet.PetUnEquip",
            "host> press _btnEquip#2",
            "pets following: 471020001 in slot 1", "Pet.PetEquip", "host> list",
            "_btnMentBg  [BTButton]  \"Unequip Fire Drake Lv.1\"",
            "pet 471020001 no longer follows", "Pet.PetUnEquip");
        string[] lines = log.Split('\n');
        // The empty slot's tap asks nothing.
        Assert.DoesNotContain("UISystemPopUp", string.Join("\n", lines[(at[3] + 1)..at[4]]));
        // The equip's reply draws the open screen again: the Ice Wolf's row offers Equip, the Fire Drake's not.
        string[] equips = lines[at[7]..at[8]].TakeWhile(l => !l.StartsWith("host> press"))
                                            .Where(l => l.Contains("_btnEquip  [UIButton]")).Select(l => l.Trim()).ToArray();
        // The rows come in list order, so index 0 is the Ice Wolf and index 1 the Fire Drake that
        // now follows.
        Assert.Equal(2, equips.Length);
        Assert.EndsWith("_btnEquip  [UIButton]", equips[0]);
        Assert.EndsWith("(disabled)", equips[1]);
        // No pet is tapped between the second equip and the Fire Drake's unequip offer, so the
        // list at at[7] shows the redraw caused by the reply.
        Assert.DoesNotContain("host> press _btnPet", string.Join("\n", lines[at[5]..at[8]]));
        // In the last list neither pet follows, so no Equip button is disabled.
        Assert.DoesNotContain("_btnEquip  [UIButton]  (disabled)", log.Substring(log.LastIndexOf("host> list")));
    }

    [Fact]
    public void PetGrow_TwoExpItemsToTheHerosLevelAndAnEvolve_NoLevelPastTheHero()
    {
        // The evolve costs 500 gold (800 to 300), with its material shown as 2/2.
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/pets.txt", "jobs/pet-grow.txt" }, environment: new[]
        {
            ("GAME_START_PET_PIECES", "471010001:30,471020001:10"),
            ("GAME_START_EXP", "300"),
            ("GAME_START_GOLD", "800"),
            ("GAME_START_ITEMS", "100250003x2,100250004x1,100270001x1,100280001x2,100280002x1"),
        });
        HostProcess.NoQuit(log);
        // The first item raises exp to 100 and level 2, the second to 300 and level 3, the hero's
        // level, so the third item, another 100250003, is refused.
        HostProcess.InOrder(log,
            "_btnExpItem_3  [UIButton]  \"2\"", "_btnExpItem_4  [UIButton]  \"1\"",
            "fed pet 471010001 1 of item 100250003: exp 100, level 1 to 2, 1 items left", "Pet.PetLevel",
            "fed pet 471010001 1 of item 100250004: exp 300, level 2 to 3, 0 items left", "Pet.PetLevel",
            "_txtLevel  [SpriteText]  \"Lv.3\"",
            "\"A pet cannot grow past the hero's level.\"",
            "UIBtnTitleGold/_btnProperty  [UIButton]  \"800\"", "_imgMaterialBg_2  [UIButton]  \"2/2\"",
            "evolved pet 471010001 (idx 1) into 471010002, gold 300", "Pet.PetEvolve",
            "UIBtnTitleGold/_btnProperty  [UIButton]  \"300\"", "_txtName  [SpriteText]  \"Frost Wolf\"");
        // The refused third item sends nothing.
        Assert.Equal(2, log.Split("game server: Pet.PetLevel ").Length - 1);
    }
}
