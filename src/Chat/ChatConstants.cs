/*
 * Holds the chat system's shared constants and the colors used to tint chat text. All values are
 * static readonly fields set once when each class is first used. ChatUtil reads them while
 * building messages, usually by joining a Color onto a string so that its RGBA text comes before
 * the words it colors. The item-grade colors come from the UI's grade color table, so chat and
 * item UI use the same shades.
 */
using UnityEngine;

namespace Chat {
  public class ChatConstants {
    public static readonly int LogMaxSize = 50;
    /// <summary>
    /// The value is read from LocalizationUtil only once, when this class is first touched. Any
    /// later change to that value is not seen here.
    /// </summary>
    public static readonly float BanTime = LocalizationUtil.GetValue( 800401003 );
    /// <summary>
    /// Channel numbers kept next to the ban time and the chat log size limit.
    /// </summary>
    public static readonly int RequestPartyChannel = 8;
    public static readonly int SecretChannel = 9;
  }

  public class ChatColor {
    public static readonly Color _Megaphone = new Color( 0.93333334f, 0.57254905f, 0.39607844f );
    public static readonly Color _System = new Color( 1f, 0.9529412f, 0.23137255f );
    public static readonly Color _SystemUserNick = new Color( 0.1764706f, 1f, 0.9137255f );
    public static readonly Color _SystemStage = new Color( 0.69411767f, 0.4745098f, 0.83137256f );
    public static readonly Color _NotifyGuild = new Color( 0.17254902f, 0.99607843f, 0.17254902f );
    public static readonly Color _LoginoutGuild = new Color( 1f, 0.9490196f, 0f );
    public static readonly Color _CreateGuildText = new Color( 1f, 0.9529412f, 0.23137255f );
    public static readonly Color _CreateGuildName = new Color( 0.9490196f, 0.42745098f, 0.49019608f );
    public static readonly Color _CreateGuildMaster = new Color( 0.1764706f, 0.99607843f, 0.9098039f );
    public static readonly Color _GuildMaster = new Color( 1f, 0.6117647f, 0f );
    public static readonly Color _GuildSubMaster = new Color( 0.9490196f, 0.42745098f, 0.49019608f );
    public static readonly Color _GuildElite = new Color( 0.050980393f, 0.60784316f, 1f );
    public static readonly Color _GuildMember = new Color( 0.58431375f, 0.58431375f, 0.58431375f );
    public static readonly Color _News = new Color( 0.6862745f, 1f, 0.2784314f );
    public static readonly Color _User = Color.white;
    public static readonly Color _Secret = new Color( 1f, 0.42745098f, 0.3137255f );
    public static readonly Color _SecretMe = new Color( 0.3137255f, 0.78039217f, 1f );
    /// <summary>
    /// Grades 0 through 5 map, in order, to gray, green, blue, purple, gold and red. Each is
    /// computed once, when ChatColor is first used.
    /// </summary>
    public static readonly Color _ItemGray = UIConstants.UIConst.GetItemGradeColor( 0, true );
    public static readonly Color _ItemGreen = UIConstants.UIConst.GetItemGradeColor( 1, true );
    public static readonly Color _ItemBlue = UIConstants.UIConst.GetItemGradeColor( 2, true );
    public static readonly Color _ItemPurple = UIConstants.UIConst.GetItemGradeColor( 3, true );
    public static readonly Color _itemGold = UIConstants.UIConst.GetItemGradeColor( 4, true );
    public static readonly Color _ItemRed = UIConstants.UIConst.GetItemGradeColor( 5, true );
  }
}
