// Stand-in for the game's server: the monthly attendance (AttendanceManager, UIAttendance), asked for by the
// village's display data ("attend") and by Event.InformAttendance, when the server is set to keep it (a day is
// ServerSettings.AttendanceDaySeconds; off by default, as the other jobs' settings are, since every entry to the
// village would check in and open the attendance popup). A character checks in when it asks on a day it has not
// checked in yet, by the server's clock (days counted from its first check-in); its n-th check-in gives table
// 23's day n of the month (group 1, attendance_value n: get_count of get_type, an item get_code_<class> or a
// currency), past the month's days the row after them.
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
        public DateTime? FirstAttendance; // its first check-in, from which its attendance days are counted
        public int AttendanceDay = -1;    // the attendance day of its last check-in
        public int AttendanceCount;       // the days it checked in
    }

    public sealed partial class GameService
    {
        const int MonthAttendance = 1; // AttendanceType.Month, table 23's group of the month's days

        void AddAttendanceCommands()
        {
            On(Protocols.Event.InformAttendance, r => Attend(Playing(r)));
        }

        /// <summary> The check-in of the day, if not made yet, and the days counted, as AttendanceManager.ParseInfos reads them. </summary>
        Dictionary<string, object> Attend(Session session)
        {
            GameCharacter c = _state.Character(session.CharacterSeq);
            var rewards = new ArrayList();
            if (_settings.AttendanceDaySeconds <= 0)
                return Map("reward", rewards, "attend", new ArrayList());
            lock (c)
            {
                c.FirstAttendance ??= DateTime.UtcNow;
                int day = (int)((DateTime.UtcNow - c.FirstAttendance.Value).TotalSeconds / _settings.AttendanceDaySeconds);
                if (day != c.AttendanceDay)
                {
                    c.AttendanceDay = day;
                    c.AttendanceCount++;
                    List<DataRow> month = Rows("23").Where(a => Int(a, "code") / 10000 - 23000 == MonthAttendance).OrderBy(a => Int(a, "attendance_value")).ToList();
                    DataRow row = month[Math.Min(c.AttendanceCount, month.Count) - 1];
                    var items = GiveGoods(session, c, row);
                    rewards.Add(items == null ? Map("display", MonthAttendance, "property", Property(session, c)) : Map("display", MonthAttendance, "item", Map("item", items)));
                    _log.WriteLine("game server: character " + c.Seq + " checked in, attendance " + c.AttendanceCount + "; gems " + session.Account.Cash + ", gold " + c.Gold);
                }
                else
                    _log.WriteLine("game server: character " + c.Seq + " checked in today already, attendance " + c.AttendanceCount);
                return Map("reward", rewards, "attend", List(Map("attend_type", MonthAttendance, "attend_count", c.AttendanceCount)));
            }
        }
    }
}
