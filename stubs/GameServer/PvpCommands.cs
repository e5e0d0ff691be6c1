// Stand-in for the game's server: real-time PvP's commands (job 9). Its screen (Mode.InformPVP, UIPvp) is answered
// from what the server keeps of the character: its season's points (a character's first look at PvP enters it in the
// season with the base score, table 80 800304002), wins, losses and win streak, its rank among the season's entrants of
// its server (RankingCommands.cs), the day's tickets (used today against its VIP row's pvp_count, table 39) and the
// hours PvP is open (the whole day by the server's clock), table 71's PvP grades (sort_type 1) as the grade rewards not
// taken, and where the PvP server is (its relay on this machine, PvpServer.cs). The wait room's leave (Mode.PVPLeave)
// takes the character out of the PvP server's wait. Two players paired there confirm their opponent (Mode.PVPMatched,
// which spends one of the day's entries); the PvP server's judgement (PvpJudged) moves both one's points by the Elo
// formula with table 80's corrections (win 800304005, loss 800304006) and results (800305008, 800305009; a draw between
// them), counts the win or loss, and gives table 80's base coin (801000003) and exp (800305010), each by the result's
// percent (win 800305004, loss 800305006, draw 800305005); the result screen (Mode.PVPResult) is told of it once.
using System;
using System.Collections.Generic;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public bool PvpEntered;        // has entered the season (looked at PvP)
        public int PvpPoint, PvpWins, PvpLosses, PvpStreak;
        public int PvpWaiting;         // the PvP server's match it waits in (PvpServer.cs), 0 when none
        public int PvpOpponent;        // the character the PvP server last paired it with
        public Dictionary<string, object> PvpResult; // the last judged match's result, until the result screen asks for it
    }

    public sealed partial class GameService
    {
        const string PvpTickets = "pvp_count"; // table 39: PvP entries a day
        const int PvpBaseScore = 800304002;    // table 80: the score a season starts with (GameDefines.eloBaseValue)

        void AddPvpCommands()
        {
            On(Protocols.Mode.InformPVP, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                var (used, limit) = TicketsToday(r, c, PvpTickets);
                lock (_state)
                {
                    if (!c.PvpEntered)
                    {
                        c.PvpEntered = true;
                        c.PvpPoint = (int)Setting(PvpBaseScore);
                    }
                }
                List<int> grades = Rows("71").Where(row => Int(row, "sort_type") == 1).Select(row => Int(row, "code")).ToList();
                long dayStart = new DateTimeOffset(Today, TimeSpan.Zero).ToUnixTimeSeconds();
                var data = Map("character", Map("point", c.PvpPoint),
                    "victory", c.PvpWins, "defeat", c.PvpLosses, "season_play", c.PvpWins + c.PvpLosses, "ing_victory", c.PvpStreak,
                    "mpoint", c.PvpPoint, "advancement", 0,
                    "advance", grades.ToDictionary(g => g.ToString(), g => (object)0),
                    "daily", Map("ticket", used, "ticket_limit", limit,
                        "available_time", Map("start", dayStart, "end", dayStart + 86400 - 1)),
                    "current_season", Map("remain", SeasonDaysLeft()),
                    "channel", Map("ip", "127.0.0.1", "port", _settings.PvpRelayPort));
                List<GameCharacter> season = _state.CharactersWhere(o => o.ServerID == c.ServerID && o.PvpEntered);
                Rankings(c, season, season.Where(o => o == c || c.Friends.Contains(o.Seq)).ToList(), o => o.PvpPoint, data);
                _log.WriteLine("game server: character " + c.Seq + " PvP " + c.PvpPoint + " points, tickets used " + used + " of " + limit
                               + "; ranking: " + RankingText(season, o => o.PvpPoint));
                return data;
            });
            // The wait room closed before a match: the character leaves the PvP server's wait.
            On(Protocols.Mode.PVPLeave, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                int match;
                lock (_state)
                {
                    match = c.PvpWaiting;
                    c.PvpWaiting = 0;
                }
                _log.WriteLine("game server: character " + c.Seq + " left PvP" + (match != 0 ? ", its wait in match " + match + " ended" : ", waiting in no match"));
                return Map();
            });
            // The wait room's count down ended: the opponent the PvP server paired it with is confirmed (its character), and
            // one of the day's entries spent.
            On(Protocols.Mode.PVPMatched, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                GameCharacter opponent = _state.Character(r.Int("target_seq"));
                if (opponent == null || opponent.Seq != c.PvpOpponent)
                    throw new CommandError(ServerError.BadRequest, "character " + r.Int("target_seq") + " is not " + c.Name + "'s PvP opponent");
                var reply = SpendModeTicket(c, PvpTickets, "PvP against " + opponent.Name, TicketsToday(r, c, PvpTickets));
                lock (opponent) reply["character"] = CharacterData(opponent);
                return reply;
            });
            // The result screen: the judged match's result, points moved, coins and exp, the new points and rank; once.
            On(Protocols.Mode.PVPResult, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                PvpMatchLeft?.Invoke(c);
                Dictionary<string, object> result;
                lock (_state)
                {
                    result = c.PvpResult ?? throw new CommandError(ServerError.BadRequest, c.Name + " has no judged PvP match");
                    c.PvpResult = null;
                }
                List<GameCharacter> season = _state.CharactersWhere(o => o.ServerID == c.ServerID && o.PvpEntered);
                result["character"] = Map("point", c.PvpPoint, "rank", RankOf(c, season, o => o.PvpPoint));
                return result;
            });
        }

        /// <summary> The PvP server's judgement of an unjudged match the character is in, as the character's leave (PvpServer.cs). </summary>
        public Action<GameCharacter> PvpMatchLeft;

        /// <summary> The PvP server's judgement of a match between a and b (no winner: a draw), kept for both. </summary>
        public void PvpJudged(GameCharacter a, GameCharacter b, GameCharacter winner)
        {
            lock (_state)
            {
                int pointA = a.PvpPoint, pointB = b.PvpPoint;
                PvpResultOf(a, pointB, winner == null ? "draw" : winner == a ? "win" : "lose");
                PvpResultOf(b, pointA, winner == null ? "draw" : winner == b ? "win" : "lose");
            }
            _log.WriteLine("game server: PvP " + string.Join(", ", new[] { a, b }.Select(c => c.Name + " " + c.PvpResult["result"] + " " + c.PvpPoint
                + " points (" + c.PvpResult["point"] + "), " + c.PvpWins + " wins " + c.PvpLosses + " losses, PvP coins +" + c.PvpResult["coin"]
                + " (" + c.PvpCoin + "), exp +" + c.PvpResult["exp"])));
        }

        void PvpResultOf(GameCharacter c, int opponentPoint, string result)
        {
            bool win = result == "win", lose = result == "lose";
            float score = win ? Setting(800305008) : lose ? Setting(800305009) : (Setting(800305008) + Setting(800305009)) / 2;
            double expected = 1 / (1 + Math.Pow(10, (opponentPoint - c.PvpPoint) / 400.0));
            int delta = (int)Math.Round((score - expected) * Setting(score >= expected ? 800304005 : 800304006));
            float percent = Setting(win ? 800305004 : lose ? 800305006 : 800305005) / 100;
            int coin = (int)(Setting(801000003) * percent), exp = (int)(Setting(800305010) * percent);
            c.PvpPoint = Math.Max(0, c.PvpPoint + delta);
            if (win) c.PvpWins++;
            if (lose) c.PvpLosses++;
            c.PvpStreak = win ? c.PvpStreak + 1 : 0;
            c.PvpCoin += coin;
            GainExp(c, exp);
            c.PvpResult = Map("result", result, "point", delta, "coin", coin, "exp", exp);
        }
    }
}
