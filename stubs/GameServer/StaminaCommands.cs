// Stand-in for the game's server: stamina charged with gems (Character.StaminaCharge, UIStaminaCharge): the
// price is table 80's row 800800001, the charges a day the VIP row's stamina_charge; a charge adds row 800800002's
// stamina (as the auto-play popup names it) and answers the gems and stamina left.
using System;
using System.Data;
using Constants.Networks;

namespace GameServer
{
    public sealed partial class GameCharacter
    {
        public int StaminaCharges;        // charges bought on StaminaChargeDay
        public DateTime StaminaChargeDay;
    }

    public sealed partial class GameService
    {
        public const int ChargePriceCode = 800800001, ChargeStaminaCode = 800800002, NoChargesLeft = 9105;

        void AddStaminaCommands()
        {
            On(Protocols.Character.StaminaCharge, r =>
            {
                GameCharacter c = PlayingCharacter(r);
                Account account = r.LoggedIn.Account;
                int price = (int)Setting(ChargePriceCode);
                if (account.Cash < price)
                    throw new CommandError((ServerError)NotEnoughGems, "a stamina charge costs " + price + " gems, the user has " + account.Cash);
                if (c.StaminaChargeDay != DateTime.UtcNow.Date) { c.StaminaChargeDay = DateTime.UtcNow.Date; c.StaminaCharges = 0; }
                DataRow vip = VipRow(account);
                int perDay = vip == null ? 0 : Int(vip, "stamina_charge");
                if (c.StaminaCharges >= perDay)
                    throw new CommandError((ServerError)NoChargesLeft, "stamina charged " + c.StaminaCharges + " of " + perDay + " times today");
                int before = StaminaOf(c);
                account.Cash -= price;
                c.StaminaCharges++;
                c.Stamina = before + (int)Setting(ChargeStaminaCode);
                _log.WriteLine("game server: character " + c.Seq + " charged stamina " + before + " -> " + c.Stamina + " for " + price
                               + " gems (" + c.StaminaCharges + " of " + perDay + " today), gems " + account.Cash);
                var data = StaminaData(c);
                data["cash"] = account.Cash;
                return data;
            });
        }
    }
}
