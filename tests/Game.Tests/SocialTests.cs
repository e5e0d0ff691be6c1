using Xunit;

// Mail, friends and the guild, played through the host from the village (host/jobs/mail.txt,
// friends*.txt, guild*.txt); the players' goods and lists are read from the server's lines and the screens.
public class SocialTests
{
    [Fact]
    public void Mail_TwoTakenOneByOne_TheRestAtOnce_TheGoodsChange()
    {
        string log = HostProcess.Run(new[] { "new-user.txt", "jobs/mail.txt" });
        HostProcess.NoQuit(log);
        HostProcess.InOrder(log,
            "mail 1 to character 1 'Hero': kind 2 x1000", "Post.InformPosts",
            "took mail 1 (kind 2 x1000): gold 1000, gems 0", "Post.AcceptPost",
            "took mail 2 (kind 3 x30): gold 1000, gems 30", "Post.AcceptPost",
            "UIBtnTitleGold/_btnProperty  [UIButton]  \"1,000\"", "UIBtnTitleGem/_btnProperty  [UIButton]  \"30\"",
            "took mail 3", "took mail 4", "Post.AcceptAllPosts {",
            "_btnAllGet  [UIButton]  \"Take all\"  (disabled)", "UIBtnTitleHeroCoin/_btnProperty  [UIButton]  \"5\"",
            "host: _btnAllGet is disabled");
    }
}
