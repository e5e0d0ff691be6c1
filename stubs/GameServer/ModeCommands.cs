// Stand-in for the game's server: the modes (Mode.*). Boss relay's screen (Mode.InformBossRelays) is
// answered from what the server keeps of the character: the relay tickets used today against the day's
// limit; no rankings are kept, so the lists are empty, and the season ends with the month.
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
                GameCharacter c = _state.Character(Playing(r).CharacterSeq);
                DateTime now = DateTime.UtcNow;
                if (c.BossRelayDay != now.Date) { c.BossRelayDay = now.Date; c.BossRelayUsed = 0; }
                DateTime seasonEnd = new DateTime(now.Year, now.Month, 1).AddMonths(1);
                _log.WriteLine("game server: character " + c.Seq + " boss relay tickets used " + c.BossRelayUsed + " of " + BossRelayTicketsADay);
                return Map("lists", Map("total", new ArrayList(), "friend", new ArrayList()),
                    "daily", Map("ticket", c.BossRelayUsed, "ticket_limit", BossRelayTicketsADay,
                        "refresh_remain", (int)(now.Date.AddDays(1) - now).TotalSeconds, "purchase_ticket", 0, "purchase_ticket_limit", 0),
                    "current_season", Map("remain", (int)(seasonEnd - now.Date).TotalDays));
            });
        }
    }
}
