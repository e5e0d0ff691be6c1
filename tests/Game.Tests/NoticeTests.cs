using System.IO;
using GameServer;
using Xunit;

// Issue 18's notices: the notice a server setting adds reaches the game's notice screen.
public class NoticeTests
{
    // host/jobs/notice.txt: against a server holding a notice (--notice), a player who comes back to the
    // village sees it in UIGMNotice, which closes after its five seconds.
    [Fact]
    public void ServerNotice_ShowsInTheNoticeScreen()
    {
        var settings = ServerSettings.Read(new[] { "--port", GameLoop.FreePort().ToString(), "--relay-port", GameLoop.FreePort().ToString(),
            "--notice", "Servers restart at noon" });
        string data = Path.Combine(Path.GetTempPath(), "game-tests-notice-" + System.Guid.NewGuid().ToString("N"));
        var log = new StringWriter();
        string hostLog;
        try
        {
            using (new Server(settings, TextWriter.Synchronized(log)))
            {
                HostProcess.Run(new[] { "new-user.txt" }, port: settings.Port, data: data);
                hostLog = HostProcess.Run(new[] { "jobs/notice.txt" }, port: settings.Port, data: data, fresh: false, frames: 20000);
            }
        }
        finally
        {
            if (Directory.Exists(data)) Directory.Delete(data, true);
        }
        HostProcess.NoQuit(hostLog);
        Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(log.ToString(), "world chat server: notice to host \\d+: Servers restart at noon").Count);
        HostProcess.InOrder(hostLog, "UIControlManager/UIGMNotice/_imgBg/_txtNotice  [SpriteText]  \"Servers restart at noon\"", "host> wait 300");
        Assert.DoesNotContain("UIGMNotice", hostLog.Substring(hostLog.IndexOf("host> wait 300")));
    }
}
