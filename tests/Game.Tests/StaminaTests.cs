using Xunit;

// Stamina charged with gems as a player charges it (host/jobs/stamina.txt after host/new-user.txt): the host as its
// own process with its own stand-in server, which gives the start gems of one charge; checked by the server's lines
// and the screens' text.
public class StaminaTests
{
    [Fact]
    public void Stamina_ChargedForGemsFromTheTitleBar_TheSecondRefusedForWantOfGems()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/stamina.txt" }, environment: ("GAME_START_GEMS", "50"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "UIStaminaCharge/_btnOutBg/_btnInBg/_btnCharge  [UIButton]  \"50\"",
            "game server: character 1 charged stamina 61 -> 122 for 50 gems (1 of 3 today), gems 0",
            "UIProperty/UIBtnTitleGem/_btnProperty  [UIButton]  \"0\"",
            "UIProperty/UIBtnTitleStamina/_btnProperty  [UIButton]  \"122 / 61\"",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Not enough gems. Go to the gem shop?\"");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Character.StaminaCharge "));
    }
}
