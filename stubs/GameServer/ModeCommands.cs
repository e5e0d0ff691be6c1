// Stand-in for the game's server: the modes (Mode.*). Boss relay's screen (Mode.InformBossRelays) is
// answered from what the server keeps of the character: the relay tickets used today against the day's
// limit, and a start spends one (Mode.StartBossRelay); no rankings are kept, so the lists are empty, and the season ends with the month.
using System;
using System.Collections;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public DateTime BossRelayDay;  // the day BossRelayUsed counts
        public int BossRelayUsed;      // boss relay tickets used that day
    }

    public sealed partial class GameService
    {
        const int BossRelayTicketsADay = 5;

        void AddModeCommands()
        {
            On(Protocols.Mode.InformBossRelays, r =>
            {
                GameCharacter c = BossRelayToday(r);
                DateTime now = DateTime.UtcNow;
                DateTime seasonEnd = new DateTime(now.Year, now.Month, 1).AddMonths(1);
                _log.WriteLine("game server: character " + c.Seq + " boss relay tickets used " + c.BossRelayUsed + " of " + BossRelayTicketsADay);
                return Map("lists", Map("total", new ArrayList(), "friend", new ArrayList()),
                    "daily", Map("ticket", c.BossRelayUsed, "ticket_limit", BossRelayTicketsADay,
                        "refresh_remain", 0, "purchase_ticket", 0, "purchase_ticket_limit", 0),
                    "current_season", Map("remain", (int)(seasonEnd - now.Date).TotalDays));
            });
            // A start spends one of the day's tickets; with none left it is refused.
            On(Protocols.Mode.StartBossRelay, r =>
            {
                GameCharacter c = BossRelayToday(r);
                if (c.BossRelayUsed >= BossRelayTicketsADay)
                    throw new CommandError(ServerError.BadRequest, "boss relay: the day's " + BossRelayTicketsADay + " tickets are used");
                c.BossRelayUsed++;
                _log.WriteLine("game server: character " + c.Seq + " started boss relay, tickets used " + c.BossRelayUsed + " of " + BossRelayTicketsADay);
                return Map("daily", Map("ticket", c.BossRelayUsed, "ticket_limit", BossRelayTicketsADay));
            });
        }

        GameCharacter BossRelayToday(Request r)
        {
            GameCharacter c = _state.Character(Playing(r).CharacterSeq);
            if (c.BossRelayDay != DateTime.UtcNow.Date) { c.BossRelayDay = DateTime.UtcNow.Date; c.BossRelayUsed = 0; }
            return c;
        }
    }
}
