using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

// Chat between two players (job 10): channel lines and whispers (host/jobs/chat-pair.txt), world lines by
// megaphone (host/jobs/worldchat-pair.txt), two hosts against one in-process server; guild lines between two
// members (host/jobs/guildchat-pair.txt) with a third player outside the guild (host/jobs/guildchat-ally.txt).
public class ChatTests
{
    [Fact]
    public void TwoPlayers_ChatOnTheChannelAndWhisper()
    {
        string[] scripts = { "new-user.txt", "jobs/chat-pair.txt" };
        var (server, logs) = HostProcess.AtOnce(new string[0], 0, scripts, scripts);
        Assert.Contains("channel server: whisper from Hero to Rival delivered to host", server);
        Assert.Contains("channel server: whisper from Rival to Hero delivered to host", server);
        Assert.Contains("channel server: whisper from Hero to Nobody: no such player on the channel", server);
        Assert.Equal(2, Regex.Matches(server, @"world chat server: host \d+ joined channel 1").Count);
        // No megaphone: none is sent.
        Assert.DoesNotContain("world chat server: megaphone line", server);

        foreach (string log in logs)
        {
            HostProcess.NoQuit(log);
            Assert.DoesNotContain("Send Log", log);
            // The world tab: both players' two lines, each under its name, the filtered word masked.
            string world = log.Substring(log.LastIndexOf("host> press _btnTabWorld", StringComparison.Ordinal));
            foreach (string name in new[] { "Hero", "Rival" })
                HostProcess.InOrder(world, "_txtChat  [SpriteText]  \" Hello over there\"", "_txtName  [SpriteText]  \"[" + name + "]\"",
                                    "_txtChat  [SpriteText]  \" Hello again, you *****\"", "_txtName  [SpriteText]  \"[" + name + "]\"");
            Assert.DoesNotContain("idiot", world);
            Assert.Contains("You are on world chat channel 1.", world);
            Assert.Contains("host: UIChatLargeChannel/_btnAttribute is disabled", log);
            // The whisper tab: the game's own refusal of a whisper to oneself, the one sent, the unknown
            // name refused, and the other's whisper: the other's name shows twice (sent and received).
            string secret = log.Substring(log.LastIndexOf("host> wait 2000", StringComparison.Ordinal));
            secret = secret.Substring(0, secret.IndexOf("host> press _btnTabWorld", StringComparison.Ordinal));
            string other = log.Contains("type _tefName Rival\nhost: no open control") ? "Rival" : "Hero";
            Assert.Contains("You cannot whisper to yourself.", secret);
            Assert.Matches("Nobody.* is not online\\.", secret);
            Assert.Equal(2, Regex.Matches(secret, Regex.Escape("_txtName  [SpriteText]  \"[" + other + "]\"")).Count);
        }
    }
    [Fact]
    public void TwoPlayers_WorldLinesByMegaphone()
    {
        string[] scripts = { "new-user.txt", "jobs/worldchat-pair.txt" };
        var (server, logs) = HostProcess.AtOnce(new[] { "--start-items", "100210010x2" }, 0, scripts, scripts);
        // Each line costs its sender one of its two megaphones and goes to both players; the megaphone
        // pressed with nothing written sends nothing.
        foreach (string name in new[] { "Hero", "Rival" })
            HostProcess.InOrder(server, "world chat server: megaphone line from " + name + " (channel 1, 1 megaphone(s) left) to 2 host(s): Hear this, every channel",
                                "world chat server: megaphone line from " + name + " (channel 1, 0 megaphone(s) left) to 2 host(s): A second word to the world");
        Assert.Equal(4, Regex.Matches(server, "world chat server: megaphone line").Count);

        foreach (string log in logs)
        {
            HostProcess.NoQuit(log);
            Assert.DoesNotContain("Send Log", log);
            // The megaphones given are the game's: its button takes the taps. The world tab: both players'
            // lines, each under its name, once.
            Assert.DoesNotContain("_btnAttribute is disabled", log);
            string world = log.Substring(log.LastIndexOf("host> press _btnTabWorld", StringComparison.Ordinal));
            foreach (string line in new[] { "Hear this, every channel", "A second word to the world" })
                foreach (string name in new[] { "Hero", "Rival" })
                    Assert.Matches(Regex.Escape("_txtChat  [SpriteText]  \" " + line + "\"") + "\n[^\n]*" + Regex.Escape("_txtName  [SpriteText]  \"[" + name + "]\""), world);
            Assert.Equal(4, Regex.Matches(world, Regex.Escape("_txtChat  [SpriteText]  \" ")).Count);
        }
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
