// Stand-in for the game's guild chat server (the ProudNet server of GuildNetClient): a ProudNet relay whose
// one RMI to the server is HSGuildC2S RequestRegisterInfo(guildSeq, mac_address). The relay checks the session
// key; the server then checks that the key's character is a member of that guild, puts the client in its
// guild's P2P group (one group a guild: ProudRelay.Group + the guild's seq) and answers HSGuildS2C
// NotifyRegisterInfoComplete(p2pGroupID, serverVersion, errType 0). A wrong key or a guild not the character's
// is answered with errType 1 and no group. The members' lines (HSGuildC2C GuildChat) then go to their guild's
// group alone, through the relay.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Nettention.Proud;

namespace GameServer
{
    public sealed class GuildChatServer
    {
        readonly TextWriter _log;
        readonly ProudRelay _relay;
        readonly GameState _state;
        readonly GameService _game;
        readonly string _version;

        /// <summary> The registration's reading: the session key after the guild seq; a good key is answered
        /// once the guild is checked (Register). </summary>
        public static ProudRelay.Registration Registration(string serverVersion) => new ProudRelay.Registration
        {
            ReadSessionKey = m => { Marshaler.Read(m, out int _); Marshaler.Read(m, out string key); return key; },
            Answer = (host, error) => error == 0 ? null : Complete(HostID.HostID_None, serverVersion, error),
        };

        public GuildChatServer(ProudRelay relay, GameState state, GameService game, string serverVersion, TextWriter log)
        {
            _log = log;
            _relay = relay;
            _state = state;
            _game = game;
            _version = serverVersion;
            relay.OneGroup = false;
            relay.Registered = Register;
        }

        void Register(HostID host, Message m)
        {
            Marshaler.Read(m, out int guildSeq);
            Marshaler.Read(m, out string key);
            GameCharacter c = _state.PlayingCharacterOfKey(key);
            int mine = c == null ? 0 : _game.JoinedGuildSeq(c);
            if (guildSeq <= 0 || guildSeq != mine)
            {
                _relay.Send(host, Complete(HostID.HostID_None, _version, 1));
                _log.WriteLine("guild chat server: host " + (int)host + " refused: guild " + guildSeq + " is not the guild of " + (c == null ? "a character playing" : "'" + c.Name + "'"));
                return;
            }
            HostID group = ProudRelay.Group + guildSeq;
            int count = _relay.JoinGroup(host, group);
            _relay.Send(host, Complete(group, _version, 0));
            _log.WriteLine("guild chat server: '" + c.Name + "' (host " + (int)host + ") is in guild " + guildSeq + "'s group (" + count + " in it)");
        }

        static Message Complete(HostID group, string version, int error)
        {
            var w = new Message();
            w.Write(ProudRelay.NotifyRegisterInfo);
            Marshaler.Write(w, group);
            Marshaler.Write(w, version);
            Marshaler.Write(w, error);
            return w;
        }
    }

    public sealed partial class GameService
    {
        /// <summary> The seq of the guild the character is a member of (not asking to join); 0 for none. </summary>
        public int JoinedGuildSeq(GameCharacter c)
        {
            lock (_state) return JoinedGuild(c)?.Seq ?? 0;
        }

        /// <summary> The guild the character is a member of (not asking to join); null for none. </summary>
        ServerGuild JoinedGuild(GameCharacter c) => _guilds.FirstOrDefault(g => g.Members.Any(m => m.Character == c && m.State == GuildMember.Joined));

        /// <summary> The login's guild section, which the game reads as the player's guild and place in it
        /// (CharacterProtocol: one map for both): the guild's and the member's fields of Guild.Inform's answer. </summary>
        Dictionary<string, object> LoginGuild(GameCharacter c)
        {
            lock (_state)
            {
                Dictionary<string, object> mine = MyGuild(c, _guilds.FirstOrDefault(g => g.Members.Any(m => m.Character == c)));
                var data = new Dictionary<string, object>((Dictionary<string, object>)mine["guild"]);
                foreach (var field in (Dictionary<string, object>)mine["member"]) data[field.Key] = field.Value;
                return data;
            }
        }
    }
}
