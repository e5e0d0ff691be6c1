using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Xunit;

// Chat between two players (job 10): whispers and a chat line's name searched (host/jobs/chat-pair.txt), world lines by
// megaphone and a piece of gear's announcement (host/jobs/worldchat-pair.txt, then worldchat-again.txt), two hosts
// against one in-process server; guild lines between two members (host/jobs/guildchat-pair.txt) with a third player
// outside the guild (host/jobs/guildchat-ally.txt).
public class ChatTests
{
    [Fact]
    public void TwoPlayers_Whisper_AndSearchTheNameOfAChatLine()
    {
        // Rival is an Archer (row 3's class scripts).
        var (server, logs) = HostProcess.AtOnce(new string[0], 4000, new[] { "new-user.txt", "jobs/chat-pair.txt", "jobs/chat-search.txt" },
                                                new[] { "jobs/new-class.txt", "jobs/class-archer.txt", "jobs/new-class-hero.txt", "jobs/chat-pair.txt", "jobs/chat-searched.txt" });
        Assert.Contains("channel server: whisper from Hero to Rival delivered to host", server);
        Assert.Contains("channel server: whisper from Rival to Hero delivered to host", server);
        Assert.Contains("channel server: whisper from Hero to Nobody: no such player on the channel", server);
        // A whisper with its name left empty goes nowhere, not to the name field's hint.
        Assert.DoesNotMatch("whisper from \\w+ to Name", server);
        Assert.Equal(2, Regex.Matches(server, @"world chat server: host \d+ joined channel 1").Count);
        // No megaphone: none is sent.
        Assert.DoesNotContain("world chat server: megaphone line", server);
        // The nickname search: each player's tap on world chat's notice asks for its empty name, refused; Hero's
        // tap on the name of its last whisper's line finds Rival's character.
        Assert.Equal(2, Regex.Matches(server, "-> error NoSuchCharacter: no character is named ''").Count);
        Assert.Contains("game server: nickname 'Rival' found: character 2 of user 2", server);

        for (int i = 0; i < 2; i++)
        {
            string log = logs[i], other = i == 0 ? "Rival" : "Hero";
            HostProcess.NoQuit(log);
            Assert.DoesNotContain("Send Log", log);
            // The world tab: world chat's notice alone; the refusal of its name's search is the game's error popup.
            string world = log.Substring(log.LastIndexOf("host> press _btnTabWorld", StringComparison.Ordinal));
            Assert.Contains("You are on world chat channel 1.", world);
            Assert.Single(Regex.Matches(world.Substring(0, world.IndexOf("host> press UIChatLargeChannel/_scrList", StringComparison.Ordinal)), "_txtChat  \\[SpriteText]"));
            HostProcess.InOrder(world, "host> press UIChatLargeChannel/_scrList", "_btnMentBg  [BTButton]  \"Error Code : 9005\"");
            Assert.Contains("host: UIChatLargeChannel/_btnAttribute is disabled", log);
            // The whisper tab: the game's own refusal of a whisper to oneself, the one sent, the unknown
            // name refused, and the other's whisper: the other's name shows under both (sent and received).
            string secret = log.Substring(log.IndexOf("host> wait 2000", StringComparison.Ordinal));
            secret = secret.Substring(0, secret.IndexOf("host> press _btnTabWorld", StringComparison.Ordinal));
            Assert.Contains("You cannot whisper to yourself.", secret);
            Assert.Matches("Nobody.* is not online\\.", secret);
            Assert.Equal(2, Regex.Matches(secret, Regex.Escape("_txtChat  [SpriteText]  \" A word for you alone\"") + "\n[^\n]*"
                                                  + Regex.Escape("_txtName  [SpriteText]  \"[" + other + "]\"")).Count);
        }
        // Hero's search opened the menu of the name found; Rival, still in, got the whisper before it. The menu's profile
        // shows Rival's account as the server keeps it: its one character, an Archer of level 1, and the Archer's start
        // gear worn (weapon, quiver, helmet, armour), Hero free to ask it to be a friend.
        Assert.Contains("game server: character 2's account shown: 'Rival' class 300000002 level 1 gear score 0 wearing 102010001, 102030001, 102040001, 102020001", server);
        HostProcess.InOrder(logs[0], "host> press UIChatLargeSecret/_scrList/Mover/UIChatLargeSlotRoot/slot/_pos/_txtName/_btnName#6",
                            "UIChatCharacterInfo/_container/_imgBg/_txtName  [SpriteText]  \"Rival\"", "host> press UIChatCharacterInfo/_container/_imgBg/_btnInfo");
        string profile = logs[0].Substring(logs[0].LastIndexOf("host> press UIChatCharacterInfo", StringComparison.Ordinal));
        Assert.Matches("UIOtherPlayerCharactersInfo/_imgBg/_btnRequestFriend  \\[UIButton]  \"Add Friend\"\r?\n", profile);
        HostProcess.InOrder(profile, "_btnSlotBg/_txtName  [SpriteText]  \"Rival\"", "_btnSlotBg/_txtLevelClass  [SpriteText]  \"[#FFF799]Lv.1 Archer\"",
                            "UIOtherPlayerEquipInfo/_imgCharacterBg/_imgNameBg/_txtName  [SpriteText]  \"[#FFD146]Lv.1  Rival\"");
        Assert.Single(Regex.Matches(profile, "UIOtherPlayerCharactersInfoSlotRoot/slot/_btnSlotBg  "));
        foreach (string slot in new[] { "Weapon", "SubWeapon", "Helmet", "Armor" })
            Assert.Contains("UIOtherPlayerEquipInfo/_imgCharacterBg/_btnSlot" + slot + "/UIItem/_btnItem", profile);
        Assert.DoesNotContain("_btnSlotGloves/UIItem", profile);
        Assert.Equal(3, Regex.Matches(logs[1].Substring(logs[1].LastIndexOf("host> list", StringComparison.Ordinal)), Regex.Escape("_txtName  [SpriteText]  \"[Hero]\"")).Count);
    }

