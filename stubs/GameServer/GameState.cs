// Stand-in for the game's server: what it keeps in memory while it runs (accounts, sessions,
// characters); each job's own state is a partial of these classes in that job's file. Nothing is stored on
// disk: a new server run starts with no accounts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public sealed partial class Account
    {
        public int UserSeq;
        public string ZenvalorID;
        public string Uid;
        public int LastServer;
        public int Cash;          // gems: the user's, shared by the user's characters (UserInfo "cash")
    }

    public sealed partial class Session
    {
        public int Link;          // "c": handed out at login, sent back with every later request
        public string MacAddress; // the session key the ProudNet servers are told
        public Account Account;
        public int ServerID;
        public int CharacterSeq;
    }

    public sealed partial class GameCharacter
    {
        public int Seq;
        public int UserSeq;
        public int ServerID;
        public int ClassCode;
        public string Name;
        public int LevelCode;
        public int ParagonCode;
        public DateTime Created;
        public int Gold, HeroCoin, Powder, PremiumPowder; // the character's currencies (GameInfo.SetMoney's order after the gems)
        public int PvpCoin, GuildCoin, FriendPoint; // the daily shops' further currencies (the league's is AsyncLeagueCoin)
        public int Exp, ParagonExp;
        public int EnchantMileage;    // item_enchant_mileage: what enchanting has gathered (ReinforceEquipController._mileage)
        public readonly List<ServerItem> Items = new List<ServerItem>(); // the bag and the gear worn
    }

    /// <summary> One item a character holds (table 10 code), as ItemManager.CreateItem reads it. </summary>
    public sealed partial class ServerItem
    {
        public int Seq;           // the server's item_seq, unique on the server
        public int Code;
        public int Count = 1;
        public int Level = 1;
        public int Exp, ParagonExp;
        public int EnchantMileage;    // item_enchant_mileage: what enchanting has gathered (ReinforceEquipController._mileage)
        public bool Equipped;
    }

    public sealed partial class GameState
    {
        public const int FirstLevelCode = 310110001; // table 31: level 1
        public const int ServerID = 1;                // the one server of the server list

        readonly Dictionary<string, Account> _accountsByUid = new Dictionary<string, Account>();
        readonly Dictionary<int, Session> _sessions = new Dictionary<int, Session>();
        readonly List<GameCharacter> _characters = new List<GameCharacter>();
        readonly Random _random = new Random();
        public readonly DateTime Started = DateTime.Now; // the server's registration date in the server list
        int _lastUserSeq, _lastCharacterSeq, _lastItemSeq;

        /// <summary> The account of a device/sign-in uid; a new one on first sight. </summary>
        public Account AccountOf(string uid)
        {
            lock (this)
            {
                if (!_accountsByUid.TryGetValue(uid, out var account))
                {
                    // The account's id is handed out by this sign-in only, and is not guessed from its number.
                    _accountsByUid[uid] = account = new Account { UserSeq = ++_lastUserSeq, ZenvalorID = NewKey(), Uid = uid };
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
                int link;
                do link = _random.Next(1, int.MaxValue); while (_sessions.ContainsKey(link));
                var session = new Session { Link = link, MacAddress = NewKey(), Account = account, ServerID = serverID };
                _sessions[session.Link] = session;
                account.LastServer = serverID;
                return session;
            }
        }

        string NewKey()
        {
            var bytes = new byte[16];
            _random.NextBytes(bytes);
            return Convert.ToHexString(bytes);
        }

        public Session SessionOf(int link)
        {
            lock (this) return _sessions.TryGetValue(link, out var s) ? s : null;
        }

        /// <summary> Whether a login handed out this session key (mac_address). </summary>
        public bool IsSessionKey(string key)
        {
            lock (this) return _sessions.Values.Any(s => s.MacAddress == key);
        }

        public List<GameCharacter> CharactersOf(int userSeq, int serverID)
        {
            lock (this) return _characters.Where(c => c.UserSeq == userSeq && c.ServerID == serverID).ToList();
        }

        public GameCharacter Character(int seq)
        {
            lock (this) return _characters.FirstOrDefault(c => c.Seq == seq);
        }

        public bool NameTaken(string name) => CharacterNamed(name) != null;

        /// <summary> The character of that name (names are unique, whatever their case); null for none. </summary>
        public GameCharacter CharacterNamed(string name)
        {
            lock (this) return _characters.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary> A new item of a code, with a new item_seq, put in a character's items. </summary>
        public ServerItem GiveItem(GameCharacter character, int code, int count = 1, bool equipped = false)
        {
            lock (this)
            {
                var item = new ServerItem { Seq = ++_lastItemSeq, Code = code, Count = count, Equipped = equipped };
                character.Items.Add(item);
                return item;
            }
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
