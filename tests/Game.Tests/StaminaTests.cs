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
            "game server: character 1 charged stamina 61 -> 121 for 50 gems (1 of 3 today), gems 0",
            "UIProperty/UIBtnTitleGem/_btnProperty  [UIButton]  \"0\"",
            "UIProperty/UIBtnTitleStamina/_btnProperty  [UIButton]  \"121 / 61\"",
            "UISystemPopUp/_btnPopUpBg  [BTButton]  \"Not enough gems. Go to the gem shop?\"");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Character.StaminaCharge "));
    }

    [Fact]
    public void StageAchieve_AnAreaBoxTakenOnce_RefusedTheSecondTimeAndLockedWithoutStars()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/stage-achieve.txt" }, environment: ("GAME_START_STARS", "611010001,611010002"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            // The area's stars from the server's stage info (two stages of its four with all three), and its three boxes
            // with the stars each needs.
            "_leftAchiveTxtInfoCtn/_txtAchiveValue  [SpriteText]  \"6/12\"",
            "_imgAreaAchieveFrame  [BTButton]  \"The stars are gathered: take the reward.\"",
            "game server: character 1 took box 1 of area 600100001 (6 stars): gems 10, gold 100, hero coins 5",
            "_imgAreaAchieveFrame  [BTButton]  \"This reward has already been taken.\"",
            "host: _btnAreaAchieveReward is disabled",
            "_imgAreaAchieveFrame  [BTButton]  \"Gather more stars in this area to open the box.\"",
            "host: _btnAreaAchieveReward is disabled");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(log, "Character.RewardStageAchieve "));
    }
}