    [Fact]
    public void TwoPlayers_WorldLinesByMegaphone()
    {
        string[] scripts = { "new-user.txt", "jobs/worldchat-pair.txt" };
        string[] logs = null;
        string again = null;
        string server = HostProcess.WithServer(new[] { "--start-items", "100210010x2,100410002x10" }, player =>
        {
            logs = Task.WhenAll(new[] { 0, 1 }.Select(i => Task.Run(() => player("player" + i, true, scripts)))).Result;
            again = player("player0", false, "jobs/login.txt", "jobs/worldchat-again.txt");
        });
        // Each line costs its sender one of its two megaphones and goes to both players; the megaphone
        // pressed with nothing written, in its rest or with none left sends nothing.
        foreach (string name in new[] { "Hero", "Rival" })
        {
            HostProcess.InOrder(server, "world chat server: megaphone line from " + name + " (channel 1, 1 megaphone(s) left) to 2 host(s): Hear this, every channel",
                                "world chat server: megaphone line from " + name + " (channel 1, 0 megaphone(s) left) to 2 host(s): A second word to the world");
            // The Shardforged Sword each made is announced to both players on its channel.
            Assert.Matches("world chat server: item announcement from " + name + @" \(item \d+ of code 100010021, place 920600001\) to 2 host\(s\) on channel 1", server);
        }
        Assert.Equal(4, Regex.Matches(server, "world chat server: megaphone line").Count);
        Assert.DoesNotMatch("world chat server: [^\n]* refused", server);

        foreach (string log in logs)
        {
            HostProcess.NoQuit(log);
            Assert.DoesNotContain("Send Log", log);
            // The world tab: both players' lines, each under its name, once, and both announcements, the
            // sword, at +0, named with nothing after its name.
            string world = log.Substring(log.LastIndexOf("host> press _btnTabWorld", StringComparison.Ordinal));
            foreach (string name in new[] { "Hero", "Rival" })
            {
                foreach (string line in new[] { "Hear this, every channel", "A second word to the world" })
                    Assert.Matches(Regex.Escape("_txtChat  [SpriteText]  \" " + line + "\"") + "\n[^\n]*" + Regex.Escape("_txtName  [SpriteText]  \"[" + name + "]\""), world);
                Assert.Matches("_txtChat  \\[SpriteText]  \"[^\"\n]* went to [^\"\n]*Forest of Beginnings[^\"\n]* came back with [^\"\n]*\\)Shardforged SwordRGBA\\([^)\n]*\\)!\"\n[^\n]*_txtName  \\[SpriteText]  \"[^\"]*" + name + "\"", world);
            }
            Assert.Equal(4, Regex.Matches(world, Regex.Escape("_txtChat  [SpriteText]  \" ")).Count);
            // The button rests after a line: a line written then is not sent.
            HostProcess.InOrder(log, "host> write UIChatLargeChannel/_imgInputBg/_txtFieldInput Too soon", "host: UIChatLargeChannel/_btnAttribute is disabled");
        }
        // Logged in again after the last megaphone, the bag read anew: the button stays disabled.
        HostProcess.NoQuit(again);
        HostProcess.InOrder(again, "host> write UIChatLargeChannel/_imgInputBg/_txtFieldInput One more word", "host: UIChatLargeChannel/_btnAttribute is disabled",
                            "UIChatLargeChannel/_btnAttribute  [UIButton]  (disabled)");
    }

