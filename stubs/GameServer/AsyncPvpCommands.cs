// Stand-in for the game's server: async PvP, the league (Mode.*AsyncPvp*). Its screen (Mode.InformAsyncPvps) is answered
// from what the server keeps of the character: the day's tickets (setting 800306101 a day, table 80; the mode's day of
// ModeCommands.cs) and the ticket purchases and list renewals its VIP level allows (table 39), its league points, wins,
// losses and league coins, its rank among the server's characters (by points, a tie sharing its rank), the league's
// ranking and its own and its friends' among them (RankingCommands.cs), and the opponents to challenge: other accounts'
// characters of its server, the nearest in points first. A challenge (Mode.JoinAsyncPvp) names one of those offered and
// spends a ticket, refused with none left; the opponent's gear, costumes, runes, pets and skills (Mode.InformPVPUser,
// PartyCommands.cs) are those the server keeps of that character. The match's result (Mode.ResultAsyncPvp) adds the
// win's or the loss's points (settings 800306206, 800306207, as the league's reward screen names them; the winnings the
// point rewards count, wpoint, are the same points) and league coins (800306208, 800306209). No list renewal is free
// (none is kept a day), and no VIP level of table 39 allows a ticket or renewal purchase, so the game offers the VIP
// levels for both and sends none of Mode.RenewAsyncPvp, PurchaseJoinAsyncPvp, PurchaseRenewAsyncPvp (not served).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public int AsyncPvpPoint, AsyncPvpWins, AsyncPvpLosses, AsyncLeagueCoin;
        public List<int> AsyncPvpOffered = new List<int>(); // the characters the last screen offered to challenge
        public int AsyncPvpTarget;                             // the character challenged, until the match's result
    }

    public sealed partial class GameService
    {
        const string AsyncPvpTickets = "async_pvp";   // the tickets used today, among the mode tickets (ModeCommands.cs)
        const int AsyncTicketsCode = 800306101, WinPointCode = 800306206, LosePointCode = 800306207, WinCoinCode = 800306208, LoseCoinCode = 800306209;
        const int AsyncPvpOpponents = 3;
        const ServerError NoTicket = (ServerError)9901;

        void AddAsyncPvpCommands()
        {
            On(Protocols.Mode.InformAsyncPvps, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                lock (c)
                {
                    List<GameCharacter> league = AsyncPvpLeague(c);
                    List<GameCharacter> opponents = league.Where(o => o.UserSeq != c.UserSeq)
                        .OrderBy(o => Math.Abs(o.AsyncPvpPoint - c.AsyncPvpPoint)).ThenBy(o => o.Seq).Take(AsyncPvpOpponents).ToList();
                    c.AsyncPvpOffered = opponents.Select(o => o.Seq).ToList();
                    _log.WriteLine("game server: character " + c.Seq + " async PvP: " + c.AsyncPvpPoint + " points, rank " + AsyncPvpRank(c, league)
                                   + " of " + league.Count + "; opponents " + string.Join(", ", opponents.Select(o => o.Name + " " + o.AsyncPvpPoint))
                                   + "; ranking: " + RankingText(league, o => o.AsyncPvpPoint) + "; friends " + FriendNames(c));
                    var data = Map("character", Map("async_pvp_league_coin", c.AsyncLeagueCoin), "daily", AsyncPvpDaily(r, c),
                        "point", c.AsyncPvpPoint, "wpoint", c.AsyncPvpPoint,
                        "victory", c.AsyncPvpWins, "defeat", c.AsyncPvpLosses, "current_season", Map("remain", SeasonDaysLeft()));
                    Rankings(c, league, league.Where(o => o == c || c.Friends.Contains(o.Seq)).ToList(), o => o.AsyncPvpPoint, data);
                    ((Dictionary<string, object>)data["lists"])["challenge"] = new ArrayList(opponents.Select((o, i) => (object)Opponent(o, i, league)).ToList());
                    return data;
                }
            });
            // A challenge of one of the opponents offered: a ticket spent; refused with none left.
            On(Protocols.Mode.JoinAsyncPvp, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                lock (c)
                {
                    int target = r.Int("target_seq"), index = r.Int("challenge");
                    if (index < 0 || index >= c.AsyncPvpOffered.Count || c.AsyncPvpOffered[index] != target)
                        throw new CommandError(ServerError.BadRequest, "async PvP: character " + target + " was not offered as challenge " + index);
                    var (used, limit) = AsyncTicketsToday(c);
                    if (used >= limit)
                        throw new CommandError(NoTicket, "async PvP: the day's " + limit + " tickets are used");
                    c.ModeTicketsUsed[AsyncPvpTickets] = ++used;
                    c.AsyncPvpTarget = target;
                    _log.WriteLine("game server: character " + c.Seq + " challenged character " + target + ", async PvP tickets used " + used + " of " + limit);
                    return Map("daily", AsyncPvpDaily(r, c));
                }
            });
            // The match's result (AsyncPvpManager.ResultType: a win, else a loss): points, rank and league coins, as
            // ModeProtocol.ReceiveResultAsyncPvp reads them (the character's before, and the change).
            On(Protocols.Mode.ResultAsyncPvp, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                lock (c)
                {
                    if (c.AsyncPvpTarget == 0)
                        throw new CommandError(ServerError.BadRequest, "async PvP: no challenge made");
                    bool win = r.Int("result") == (int)AsyncPvpManager.ResultType.Win;
                    int pointsBefore = c.AsyncPvpPoint, rankBefore = AsyncPvpRank(c, AsyncPvpLeague(c));
                    int point = (int)Setting(win ? WinPointCode : LosePointCode), coin = (int)Setting(win ? WinCoinCode : LoseCoinCode);
                    c.AsyncPvpPoint += point;
                    c.AsyncLeagueCoin += coin;
                    if (win) c.AsyncPvpWins++; else c.AsyncPvpLosses++;
                    int rank = AsyncPvpRank(c, AsyncPvpLeague(c));
                    _log.WriteLine("game server: character " + c.Seq + (win ? " won" : " lost") + " against character " + c.AsyncPvpTarget + ": "
                                   + point + " points (" + c.AsyncPvpPoint + "), rank " + rankBefore + " -> " + rank + ", " + coin + " league coins (" + c.AsyncLeagueCoin + ")");
                    c.AsyncPvpTarget = 0;
                    return Map("result", win ? "win" : "lose", "character", Map("point", pointsBefore, "rank", rankBefore),
                        "point", point, "rank", rank - rankBefore, "coin", coin, "exp", 0);
                }
            });
        }

        /// <summary> The characters of the character's server, who share its league's ranking. </summary>
        List<GameCharacter> AsyncPvpLeague(GameCharacter c) => _state.CharactersWhere(o => o.ServerID == c.ServerID);

        static int AsyncPvpRank(GameCharacter c, List<GameCharacter> league) => RankOf(c, league, o => o.AsyncPvpPoint);

        /// <summary> An opponent as AsyncPvpInfo reads it. </summary>
        Dictionary<string, object> Opponent(GameCharacter o, int index, List<GameCharacter> league)
        {
            var data = PlayerData(o);
            data["character_exp"] = o.Exp;
            data["character_paragonexp"] = o.ParagonExp;
            data["point"] = o.AsyncPvpPoint;
            data["rank"] = AsyncPvpRank(o, league);
            data["guild_name"] = _guilds.FirstOrDefault(g => g.Members.Any(m => m.Character == o && m.State == GuildMember.Joined))?.Name ?? string.Empty;
            data["challenge"] = index;
            return data;
        }

        /// <summary> The tickets used today and the day's tickets (setting 800306101). </summary>
        (int Used, int Limit) AsyncTicketsToday(GameCharacter c) => (TicketsUsed(c, AsyncPvpTickets), (int)Setting(AsyncTicketsCode));

        /// <summary> The day's counters as AsyncPvpDailyInfo reads them: tickets used, the day's, and the seconds until they
        /// come back with the next day; the ticket purchases and list renewals the user's VIP level allows a day (table 39
        /// async_count_refresh, async_list_refresh). No free renewal and no wait before a challenge are kept, nor any
        /// purchase made: those keys are left out (read as 0). </summary>
        Dictionary<string, object> AsyncPvpDaily(Request r, GameCharacter c)
        {
            var (used, limit) = AsyncTicketsToday(c);
            DataRow vip = VipRow(r.LoggedIn.Account);
            return Map("ticket", used, "ticket_limit", limit, "ticket_remain", (int)(Today.AddDays(1) - DateTime.UtcNow).TotalSeconds,
                "purchase_ticket_limit", vip == null ? 0 : Int(vip, "async_count_refresh"), "purchase_renew_limit", vip == null ? 0 : Int(vip, "async_list_refresh"));
        }
    }
}
