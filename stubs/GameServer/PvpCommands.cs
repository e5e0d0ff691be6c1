// Stand-in for the game's server: real-time PvP's commands (job 9). Its screen (Mode.InformPVP, UIPvp) is answered
// from what the server keeps of the character: its season's points (a character's first look at PvP enters it in the
// season with the base score, table 80 800304002), wins, losses and win streak, its rank among the season's entrants of
// its server (RankingCommands.cs), the day's tickets (used today against its VIP row's pvp_count, table 39) and the
// hours PvP is open (the whole day by the server's clock), table 71's PvP grades (sort_type 1) as the grade rewards not
// taken, and where the PvP server is (its relay on this machine, PvpServer.cs). The wait room's leave (Mode.PVPLeave)
// takes the character out of the PvP server's wait. No match is made (PvpServer.cs), so points never move here.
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
        }
    }
}