    [Fact]
    public void GuildMembers_ChatInTheirGuild_NotToAPlayerOutside()
    {
        string[] pair = { "new-user.txt", "jobs/guildchat-pair.txt" };
        var (server, logs) = HostProcess.AtOnce(new[] { "--guild", "Knights:Hero,Rival" }, 0, pair, pair,
                                                new[] { "jobs/friends-ally.txt", "jobs/guildchat-ally.txt" });
        // The members alone are put in the guild's group of the guild chat relay, each checked by its session
        // key and guild; Ally, in no guild, never asks for the guild chat.
        Assert.Matches(@"guild chat server: 'Hero' \(host \d+\) is in guild 1's group \(1 in it\)", server);
        Assert.Matches(@"guild chat server: 'Rival' \(host \d+\) is in guild 1's group \(2 in it\)", server);
        Assert.Equal(2, Regex.Matches(server, @"proud relay \(guild chat\): host \d+ registered with its login's session key").Count);
        Assert.Equal(2, Regex.Matches(server, "ChannelUrl.GuildChatUrl").Count);

        foreach (string log in logs)
        {
            HostProcess.NoQuit(log);
            Assert.DoesNotContain("Send Log", log);
            // Each player sees both members' name tags with the guild: the guild the server founds has an emblem.
            foreach (string name in new[] { "Hero", "Rival" })
                Assert.Contains("UISquareGuildPlayerName" + name + "/_container/_imgBg/_txtGuildName  [SpriteText]  \"[#FFF568][Knights]\"", log);
        }
        // The guild page of each member: both members' two lines, each under its grade and name.
        foreach (string log in logs.Take(2))
        {
            string guild = log.Substring(log.LastIndexOf("host> wait 2000", StringComparison.Ordinal));
            foreach (var (grade, name) in new[] { ("Master", "Hero"), ("Member", "Rival") })
                foreach (string line in new[] { "For the guild alone", "Knights, to the hall" })
                    Assert.Matches(Regex.Escape("_txtChat  [SpriteText]  \" " + line + "\"") + "\n[^\n]*_txtName  \\[SpriteText]  \"[^\"]*\\[" + grade + "\\] [^\"]*\\[" + name + "\\]\"", guild);
            Assert.Equal(4, Regex.Matches(guild, Regex.Escape("_txtChat  [SpriteText]  \" ")).Count);
            Assert.DoesNotContain("Anyone in a guild?", guild);
        }
        // Hero, in first, is told when Rival comes in.
        Assert.Single(logs.Take(2), log => log.Contains("[Member] Rival is online."));
        // Ally's guild page: its own line was not sent (in no guild, the game has no guild chat), and no
        // member's line came.
        string ally = logs[2].Substring(logs[2].LastIndexOf("host> wait 3000", StringComparison.Ordinal));
        Assert.DoesNotContain("_txtChat", ally);
    }
}
