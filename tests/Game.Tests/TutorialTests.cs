using Xunit;

// The tutorial field as a new player meets it (host/jobs/tutorial.txt, alone): the host as its own process with its own
// stand-in server, whose tutorial setting opens the first tutorial for a new character; checked by the server's lines
// and the screens' text.
public class TutorialTests
{
    [Fact]
    public void Tutorial_ANewCharacterEntersTheTutorialField_ReturnsToTheVillage_AndMeetsItAgainWhileItIsOpen()
    {
        string log = HostProcess.Run(new[] { "jobs/tutorial.txt" }, environment: ("GAME_TUTORIAL", "1"));

        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "game server: created character 1 'Hero'",
            "game server: User.TutorialList ",
            "game server: character 1 started the tutorial field 610010001",
            "game server: Stage.ClearStage ",
            // While the first tutorial is open, the result offers the return alone.
            "UIStageClearResult/_imgFrameBg/_group/_btnReturn  [UIButton]",
            "UIVillageMenu/_lowerRightContainer/_btnDungeon  [UIButton]",
            // The next login: the tutorial, whose clear its steps never sent, is still open.
            "game server: User.Login ",
            "game server: User.TutorialList ",
            "game server: character 1 started the tutorial field 610010001",
            "UIStageClearResult/_imgFrameBg/_group/_btnReturn  [UIButton]");
        Assert.DoesNotContain("_btnRetry  [UIButton]", log);
    }
}
