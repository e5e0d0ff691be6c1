using Xunit;

// The pack check of the start (DownloadAssetBundlesState) compares a pack's MD5 with the one stored
// in PlayerPrefs; CryptographyUtil.GetMD5 gives it.
public class CryptographyUtilTests
{
    [Fact]
    public void GetMD5_GivesLowercaseHexOfUtf8Bytes()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", CryptographyUtil.GetMD5("abc"));
        Assert.Equal("d41d8cd98f00b204e9800998ecf8427e", CryptographyUtil.GetMD5(""));
    }
}
