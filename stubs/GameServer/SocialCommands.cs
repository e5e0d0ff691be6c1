// Stand-in for the game's server: the social commands, mail (PostCommands.cs), friends
// (FriendCommands.cs) and guilds (GuildCommands.cs); the nickname search that a tap on a chat line's name sends, and
// another player's characters and gear that the friend list's, the guild members' and the chat menu's info buttons ask for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameService
    {
        void AddSocialCommands()
        {
            AddPostCommands();
            AddFriendCommands();
            AddGuildCommands();

            // Character.SearchNick(nick): the character of that name, as CharacterProtocol.ReceiveSearchNick reads it
            // (the other player's menu then opens on it); an unknown or empty name is refused.
            On(Protocols.Character.SearchNick, r =>
            {
                _ = r.LoggedIn;
                string nick = r.Text("nick");
                GameCharacter c = _state.CharacterNamed(nick) ?? throw new CommandError(ServerError.NoSuchCharacter, "no character is named '" + nick + "'");
                _log.WriteLine("game server: nickname '" + nick + "' found: character " + c.Seq + " of user " + c.UserSeq);
                return Map(ProtocolKey.UserSeq, c.UserSeq, ProtocolKey.CharacterSeq, c.Seq, "character_code", c.ClassCode, "character_name", c.Name);
            });

            // Mode.InformOterhPlayerList(character_seq = the character looked at): its account's characters as
            // ModeProtocol.ParseCharactersInfo reads them (each with its gear score as the game last reported it, its worn
            // gear and costumes), the account's VIP level (table 39) and the character's guild. The server keeps no
            // representative character (Character.RepresentCharacter is sent from character select alone): none is given.
            On(Protocols.Mode.InformOterhPlayerList, r =>
            {
                Playing(r);
                GameCharacter asked = _state.Character(r.Int(ProtocolKey.CharacterSeq))
                    ?? throw new CommandError(ServerError.NoSuchCharacter, "no character " + r.Int(ProtocolKey.CharacterSeq));
                var characters = new ArrayList();
                foreach (GameCharacter c in _state.CharactersOf(asked.UserSeq, asked.ServerID))
                    lock (c)
                    {
                        characters.Add(Map("character", PlayerData(c), "equip", WornItems(c), "costume", WornCostumes(c)));
                        _log.WriteLine("game server: character " + asked.Seq + "'s account shown: '" + c.Name + "' class " + c.ClassCode + " level "
                                       + Level(c) + " gear score " + c.GearScore + " wearing " + string.Join(", ", c.Items.Where(i => i.Equipped).Select(i => i.Code)));
                    }
                Dictionary<string, object> guild;
                lock (_state) guild = (Dictionary<string, object>)MyGuild(asked, JoinedGuild(asked))["guild"];
                return Map("user", Map("vip_code", VipCode(_state.AccountOfUser(asked.UserSeq))), "characters", characters, "guild", guild);
            });
        }
    }
}
