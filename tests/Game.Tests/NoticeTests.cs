using Xunit;

// Notices: the notice a server setting adds reaches the game's notice screen.
public class NoticeTests
{
    // host/jobs/notice.txt: against a server holding a notice (--notice), a player who comes back to the
    // village sees it in UIGMNotice, which closes after its five seconds.
    [Fact]
    public void ServerNotice_ShowsInTheNoticeScreen()
    {
        var (server, hosts) = HostProcess.InTurn(new[] { "--notice", "Servers restart at noon" },
            ("player", true, new[] { "new-user.txt" }), ("player", false, new[] { "jobs/notice.txt" }));
        string hostLog = hosts[1];
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(server, "world chat server: notice to host \\d+: Servers restart at noon").Count);
        HostProcess.InOrder(hostLog, "UIControlManager/UIGMNotice/_imgBg/_txtNotice  [SpriteText]  \"Servers restart at noon\"", "host> wait 300");
        Assert.DoesNotContain("UIGMNotice", hostLog.Substring(hostLog.IndexOf("host> wait 300")));
    }
}
