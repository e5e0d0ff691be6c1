/*
 * Builds localized chat lines and sends each one to the ChatManager singleton, into the tab that
 * fits its kind. Most methods follow the same steps: look up a template with
 * LocalizationUtil.GetMent, put names or numbers into it with GameUtil.InsertName, then put
 * ChatColor values in front of it or around the inserted parts. Joining a Color to a string adds
 * the color's RGBA text, which DeleteColorTag can later remove. Megaphone messages also show a
 * speech bubble over the speaker, but only in the village scene. Most methods log an error and add
 * nothing when a required string is null or empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Chat;

public class ChatUtil {
  /// <summary>
  /// Caches the guild-creation template after its first lookup. Because the field is static, the
  /// cached text is reused for every later call.
  /// </summary>
  private static string _CreateGuild;

  public static void InsertBlock() {
    string info = LocalizationUtil.GetMent( 920892003 );
    // Treats ChatManager._BlockTimeSeconds as a point on the Time.realtimeSinceStartup clock, so
    // the difference is the time left, cut to whole seconds. Only the Hours part is shown. For
    // example, 5400 seconds left gives 1 hour 30 minutes, and the message shows "1". Whole days
    // are not included in Hours.
    TimeSpan blockTimeSpan = new TimeSpan( 0, 0, ( int )( ChatManager._BlockTimeSeconds - Time.realtimeSinceStartup ) );
    info = GameUtil.InsertName( info, blockTimeSpan.Hours.ToString() );
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( SingletonGameObjectBase<ChatManager>.Instance._CurTab, ChatInfo.CreateInfo( info, MessageType.Block ) );
  }

  public static void InsertNoticeBlock() {
    string info = LocalizationUtil.GetMent( 920263101 );
    info = ChatColor._News + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.WorldChat, ChatInfo.CreateInfo( info, MessageType.BlockRule ) );
  }

  public static void InsertNoticeBlock2() {
    string info = LocalizationUtil.GetMent( 920263102 );
    info = ChatColor._System + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.WorldChat, ChatInfo.CreateInfo( info, MessageType.BlockRule2 ) );
  }

  public static void InsertNoticeSecret() {
    string info = LocalizationUtil.GetMent( 920263103 );
    info = ChatColor._System + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Secret, ChatInfo.CreateInfo( info, MessageType.NoticeSecret ) );
  }

  public static void InsertNoticeChannel() {
    string info = LocalizationUtil.GetMent( 920263401 );
    // Puts in the channel number that WorldChatNetClient currently holds.
    info = GameUtil.InsertName( info, SingletonGameObjectBase<WorldChatNetClient>.Instance._Channel.ToString() );
    info = ChatColor._System + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.WorldChat, ChatInfo.CreateInfo( info, MessageType.NoticeChannel ) );
  }

  public static void InsertNoticeSquare() {
  }

  public static void InsertInvalidChannel( string max ) {
    if ( string.IsNullOrEmpty( max ) ) {
      Debug.LogError( "max is null or empty" );
      return;
    }

    string info = LocalizationUtil.GetMent( 920263402 );
    // The max string goes into the template as it is given, with no color of its own.
    info = GameUtil.InsertName( info, max );
    info = ChatColor._System + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.WorldChat, ChatInfo.CreateInfo( info, MessageType.InvalidChannel ) );
  }

  public static void InsertInvalidSquare( string max ) {
  }

  public static void InsertMaxSquare() {
  }

  public static void InsertFullChannel() {
    string info = LocalizationUtil.GetMent( 920263403 );
    info = ChatColor._System + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.WorldChat, ChatInfo.CreateInfo( info, MessageType.FullChannel ) );
  }

  public static void InsertMegaphone( string name, string message, int level = 0 ) {
    if ( string.IsNullOrEmpty( name ) ) {
      Debug.LogError( "name is null or empty" );
      return;
    }

    if ( string.IsNullOrEmpty( message ) ) {
      Debug.LogError( "message is null or empty" );
      return;
    }

    // Only the MyVillage scene gets a speech bubble. In every other scene the switch does nothing
    // and the message only goes to the world chat log.
    SceneType type = SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType;
    switch ( type ) {
    case SceneType.MyVillage: {
        // Compares by name. If the speaker is the local hero, the bubble sits on the hero's actor.
        // Otherwise it sits on the matching puppet. If no puppet has that name, no bubble is
        // shown, but the log line is still added.
        if ( SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._Name == name ) {
          CreatePlayerChatBubble( name, message, SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.transform );
        } else {
          Puppet puppet = SingletonGameObjectBase<ChannelActManager>.Instance.GetPuppet( name );
          if ( puppet != null ) {
            CreatePlayerChatBubble( name, message, puppet._ActorRoot.transform );
          }
        }
      }
      break;
    }

    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.WorldChat, ChatInfo.CreateInfo( name, message, level, MessageType.Channel ) );
  }

  /// <summary>
  /// Keeps one bubble container per speaker, named "UIPlayerChatBubble" plus the speaker's name. An
  /// existing container is set up again with the new text instead of making a second one. If the
  /// container is registered but GetUIContainer gives null or a destroyed object, nothing is shown.
  /// </summary>
  private static void CreatePlayerChatBubble( string name, string message, Transform parent ) {
    string uiName = "UIPlayerChatBubble" + name;
    if ( SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer( uiName ) ) {
      UIPlayerChatBubble ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainer<UIPlayerChatBubble>( uiName );
      if ( ui ) {
        ui.Setup( name, message, parent );
      }
    } else {
      UIPlayerChatBubble.Create( name, message, parent );
    }
  }

  public static void InsertBroadcast( ChatInfo info ) {
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.WorldChat, info );
  }

  public static void InsertSquare( string name, string message ) {
    // 광장 채팅 미구현으로 무시
  }

  public static void InsertJackpot( int type, string name, string place, int count ) {
    if ( type == 0 ) {
      Debug.LogError( "type is zero" );
      return;
    }

    if ( string.IsNullOrEmpty( name ) ) {
      Debug.LogError( "name is null or empty" );
      return;
    }

    if ( string.IsNullOrEmpty( place ) ) {
      Debug.LogError( "place is null or empty" );
      return;
    }

    // The same type number is used as the localization key and, further down, cast to MessageType.
    // So callers must pass a value that is valid as both.
    string info = LocalizationUtil.GetMent( type );
    // Fills three placeholders: the user name, the place and the count. Each is prefixed with its
    // highlight color and followed by the _System color text.
    info = GameUtil.InsertName( info, ChatColor._SystemUserNick + name + ChatColor._System );
    info = GameUtil.InsertName( info, ChatColor._SystemStage + place + ChatColor._System );
    info = GameUtil.InsertName( info, ChatColor._ItemRed + count.ToString() + ChatColor._System );
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.WorldChat, ChatInfo.CreateInfo( info, ( MessageType )type ) );
  }

  public static void InsertOfflineUser( string name ) {
    string info = LocalizationUtil.GetMent( 920263202 );
    name = ChatColor._User + name + ChatColor._System;
    info = GameUtil.InsertName( info, name );
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Secret, ChatInfo.CreateInfo( info, MessageType.OfflineUser ) );
  }

  public static void InsertSecretForMe() {
    string info = LocalizationUtil.GetMent( 920263204 );
    info = ChatColor._System + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Secret, ChatInfo.CreateInfo( info, MessageType.MessageForMe ) );
  }

  public static void InsertCreateGuild( string guildName, string masterName ) {
    if ( string.IsNullOrEmpty( guildName ) ) {
      Debug.LogError( "guildName is null or empty" );
      return;
    }

    if ( string.IsNullOrEmpty( masterName ) ) {
      Debug.LogError( "matserName is null or empty" );
      return;
    }

    if ( _CreateGuild == null ) {
      _CreateGuild = LocalizationUtil.GetMent( 920263305 );
    }

    string str = _CreateGuild;
    // Each value is wrapped in its highlight color and followed by _CreateGuildText. Both are then
    // passed to a single InsertName call.
    guildName = ChatColor._CreateGuildName + guildName + ChatColor._CreateGuildText;
    masterName = ChatColor._SystemUserNick + masterName + ChatColor._CreateGuildText;
    str = GameUtil.InsertName( str, guildName, masterName );
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.WorldChat, ChatInfo.CreateInfo( str, MessageType.CreateGuild ) );
  }

  public static void InsertGuildChange( string name, int grade ) {
    if ( string.IsNullOrEmpty( name ) ) {
      Debug.LogError( "name is null or empty" );
      return;
    }

    // Puts together the colored grade label, for example the master color followed by "[<master
    // text>] ", and then white. It is inserted into the template together with the member's name.
    string gradeText = GetGuildGradeColor( grade ) + "[" + GetGuildGradeText( grade ) + "] " + Color.white;
    string msg = LocalizationUtil.GetMent( 920263213 );
    msg = GameUtil.InsertName( msg, name, gradeText );
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Guild, ChatInfo.CreateInfo( msg,
                                                                                                     MessageType.GuildUserLogout ) );
  }

  public static void InsertGuildLogin(int grade,  string name ) {
    if ( string.IsNullOrEmpty( name ) ) {
      Debug.LogError( "name is null or empty" );
      return;
    }

    string message = LocalizationUtil.GetMent( 920263208 );
    // The login color and the bracketed grade text go in front of the whole template before the
    // name is filled in. So the entire line uses _LoginoutGuild.
    message = ChatColor._LoginoutGuild + "[" + GetGuildGradeText(grade) + "] " + message;
    message = GameUtil.InsertName( message, name );

    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Guild, ChatInfo.CreateInfo( message, MessageType.GuildUserLogout ) );
  }

  public static void InsertGuildLogout( int grade, string name ) {
    if ( string.IsNullOrEmpty( name ) ) {
      Debug.LogError( "name is null or empty" );
      return;
    }

    string message = LocalizationUtil.GetMent( 920263209 );
    message = ChatColor._LoginoutGuild + "[" + GetGuildGradeText(grade) + "] " + message;
    message = GameUtil.InsertName( message, name );
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Guild, ChatInfo.CreateInfo( message, MessageType.GuildUserLogout ) );
  }

  public static void InsertGuildChat( int grade, string name, string message, int level = 0 ) {
    if ( string.IsNullOrEmpty( name ) ) {
      Debug.LogError( "name is null or empty" );
      return;
    }

    if ( string.IsNullOrEmpty( message ) ) {
      Debug.LogError( "message is null or empty" );
      return;
    }

    // The grade is passed on to GuildChatInfo and is not turned into text here.
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Guild,
                                                                 GuildChatInfo.CreateInfo( grade, name, message, MessageType.GuildChat, null, level ) );
  }

  public static void InsertGuildPermit( string name ) {
    // Unlike the chat methods above, this one returns silently on an empty name, with no error
    // log. The same holds for withdraw and kickout.
    if ( string.IsNullOrEmpty( name ) ) {
      return;
    }
    string info = LocalizationUtil.GetMent( 920263210 );
    info = GameUtil.InsertName( info, name );
    info = ChatColor._System + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Guild, ChatInfo.CreateInfo( info, MessageType.GuildJoin ) );
  }

  public static void InsertGuildWithdraw( string name ) {
    if ( string.IsNullOrEmpty( name ) ) {
      return;
    }
    string info = LocalizationUtil.GetMent( 920263211 );
    info = GameUtil.InsertName( info, name );
    info = ChatColor._System + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Guild, ChatInfo.CreateInfo( info, MessageType.GuildLeave ) );
  }

  public static void InsertGuildKickout( string name ) {
    if ( string.IsNullOrEmpty( name ) ) {
      return;
    }
    string info = LocalizationUtil.GetMent( 920263212 );
    info = GameUtil.InsertName( info, name );
    info = ChatColor._System + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Guild, ChatInfo.CreateInfo( info, MessageType.GuildDeny ) );
  }

  public static void InsertNotifyGuild() {
    string info = LocalizationUtil.GetMent( 920263207 );
    info = ChatColor._NotifyGuild + info;
    SingletonGameObjectBase<ChatManager>.Instance.InsertMessage( ChatTab.Guild, ChatInfo.CreateInfo( info, MessageType.NotifyGuild ) );
  }

  /// <summary>
  /// Master and ViceMaster each get their own label. Elder, Knight, Elite and Member share one. Any
  /// other grade leaves index at 0, so key 0 is looked up.
  /// </summary>
  public static string GetGuildGradeText( int grade ) {
    int index = 0;
    switch ( (GuildUtil.GradeType)grade ) {
    case GuildUtil.GradeType.Master:
      index = 920275991;
      break;
    case GuildUtil.GradeType.ViceMaster:
      index = 920275992;
      break;
    case GuildUtil.GradeType.Elder:
    case GuildUtil.GradeType.Knight:
    case GuildUtil.GradeType.Elite:
    case GuildUtil.GradeType.Member:
      index = 920275993;
      break;
    }
    return LocalizationUtil.GetMent( index );
  }

  /// <summary>
  /// Uses the same grade groups as GetGuildGradeText. An unknown grade logs an error and falls back
  /// to white.
  /// </summary>
  public static Color GetGuildGradeColor( int grade ) {
    switch ( (GuildUtil.GradeType)grade ) {
    case GuildUtil.GradeType.Master:
      return ChatColor._GuildMaster;
    case GuildUtil.GradeType.ViceMaster:
      return ChatColor._GuildSubMaster;
    case GuildUtil.GradeType.Elder:
    case GuildUtil.GradeType.Knight:
    case GuildUtil.GradeType.Elite:
    case GuildUtil.GradeType.Member:
      return ChatColor._GuildMember;
    }

    Debug.LogError( "switch default grade" );
    return Color.white;
  }

  /// <summary>
  /// Removes only the first color tag. It takes out 32 characters starting at "RGBA(", which is the
  /// length of a Color string with three decimals per channel, such as "RGBA(1.000, 0.953, 0.231,
  /// 1.000)". A message without "RGBA(" is returned unchanged.
  /// </summary>
  public static string DeleteColorTag( string msg ) {
    int index = msg.IndexOf( "RGBA(" );
    if ( index != -1 )
      return msg.Remove( index, 32 );

    return msg;
  }

  public static string SetItemColor( string msg, Constants.ItemGrade itemGrade, Color afterColor, string target = "[NAME]" ) {
    Color itemGradeColor = Color.white;
    // Any grade not listed here stays white.
    switch ( itemGrade ) {
    case Constants.ItemGrade.GREEN:
      itemGradeColor = ChatColor._ItemGreen;
      break;
    case Constants.ItemGrade.BLUE:
      itemGradeColor = ChatColor._ItemBlue;
      break;
    case Constants.ItemGrade.PURPLE:
      itemGradeColor = ChatColor._ItemPurple;
      break;
    case Constants.ItemGrade.GOLD:
      itemGradeColor = ChatColor._itemGold;
      break;
    case Constants.ItemGrade.RED:
      itemGradeColor = ChatColor._ItemRed;
      break;
    case Constants.ItemGrade.NONE:
      itemGradeColor = ChatColor._ItemGray;
      break;
    }

    // target must be present in msg. The text after target is inserted first, so index still
    // points at the start of target when the grade color goes in before it. For example, "Got
    // [NAME]!" becomes "Got <grade RGBA>[NAME]<after RGBA>!".
    int index = msg.IndexOf( target );
    msg = msg.Insert( index + target.Length, afterColor.ToString() );
    msg = msg.Insert( index, itemGradeColor.ToString() );
    return msg;
  }
}
