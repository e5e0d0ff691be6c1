/*
 * Login constants: the platform used to log in, the string keys for user ID, platform type and
 * Game Center login, and why a social login is made.
 */
namespace LoginConstants
{
    public enum LoginType
    {
        Google = 1,
        Facebook,
        GameCenter,

        /// <summary>
        /// Guest is fixed at 99, so None follows it as 100.
        /// </summary>
        Guest = 99,
        None,
    }

    public struct LoginKeyInfo
    {
        public const string _UserID = "uid";
        public const string _PlatformType = "platform_type";
        public const string _GameCenterLogin = "gameCenterLogin";
    }

    public enum SocialLoginPurpose
    {
        SignIn,     // 로그인
        Linkage,    // 계정 동갹화
    }
}
