// Stand-in for the game's server: friends (FriendProtocol). The server keeps, per character, its friends,
// the requests it sent and when it last gave each friend stamina. A request goes to a character found by
// name; the other side accepts (both become friends) or refuses; stamina is given to a friend once a
// day, as a mail in the friend's stamina box (PostCommands.cs); a friend can be deleted. Nobody is found
// nearby (NearbyMsgManager).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public readonly HashSet<int> Friends = new HashSet<int>();             // character seqs, on both sides
        public readonly HashSet<int> FriendRequests = new HashSet<int>();      // asked, not yet answered
        public readonly Dictionary<int, DateTime> StaminaGiven = new Dictionary<int, DateTime>(); // friend -> last given
        public DateTime LastSeen = DateTime.UtcNow;
        public int GearScore;     // the hero's gear score, as the game last reported it (PartyServer's registration)
    }

    public sealed partial class GameState
    {
        public List<GameCharacter> CharactersWhere(Func<GameCharacter, bool> test)
        {
            lock (this) return _characters.Where(test).ToList();
        }
    }

    public sealed partial class GameService
    {
        public const int MaxFriends = 50;             // FriendProtocol: the client's friend limit
        public const int FriendStaminaGift = 1;       // stamina points a friend gives in a day
        public const int FriendStateFriend = 1, FriendStateAsked = 2, FriendStateAsking = 3; // FriendProtocol.ReceiveGetFriendList
        static readonly TimeSpan StaminaGiftInterval = TimeSpan.FromDays(1);
        const ServerError FriendRefused = (ServerError)9602;

        void AddFriendCommands()
        {
            On(Protocols.Friend.GetFriendList, r =>
            {
                GameCharacter me = WelcomedCharacter(r);
                me.LastSeen = DateTime.UtcNow;
                var list = new ArrayList();
                lock (_state)
                {
                    foreach (int seq in me.Friends) list.Add(FriendData(_state.Character(seq), FriendStateFriend, me));
                    foreach (int seq in me.FriendRequests) list.Add(FriendData(_state.Character(seq), FriendStateAsked, me));
                    foreach (GameCharacter asking in _state.CharactersWhere(c => c.FriendRequests.Contains(me.Seq)))
                        list.Add(FriendData(asking, FriendStateAsking, me));
                }
                return list;
            });
            // A name nobody has is answered with no character (the client says none was found).
            On(Protocols.Friend.FindFriend, r =>
            {
                GameCharacter me = WelcomedCharacter(r);
                GameCharacter found = _state.CharactersWhere(c => c.ServerID == me.ServerID
                    && string.Equals(c.Name, r.Text("target_name").Trim(), StringComparison.OrdinalIgnoreCase)).FirstOrDefault();
                _log.WriteLine("game server: '" + me.Name + "' looked for '" + r.Text("target_name") + "': "
                               + (found == null ? "nobody has that name" : "character " + found.Seq));
                return found == null ? null : FriendData(found, 0, me);
            });
            On(Protocols.Friend.reccomendFriendList, r =>
            {
                GameCharacter me = WelcomedCharacter(r);
                lock (_state)
                    return new ArrayList(_state.CharactersWhere(c => c.ServerID == me.ServerID && c.Seq != me.Seq && !me.Friends.Contains(c.Seq)
                                                                     && !me.FriendRequests.Contains(c.Seq) && !c.FriendRequests.Contains(me.Seq))
                        .Take(10).Select(c => (object)FriendData(c, 0, me)).ToList());
            });
            On(Protocols.Friend.FriendNearestCount, r => { WelcomedCharacter(r); return Map("count", 0); });
            On(Protocols.Friend.Invite, r =>
            {
                GameCharacter me = WelcomedCharacter(r);
                lock (_state)
                {
                    GameCharacter other = OtherCharacter(me, r.Int("target_seq"));
                    if (me.Friends.Contains(other.Seq) || me.FriendRequests.Contains(other.Seq) || other.FriendRequests.Contains(me.Seq))
                        throw new CommandError(FriendRefused, "'" + me.Name + "' and '" + other.Name + "' are friends or one has asked already");
                    if (me.Friends.Count >= MaxFriends || other.Friends.Count >= MaxFriends)
                        throw new CommandError(FriendRefused, "a friend list is full");
                    me.FriendRequests.Add(other.Seq);
                    _log.WriteLine("game server: '" + me.Name + "' asked '" + other.Name + "' to be friends");
                    return Map("target_seq", other.Seq);
                }
            });
            On(Protocols.Friend.Accept, r =>
            {
                GameCharacter me = WelcomedCharacter(r);
                lock (_state)
                {
                    GameCharacter other = AskingCharacter(me, r.Int("target_seq"));
                    if (me.Friends.Count >= MaxFriends || other.Friends.Count >= MaxFriends)
                        throw new CommandError(FriendRefused, "a friend list is full");
                    other.FriendRequests.Remove(me.Seq);
                    me.FriendRequests.Remove(other.Seq);
                    me.Friends.Add(other.Seq);
                    other.Friends.Add(me.Seq);
                    _log.WriteLine("game server: '" + me.Name + "' and '" + other.Name + "' are friends; '" + me.Name + "' has "
                                   + FriendNames(me) + ", '" + other.Name + "' has " + FriendNames(other));
                    return Map("target_seq", other.Seq);
                }
            });
            On(Protocols.Friend.Refuse, r =>
            {
                GameCharacter me = WelcomedCharacter(r);
                lock (_state)
                {
                    GameCharacter other = AskingCharacter(me, r.Int("target_seq"));
                    other.FriendRequests.Remove(me.Seq);
                    _log.WriteLine("game server: '" + me.Name + "' refused '" + other.Name + "'");
                    return Map("target_seq", other.Seq);
                }
            });
            On(Protocols.Friend.Delete, r =>
            {
                GameCharacter me = WelcomedCharacter(r);
                lock (_state)
                {
                    GameCharacter other = OtherCharacter(me, r.Int("target_seq"));
                    if (!me.Friends.Remove(other.Seq))
                        throw new CommandError(FriendRefused, "'" + other.Name + "' is not a friend of '" + me.Name + "'");
                    other.Friends.Remove(me.Seq);
                    _log.WriteLine("game server: '" + me.Name + "' deleted '" + other.Name + "'; '" + me.Name + "' has " + FriendNames(me));
                    return Map("target_seq", other.Seq);
                }
            });
            On(Protocols.Friend.GiveStamina, r =>
            {
                GameCharacter me = WelcomedCharacter(r);
                lock (_state)
                {
                    GameCharacter other = OtherCharacter(me, r.Int("target_seq"));
                    if (!me.Friends.Contains(other.Seq))
                        throw new CommandError(FriendRefused, "'" + other.Name + "' is not a friend of '" + me.Name + "'");
                    if (GiftWait(me, other.Seq) > 0)
                        throw new CommandError(FriendRefused, "'" + me.Name + "' gave '" + other.Name + "' stamina today");
                    me.StaminaGiven[other.Seq] = DateTime.UtcNow;
                    _log.WriteLine("game server: '" + me.Name + "' gave '" + other.Name + "' " + FriendStaminaGift + " stamina");
                    SendPost(other, PostStamina, FriendStaminaMentCode, List(me.Name), GiftStamina, 0, FriendStaminaGift);
                    return Map("target_seq", other.Seq);
                }
            });
        }

        GameCharacter OtherCharacter(GameCharacter me, int seq)
        {
            GameCharacter other = _state.Character(seq);
            if (other == null || other.Seq == me.Seq || other.ServerID != me.ServerID)
                throw new CommandError(ServerError.NoSuchCharacter, "no other character " + seq);
            return other;
        }

        GameCharacter AskingCharacter(GameCharacter me, int seq)
        {
            GameCharacter other = OtherCharacter(me, seq);
            if (!other.FriendRequests.Contains(me.Seq))
                throw new CommandError(FriendRefused, "'" + other.Name + "' has not asked '" + me.Name + "'");
            return other;
        }

        string FriendNames(GameCharacter c) => "[" + string.Join(", ", c.Friends.Select(s => _state.Character(s).Name)) + "]";

        /// <summary> Seconds until a character may give a friend stamina again (0: now). </summary>
        static int GiftWait(GameCharacter me, int friendSeq)
            => me.StaminaGiven.TryGetValue(friendSeq, out DateTime given)
                ? Math.Max(0, (int)Math.Ceiling((given + StaminaGiftInterval - DateTime.UtcNow).TotalSeconds)) : 0;

        /// <summary> A character as FriendInfo reads it; state 0 for a search or a recommendation. </summary>
        Dictionary<string, object> FriendData(GameCharacter c, int state, GameCharacter me)
        {
            var data = PlayerData(c);
            data["state"] = state;
            data["invite"] = 0;
            data["gift_date"] = GiftWait(me, c.Seq);
            return data;
        }

        /// <summary> Another player as the friend and guild member lists show it: the character, its account's VIP
        /// level (table 39), its gear score as the game last reported it, and when it was last seen. </summary>
        Dictionary<string, object> PlayerData(GameCharacter c)
        {
            var data = CharacterData(c);
            data[ProtocolKey.UserSeq] = c.UserSeq;
            data["vip_code"] = VipCode(_state.AccountOfUser(c.UserSeq));
            data["character_gs"] = c.GearScore;
            data["login_date"] = c.LastSeen.ToString("yyyy-MM-dd HH:mm:ss");
            return data;
        }
    }
}
