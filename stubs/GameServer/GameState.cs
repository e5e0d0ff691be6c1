// Stand-in for the game's server: what it keeps in memory while it runs (accounts, sessions,
// characters). Nothing is stored on disk: a new server run starts with no accounts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed class Account
    {
        public int UserSeq;
        public string ZenvalorID;
        public string Uid;
        public int LastServer;
    }

    public sealed class Session
    {
        public int Link;          // "c": handed out at login, sent back with every later request
        public string MacAddress; // the session key the ProudNet servers are told
        public Account Account;
        public int ServerID;
        public int CharacterSeq;
    }

    public sealed class GameCharacter
    {
        public int Seq;
        public int UserSeq;
        public int ServerID;
        public int ClassCode;
        public string Name;
        public int LevelCode;
        public int ParagonCode;
        public DateTime Created;
        public readonly List<int> WornItems = new List<int>(); // item codes (table 10) of the gear worn, from the class's start set
    }

    public sealed class GameState
    {
        public const int FirstLevelCode = 310110001; // table 31: level 1
        public const int ServerID = 1;                // the one server of the server list

        readonly Dictionary<string, Account> _accountsByUid = new Dictionary<string, Account>();
        readonly Dictionary<int, Session> _sessions = new Dictionary<int, Session>();
        readonly List<GameCharacter> _characters = new List<GameCharacter>();
        readonly Random _random = new Random();
        int _lastUserSeq, _lastCharacterSeq, _lastLink;

        /// <summary> The account of a device/sign-in uid; a new one on first sight. </summary>
        public Account AccountOf(string uid)
        {
            lock (this)
            {
                if (!_accountsByUid.TryGetValue(uid, out var account))
                {
                    int seq = ++_lastUserSeq;
                    _accountsByUid[uid] = account = new Account { UserSeq = seq, ZenvalorID = "user" + seq, Uid = uid };
                }
                return account;
            }
        }

        public Account AccountByZenvalorID(string id)
        {
            lock (this) return _accountsByUid.Values.FirstOrDefault(a => a.ZenvalorID == id);
        }

        public Session Login(Account account, int serverID)
        {
            lock (this)
            {
                var bytes = new byte[16];
                _random.NextBytes(bytes);
                var session = new Session { Link = ++_lastLink, MacAddress = Convert.ToHexString(bytes), Account = account, ServerID = serverID };
                _sessions[session.Link] = session;
                account.LastServer = serverID;
                return session;
            }
        }

        public Session SessionOf(int link)
        {
            lock (this) return _sessions.TryGetValue(link, out var s) ? s : null;
        }

        /// <summary> The latest session of a user, for a request that names its user but not its link. </summary>
        public Session SessionOfUser(int userSeq)
        {
            lock (this) return _sessions.Values.LastOrDefault(s => s.Account.UserSeq == userSeq);
        }

        public List<GameCharacter> CharactersOf(int userSeq, int serverID)
        {
            lock (this) return _characters.Where(c => c.UserSeq == userSeq && c.ServerID == serverID).ToList();
        }

        public GameCharacter Character(int seq)
        {
            lock (this) return _characters.FirstOrDefault(c => c.Seq == seq);
        }

        public bool NameTaken(string name)
        {
            lock (this) return _characters.Any(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        public GameCharacter CreateCharacter(int userSeq, int serverID, int classCode, string name)
        {
            lock (this)
            {
                var character = new GameCharacter
                {
                    Seq = ++_lastCharacterSeq, UserSeq = userSeq, ServerID = serverID, ClassCode = classCode, Name = name,
                    LevelCode = FirstLevelCode, ParagonCode = 0, Created = DateTime.UtcNow,
                };
                _characters.Add(character);
                return character;
            }
        }
    }
}
