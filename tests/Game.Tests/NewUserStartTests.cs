using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

// The host plays the start on the engine as a new program finds it: its test runs before the others,
// whose requests and screens would still be about.
[assembly: TestCollectionOrderer("NewUserStartFirst", "Game.Tests")]

public class NewUserStartFirst : ITestCollectionOrderer
{
    public IEnumerable<ITestCollection> OrderTestCollections(IEnumerable<ITestCollection> collections)
        => collections.OrderBy(c => c.DisplayName.Contains(nameof(NewUserStartTests)) ? 0 : 1);
}

// The start as a new user plays it (host/new-user.txt): the host's player loop, IntroEntry and the
// stand-in server, from the intro to the village; and a class other than the Knight chosen on the create screen.
public class NewUserStartTests
{
    [Fact]
    public void NewUser_GoesFromTheIntroToTheVillage()
    {
        string data = Path.Combine(Path.GetTempPath(), "game-tests-host-" + Guid.NewGuid().ToString("N"));
        var settings = new Host.HostSettings { Port = GameLoop.FreePort(), Fast = true, FrameLimit = 20000, PersistentData = data, Fresh = true };
        var log = new StringWriter();
        try
        {
            using (TextReader script = File.OpenText(Path.Combine(AppContext.BaseDirectory, "new-user.txt")))
                Host.Program.Run(settings, script, log);
        }
        finally
        {
            PlayerLoop.PersistentDataPath = GameLoop.DataPath;
            Directory.Delete(data, true);
        }

        string[] lines = log.ToString().Split('\n');
        int At(string text)
        {
            int i = Array.FindIndex(lines, l => l.Contains(text));
            Assert.True(i >= 0, "not in the log: " + text);
            return i;
        }
        // The intro's steps in order (version, sign-in, login), then the character made and the village.
        int[] order =
        {
            At("Version.CheckVersion"), At("User.UserInfo"), At("User.Login"), At("Character.InformCharacters"),
            At("created character 1 'Hero'"), At("Character.InformLoginCharacter"), At("UIControlManager/UIVillageMenu/"),
        };
        Assert.Equal(order.OrderBy(i => i), order);

        // Another class chosen on the create screen (host/jobs/class-assassin.txt): the Assassin is made and enters the
        // village in its start set, whose four pieces the character window shows worn, and its skill lines are listed.
        string assassin = HostProcess.Run(new[] { "jobs/new-class.txt", "jobs/class-assassin.txt", "jobs/new-class-hero.txt", "jobs/class-village.txt" });
        HostProcess.NoQuit(assassin);
        HostProcess.InOrder(assassin,
            "UICharacterSelect/_middleCenterContainer/_imgInfoBg/_txtClass  [SpriteText]  \"Assassin\"",
            "game server: created character 1 'Hero' class 300000005",
            "_slotWeapon/UIItem/_imgComposeBG/_txtComposeLevel  [SpriteText]  \"Lv.1\"",
            "_slotSubWeapon/UIItem/_imgComposeBG/_txtComposeLevel  [SpriteText]  \"Lv.1\"",
            "_slotHead/UIItem/_imgComposeBG/_txtComposeLevel  [SpriteText]  \"Lv.1\"",
            "_slotArmor/UIItem/_imgComposeBG/_txtComposeLevel  [SpriteText]  \"Lv.1\"",
            "_txtSkillName  [SpriteText]  \"Shroud Cutter  Learnable\"",
            "_txtSkillName  [SpriteText]  \"Shadow Step  Learnable\"",
            "_txtSkillName  [SpriteText]  \"Darkness Wave  Learnable\"");
    }
}
