// Stand-in for the game's server: the mail box (PostProtocol). The server keeps each character's mails,
// sent by its own rules: the welcome mails of its setting (--welcome-mail) on a character's first look, and
// the stamina a friend gives (FriendCommands.cs). Taking a mail gives its attachment to the character
// once (stamina to the stamina the server keeps, StageCommands.cs); the mail is then gone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    /// <summary> One mail (PostProtocol.ReceivedInforms reads its fields). </summary>
    public sealed class ServerPost
    {
        public int Seq;
        public int ListType;              // PostProtocol.ListType: 0 game rewards, 1 stamina
        public int Code;
        public int MentCode;              // a text (table 92): the title and the body
        public ArrayList MentValues = new ArrayList(); // the [NAME] values of the text
        public int GiftType;              // PostInfo.KindType
        public int GiftCode;              // the item code of an item attachment
        public int GiftCount;
        public DateTime Limit;
    }

    public sealed partial class GameCharacter
    {
        public readonly List<ServerPost> Posts = new List<ServerPost>();
        public bool Welcomed;             // the welcome mails were sent
    }

    public sealed partial class GameService
    {
        public const int PostGame = 0, PostStamina = 1;
        public const int WelcomeMentCode = 920994101, FriendStaminaMentCode = 920994102; // table 92
        // PostInfo.KindType values the server hands out
        public const int GiftGold = 2, GiftGem = 3, GiftHeroCoin = 4, GiftGuildCoin = 5, GiftStamina = 6, GiftPowder = 7, GiftPvpCoin = 9, GiftLeagueCoin = 10,
                         GiftFriendCoin = 12, GiftItemEquip = 14;
        const ServerError NoSuchPost = (ServerError)9601;
        int _lastPostSeq;

        void AddPostCommands()
        {
            On(Protocols.Post.InformPosts, r =>
            {
                GameCharacter c = WelcomedCharacter(r);
                lock (_state)
                    return Map("post_data", new ArrayList(c.Posts.Where(p => p.ListType == r.Int("type")).Select(p => (object)PostData(c, p)).ToList()),
                               "normal", Unread(c, PostGame), "gift", Unread(c, PostStamina));
            });
            On(Protocols.Post.UnReadPost, r =>
            {
                GameCharacter c = WelcomedCharacter(r);
                lock (_state) return Map("normal", Unread(c, PostGame), "gift", Unread(c, PostStamina));
            });
            On(Protocols.Post.AcceptPost, r =>
            {
                Session session = Playing(r);
                GameCharacter c = WelcomedCharacter(r);
                lock (_state)
                {
                    ServerPost post = c.Posts.FirstOrDefault(p => p.Seq == r.Int("post_idx") && p.ListType == r.Int("type"))
                        ?? throw new CommandError(NoSuchPost, "no mail " + r.Int("post_idx") + " for character " + c.Seq);
                    return Map("post_data", Accept(session, c, new[] { post }));
                }
            });
            On(Protocols.Post.AcceptAllPosts, r =>
            {
                Session session = Playing(r);
                GameCharacter c = WelcomedCharacter(r);
                lock (_state)
                {
                    var posts = c.Posts.Where(p => p.ListType == r.Int("type")).ToArray();
                    if (posts.Length == 0) throw new CommandError(NoSuchPost, "no mail to take for character " + c.Seq);
                    return Map("post_data", Accept(session, c, posts));
                }
            });
        }

        /// <summary> The character of a request, with the welcome mails of the server's setting sent on its first look. </summary>
        GameCharacter WelcomedCharacter(Request r)
        {
            GameCharacter c = _state.Character(Playing(r).CharacterSeq);
            lock (_state)
                if (!c.Welcomed)
                {
                    c.Welcomed = true;
                    SendWelcomeMails(c);
                }
            return c;
        }

        static int Unread(GameCharacter c, int listType) => c.Posts.Any(p => p.ListType == listType) ? 1 : 0;

        static Dictionary<string, object> PostData(GameCharacter c, ServerPost p) => Map(
            "idx", p.Seq, ProtocolKey.UserSeq, c.UserSeq, ProtocolKey.CharacterSeq, c.Seq, "post_code", p.Code,
            "post_ment_code", p.MentCode, "post_ment_value", p.MentValues, "post_gift_type", p.GiftType,
            "post_gift_code", p.GiftCode, "post_gift_count", p.GiftCount,
            "post_limit_time", (int)(p.Limit - DateTime.UnixEpoch).TotalSeconds);

        /// <summary> A new mail for a character; kept 7 days. </summary>
        void SendPost(GameCharacter c, int listType, int mentCode, ArrayList mentValues, int giftType, int giftCode, int giftCount)
        {
            lock (_state)
            {
                var post = new ServerPost
                {
                    Seq = ++_lastPostSeq, ListType = listType, Code = giftType, MentCode = mentCode, MentValues = mentValues ?? new ArrayList(),
                    GiftType = giftType, GiftCode = giftCode, GiftCount = giftCount, Limit = DateTime.UtcNow.AddDays(7),
                };
                c.Posts.Add(post);
                _log.WriteLine("game server: mail " + post.Seq + " to character " + c.Seq + " '" + c.Name + "': kind " + giftType
                               + (giftCode != 0 ? " item " + giftCode : "") + " x" + giftCount);
            }
        }

        /// <summary> The welcome mails of the server's setting (--welcome-mail kind:item code:count,...; none by default). </summary>
        void SendWelcomeMails(GameCharacter c)
        {
            foreach (int[] mail in _settings.WelcomeMails)
                SendPost(c, PostGame, WelcomeMentCode, List(c.Name), mail[0], mail[1], mail[2]);
        }

        /// <summary>
        /// Gives the attachments of mails to their character and takes the mails away; answers what
        /// changed, as PostProtocol.ReceivedAccept reads it.
        /// </summary>
        Dictionary<string, object> Accept(Session session, GameCharacter c, ServerPost[] posts)
        {
            var added = new ArrayList();
            foreach (ServerPost p in posts)
            {
                switch (p.GiftType)
                {
                    case GiftGold: c.Gold += p.GiftCount; break;
                    case GiftGem: session.Account.GiveFreeGems(p.GiftCount); break;
                    case GiftHeroCoin: c.HeroCoin += p.GiftCount; break;
                    case GiftPowder: c.Powder += p.GiftCount; break;
                    case GiftGuildCoin: c.GuildCoin += p.GiftCount; break;
                    case GiftPvpCoin: c.PvpCoin += p.GiftCount; break;
                    case GiftLeagueCoin: c.AsyncLeagueCoin += p.GiftCount; break;
                    case GiftFriendCoin: c.FriendPoint += p.GiftCount; break;
                    case GiftStamina: c.Stamina = StaminaOf(c) + p.GiftCount; break; // past the level's limit too
                    case GiftItemEquip:
                        for (int i = 0; i < p.GiftCount; i++) added.Add(ItemData(Give(c, p.GiftCode, 1)));
                        break;
                    default: throw new CommandError(NoSuchPost, "mail " + p.Seq + " has nothing to take");
                }
                c.Posts.Remove(p);
                _log.WriteLine("game server: character " + c.Seq + " took mail " + p.Seq + " (kind " + p.GiftType + " x" + p.GiftCount
                               + "): gold " + c.Gold + ", gems " + session.Account.Cash + ", items " + c.Items.Count + ", stamina " + StaminaOf(c)
                               + ", PvP coins " + c.PvpCoin + ", league coins " + c.AsyncLeagueCoin + ", guild coins " + c.GuildCoin + ", friend points " + c.FriendPoint);
            }
            var data = Map("user_info", Map("cash", session.Account.Cash),
                           "character_info", Property(session, c));
            if (added.Count > 0) data["reward_item"] = Map("item", Map("item_inven", added));
            return data;
        }
    }
}
