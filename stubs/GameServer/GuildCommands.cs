// Stand-in for the game's server: guilds (GuildProtocol). The server keeps the guilds, their members
// with grades, their applicants and their news; a guild is founded for the gold the table names (800601001)
// under a free name, others ask to join a guild that is open (the master or the vice master takes them in
// or turns them away; a closed guild takes no new requests, as the guild screen offers none), members are
// moved up or down (the master hands the place over, taking the new master's grade), exiled, leave, and the
// master breaks up a guild left to the master alone. The ranking orders the guilds by their points: one for
// each member.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed class ServerGuild
    {
        public int Seq;
        public string Name, Description, Welcome, Notice;
        public int Emblem, Open;
        public readonly List<GuildMember> Members = new List<GuildMember>();
        public readonly List<Dictionary<string, object>> News = new List<Dictionary<string, object>>();
        public int Points => Members.Count(m => m.State == GuildMember.Joined);
    }

    public sealed class GuildMember
    {
        public const int Joined = 1, Applying = 2;                      // GuildUtil.MemberStateType
        public const int Master = 1, ViceMaster = 2, Member = 6;         // GuildUtil.GradeType
        public GameCharacter Character;
        public int Grade, State;
    }

    public sealed partial class GameService
    {
        public const int GuildFoundingPriceCode = 800601001, GuildMaxMembersCode = 800601002; // table 80
        public const int MaxGuildNameLength = 12;
        // The guild news texts (table 92): [NAME] is who did it, then to whom.
        public const int NewsFounded = 920994201, NewsJoined = 920994202, NewsLeft = 920994203, NewsExiled = 920994204, NewsGrade = 920994205;
        const ServerError GuildRefused = (ServerError)9603;
        readonly List<ServerGuild> _guilds = new List<ServerGuild>();
        int _lastGuildSeq;

        void AddGuildCommands()
        {
            On(Protocols.Guild.Inform, r => Guild(r, (me, mine) => MyGuild(me, mine)));
            On(Protocols.Guild.Ranks, r => Guild(r, (me, mine) =>
            {
                _log.WriteLine("game server: guild ranking for '" + me.Name + "': " + (_guilds.Count == 0 ? "no guild" : string.Join(", ", Ranked().Select(g => g.Name + " (points " + g.Points + ")"))));
                return Guilds(_guilds);
            }));
            On(Protocols.Guild.Recommend, r => Guild(r, (me, mine) =>
                Guilds(_guilds.Where(g => g != mine && g.Open > 0 && HasRoom(g)).Take(10))));
            On(Protocols.Guild.Search, r => Guild(r, (me, mine) =>
            {
                string name = r.Text("guild_name").Trim();
                var found = _guilds.Where(g => g.Name.IndexOf(name, StringComparison.OrdinalIgnoreCase) >= 0).ToList();
                _log.WriteLine("game server: '" + me.Name + "' looked for guild '" + name + "': " + (found.Count == 0 ? "no guild has that name" : string.Join(", ", found.Select(g => g.Name))));
                return Guilds(found);
            }));
            On(Protocols.Guild.News, r => Guild(r, (me, mine) => Map("news", new ArrayList(Joined(me, mine).News.AsEnumerable().Reverse().ToList()))));
            On(Protocols.Guild.Members, r => Guild(r, (me, mine) => MemberList(Joined(me, mine), GuildMember.Joined)));
            On(Protocols.Guild.Offers, r => Guild(r, (me, mine) => MemberList(Officer(me, mine), GuildMember.Applying)));
            On(Protocols.Guild.Create, r => Guild(r, (me, mine) =>
            {
                if (mine != null) throw new CommandError(GuildRefused, "'" + me.Name + "' is in or asking to join guild '" + mine.Name + "'");
                string name = r.Text("guild_name").Trim();
                if (name.Length == 0 || name.Length > MaxGuildNameLength || _guilds.Any(g => string.Equals(g.Name, name, StringComparison.OrdinalIgnoreCase)))
                    throw new CommandError(ServerError.NameRefused, "guild name '" + name + "' is empty, too long or taken");
                int price = (int)Setting(GuildFoundingPriceCode);
                if (me.Gold < price) throw new CommandError(GuildRefused, "'" + me.Name + "' has " + me.Gold + " gold, a guild costs " + price);
                me.Gold -= price;
                var guild = new ServerGuild { Seq = ++_lastGuildSeq, Name = name, Open = 1 };
                SetTexts(guild, r);
                guild.Members.Add(new GuildMember { Character = me, Grade = GuildMember.Master, State = GuildMember.Joined });
                _guilds.Add(guild);
                AddNews(guild, NewsFounded, me, null);
                _log.WriteLine("game server: '" + me.Name + "' founded guild " + guild.Seq + " '" + guild.Name + "' for " + price + " gold (gold left " + me.Gold + ")");
                return MyGuild(me, guild);
            }));
            On(Protocols.Guild.Manage, r => Guild(r, (me, mine) =>
            {
                ServerGuild guild = Officer(me, mine);
                if (r.Has("open")) guild.Open = Convert.ToInt32(r.Fields["open"]);
                SetTexts(guild, r);
                _log.WriteLine("game server: '" + me.Name + "' changed guild '" + guild.Name + "': open " + guild.Open + ", emblem " + guild.Emblem + ", notice '" + guild.Notice + "'");
                return MyGuild(me, guild);
            }));
            On(Protocols.Guild.Join, r => Guild(r, (me, mine) =>
            {
                if (mine != null) throw new CommandError(GuildRefused, "'" + me.Name + "' is in or asking to join guild '" + mine.Name + "'");
                ServerGuild guild = _guilds.FirstOrDefault(g => g.Seq == r.Int("guild_seq")) ?? throw new CommandError(GuildRefused, "no guild " + r.Int("guild_seq"));
                if (guild.Open <= 0) throw new CommandError(GuildRefused, "guild '" + guild.Name + "' takes no requests to join");
                if (!HasRoom(guild)) throw new CommandError(GuildRefused, "guild '" + guild.Name + "' is full");
                guild.Members.Add(new GuildMember { Character = me, Grade = GuildMember.Member, State = GuildMember.Applying });
                _log.WriteLine("game server: '" + me.Name + "' asked to join guild '" + guild.Name + "'; " + Roster(guild));
                return MyGuild(me, guild);
            }));
            On(Protocols.Guild.Cancel, r => Guild(r, (me, mine) =>
            {
                GuildMember applying = mine?.Members.FirstOrDefault(m => m.Character == me && m.State == GuildMember.Applying)
                    ?? throw new CommandError(GuildRefused, "'" + me.Name + "' asked to join no guild");
                mine.Members.Remove(applying);
                _log.WriteLine("game server: '" + me.Name + "' took back the request to join guild '" + mine.Name + "'");
                return Map();
            }));
            On(Protocols.Guild.Leave, r => Guild(r, (me, mine) =>
            {
                GuildMember member = Member(me, Joined(me, mine));
                if (member.Grade == GuildMember.Master) throw new CommandError(GuildRefused, "the master cannot leave guild '" + mine.Name + "'");
                mine.Members.Remove(member);
                AddNews(mine, NewsLeft, me, null);
                _log.WriteLine("game server: '" + me.Name + "' left guild '" + mine.Name + "'; " + Roster(mine));
                return Map();
            }));
            On(Protocols.Guild.Destroy, r => Guild(r, (me, mine) =>
            {
                if (Member(me, Joined(me, mine)).Grade != GuildMember.Master || mine.Members.Count(m => m.State == GuildMember.Joined) > 1)
                    throw new CommandError(GuildRefused, "only the master of a guild with no other member breaks it up");
                _guilds.Remove(mine);
                _log.WriteLine("game server: '" + me.Name + "' broke up guild '" + mine.Name + "'; guilds left: " + _guilds.Count);
                return Map();
            }));
            On(Protocols.Guild.Accept, r => Guild(r, (me, mine) =>
            {
                ServerGuild guild = Officer(me, mine);
                GuildMember applicant = Target(guild, r.Int("target_seq"), GuildMember.Applying);
                if (!HasRoom(guild)) throw new CommandError(GuildRefused, "guild '" + guild.Name + "' is full");
                applicant.State = GuildMember.Joined;
                AddNews(guild, NewsJoined, applicant.Character, null);
                _log.WriteLine("game server: '" + me.Name + "' took '" + applicant.Character.Name + "' into guild '" + guild.Name + "'; " + Roster(guild));
                return MemberList(guild, GuildMember.Applying);
            }));
            On(Protocols.Guild.Reject, r => Guild(r, (me, mine) =>
            {
                ServerGuild guild = Officer(me, mine);
                GuildMember applicant = Target(guild, r.Int("target_seq"), GuildMember.Applying);
                guild.Members.Remove(applicant);
                _log.WriteLine("game server: '" + me.Name + "' turned '" + applicant.Character.Name + "' away from guild '" + guild.Name + "'");
                return MemberList(guild, GuildMember.Applying);
            }));
            On(Protocols.Guild.Exile, r => Guild(r, (me, mine) =>
            {
                ServerGuild guild = Officer(me, mine);
                GuildMember target = Target(guild, r.Int("target_seq"), GuildMember.Joined);
                if (target.Grade <= Member(me, guild).Grade) throw new CommandError(GuildRefused, "'" + target.Character.Name + "' is not below '" + me.Name + "'");
                guild.Members.Remove(target);
                AddNews(guild, NewsExiled, me, target.Character);
                _log.WriteLine("game server: '" + me.Name + "' exiled '" + target.Character.Name + "' from guild '" + guild.Name + "'; " + Roster(guild));
                return MemberList(guild, GuildMember.Joined);
            }));
            On(Protocols.Guild.ChangeGrade, r => Guild(r, (me, mine) =>
            {
                ServerGuild guild = Joined(me, mine);
                if (Member(me, guild).Grade != GuildMember.Master) throw new CommandError(GuildRefused, "only the master changes grades");
                GuildMember target = Target(guild, r.Int("target_seq"), GuildMember.Joined);
                int grade = r.Int("grade");
                if (target.Character == me || grade < GuildMember.Master || grade > GuildMember.Member)
                    throw new CommandError(GuildRefused, "grade " + grade + " cannot be given to '" + target.Character.Name + "'");
                // Handing over the master's place: the old master takes the grade the new master held.
                if (grade == GuildMember.Master) Member(me, guild).Grade = target.Grade;
                target.Grade = grade;
                AddNews(guild, NewsGrade, me, target.Character);
                _log.WriteLine("game server: '" + me.Name + "' gave '" + target.Character.Name + "' grade " + grade + " in guild '" + guild.Name + "'; " + Roster(guild));
                return MemberList(guild, GuildMember.Joined);
            }));
        }

        /// <summary> The guild of the settings (--guild): founded when its master is created, with no gold spent and the
        /// emblem the founding screen picks first (table 36's first row), and joined by each member named there as that
        /// character is created. </summary>
        void JoinStartGuild(GameCharacter c)
        {
            int place = Array.IndexOf(_settings.GuildMembers, c.Name);
            if (place < 0) return;
            lock (_state)
            {
                ServerGuild guild = _guilds.FirstOrDefault(g => g.Name == _settings.GuildName);
                if (guild == null && place == 0)
                {
                    guild = new ServerGuild { Seq = ++_lastGuildSeq, Name = _settings.GuildName, Open = 1,
                                              Emblem = Rows("36").Select(row => Int(row, "code")).FirstOrDefault() };
                    _guilds.Add(guild);
                    AddNews(guild, NewsFounded, c, null);
                }
                if (guild == null) return;
                guild.Members.Add(new GuildMember { Character = c, Grade = place == 0 ? GuildMember.Master : GuildMember.Member, State = GuildMember.Joined });
                if (place > 0) AddNews(guild, NewsJoined, c, null);
                _log.WriteLine("game server: '" + c.Name + "' is in guild '" + guild.Name + "' by the settings; " + Roster(guild));
            }
        }

        /// <summary> Runs a guild command for the character playing, with the guild it is in or asking to join. </summary>
        object Guild(Request r, Func<GameCharacter, ServerGuild, object> command)
        {
            GameCharacter me = WelcomedCharacter(r);
            lock (_state)
                return command(me, _guilds.FirstOrDefault(g => g.Members.Any(m => m.Character == me)));
        }

        ServerGuild Joined(GameCharacter me, ServerGuild mine)
            => mine != null && Member(me, mine).State == GuildMember.Joined ? mine : throw new CommandError(GuildRefused, "'" + me.Name + "' is in no guild");

        ServerGuild Officer(GameCharacter me, ServerGuild mine)
            => Member(me, Joined(me, mine)).Grade <= GuildMember.ViceMaster ? mine : throw new CommandError(GuildRefused, "'" + me.Name + "' is not the master or the vice master");

        static GuildMember Member(GameCharacter c, ServerGuild guild) => guild.Members.First(m => m.Character == c);

        static GuildMember Target(ServerGuild guild, int characterSeq, int state)
            => guild.Members.FirstOrDefault(m => m.Character.Seq == characterSeq && m.State == state)
               ?? throw new CommandError(GuildRefused, "character " + characterSeq + " is not " + (state == GuildMember.Joined ? "a member" : "asking to join") + " of guild '" + guild.Name + "'");

        bool HasRoom(ServerGuild guild)
        {
            int max = (int)Setting(GuildMaxMembersCode);
            return max <= 0 || guild.Members.Count(m => m.State == GuildMember.Joined) < max;
        }

        static void SetTexts(ServerGuild guild, Request r)
        {
            if (r.Has("emblem_code")) guild.Emblem = Convert.ToInt32(r.Fields["emblem_code"]);
            if (r.Has("description")) guild.Description = r.Text("description");
            if (r.Has("welcome")) guild.Welcome = r.Text("welcome");
            if (r.Has("notice")) guild.Notice = r.Text("notice");
        }

        static void AddNews(ServerGuild guild, int actCode, GameCharacter actor, GameCharacter target)
            => guild.News.Add(Map("log_date", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), "act_code", actCode,
                                  "act_name", actor.Name, "react_name", target?.Name ?? string.Empty));

        static string Roster(ServerGuild guild)
            => "members: " + string.Join(", ", guild.Members.Select(m => m.Character.Name + " (" + (m.State == GuildMember.Joined ? "grade " + m.Grade : "asking") + ")"));

        List<ServerGuild> Ranked() => _guilds.OrderByDescending(g => g.Points).ThenBy(g => g.Seq).ToList();

        /// <summary> The guilds in ranking order (points, then age), as GuildUtil.GuildInfo reads them. </summary>
        Dictionary<string, object> Guilds(IEnumerable<ServerGuild> guilds)
        {
            var ranked = Ranked();
            return Map("informs", new ArrayList(guilds.OrderBy(g => ranked.IndexOf(g)).Select(g => (object)GuildData(g, ranked.IndexOf(g) + 1)).ToList()));
        }

        Dictionary<string, object> GuildData(ServerGuild g, int rank) => Map(
            "guild_seq", g.Seq, "guild_name", g.Name, "emblem_code", g.Emblem,
            "master_name", g.Members.First(m => m.Grade == GuildMember.Master).Character.Name,
            "member_count", g.Points, "rank", rank, "open", g.Open,
            "guild_gs", g.Members.Where(m => m.State == GuildMember.Joined).Sum(m => m.Character.GearScore), // the members' gear scores
            "description", g.Description ?? "", "welcome", g.Welcome ?? "", "notice", g.Notice ?? "");

        Dictionary<string, object> MemberData(GameCharacter c, int grade, int state)
        {
            var data = PlayerData(c);
            data["grade"] = grade;
            data["state"] = state;
            return data;
        }

        /// <summary> The player's guild and place in it (none: guild 0, state 0), and the applicants an officer has waiting. </summary>
        Dictionary<string, object> MyGuild(GameCharacter me, ServerGuild mine)
        {
            if (mine == null) return Map("guild", Map("guild_seq", 0), "member", MemberData(me, 0, 0), "new_offer", 0);
            GuildMember member = Member(me, mine);
            int offers = member.State == GuildMember.Joined && member.Grade <= GuildMember.ViceMaster ? mine.Members.Count(m => m.State == GuildMember.Applying) : 0;
            int rank = Ranked().IndexOf(mine) + 1;
            return Map("guild", GuildData(mine, rank), "member", MemberData(me, member.Grade, member.State), "new_offer", offers);
        }

        Dictionary<string, object> MemberList(ServerGuild guild, int state)
            => Map("members", new ArrayList(guild.Members.Where(m => m.State == state).Select(m => (object)MemberData(m.Character, m.Grade, m.State)).ToList()));
    }
}
