// Stand-in for the game's server: the social part's commands, mail (PostCommands.cs), friends
// (FriendCommands.cs) and guilds (GuildCommands.cs); and the nickname search that a tap on a chat line's name sends.
using System;
using System.Collections;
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
        }
    }
}
