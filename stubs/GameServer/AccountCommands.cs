// Stand-in for the game's server: the account's own commands (the settings' options, the cash log, the
// dropout and its cancel), from the state kept per account.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class Account
    {
        public int PvpEnable = 1, PartyEnable = 1; // the options the settings screen sends (User.ChangeOption)
        public long DeleteTime;            // unix time of a dropout request; 0: none pending
        public readonly List<CashBought> CashLog = new List<CashBought>(); // the gems bought or given

        /// <summary> Gems the server gives (start gems, a mail's, a reward's): held, and entered in the cash log as free. </summary>
        public void GiveFreeGems(int gems)
        {
            Cash += gems;
            if (gems > 0) CashLog.Add(new CashBought { When = DateTime.UtcNow, Cash = gems, Free = true });
        }
    }

    /// <summary> Gems the account got: bought with money, or given free. </summary>
    public sealed class CashBought
    {
        public DateTime When;
        public int Cash;
        public bool Free;
    }

    public sealed partial class GameService
    {
        void AddAccountCommands()
        {
            On(Protocols.User.ChangeOption, r =>
            {
                Account account = r.LoggedIn.Account;
                var option = r.Fields["Option"] as ArrayList ?? throw new CommandError(ServerError.BadRequest, "no Option");
                account.PvpEnable = Convert.ToInt32(option[0]);
                account.PartyEnable = Convert.ToInt32(option[1]);
                _log.WriteLine("game server: user " + account.UserSeq + " options: pvp " + account.PvpEnable + ", party " + account.PartyEnable);
                return Map();
            });

            // The gems the account got: in all (bought and free, as UIPurchaseLog.Create's caller keeps it), bought today,
            // and free (UserProtocol.RecvCashLog).
            On(Protocols.User.CashLog, r =>
            {
                Account account = r.LoggedIn.Account;
                int total = account.CashLog.Sum(b => b.Cash), free = account.CashLog.Where(b => b.Free).Sum(b => b.Cash);
                int today = account.CashLog.Where(b => !b.Free && b.When.Date == DateTime.UtcNow.Date).Sum(b => b.Cash);
                _log.WriteLine("game server: user " + account.UserSeq + " cash log: " + total + " gems in all, " + today + " bought today, " + free + " free");
                return Map("total", total, "cash", today, "freecash", free);
            });

            On(Protocols.User.DropoutRequest, r =>
            {
                Account account = r.LoggedIn.Account;
                account.DeleteTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
                _log.WriteLine("game server: user " + account.UserSeq + " asked to drop out; delete_time " + account.DeleteTime);
                return Map();
            });

            // Asked at the intro: the account is the one whose sign-in (User.UserInfo) handed out the link.
            On(Protocols.User.DropoutCancel, r =>
            {
                Account account = r.LoggedIn.Account;
                if (account.DeleteTime == 0)
                    throw new CommandError(ServerError.BadRequest, "no dropout pending");
                account.DeleteTime = 0;
                _log.WriteLine("game server: user " + account.UserSeq + " cancelled the dropout");
                return Map();
            });
        }
    }
}
