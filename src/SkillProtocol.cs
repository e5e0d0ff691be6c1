/*
 * Sends skill requests for a character to the server and applies the replies to local skill, gold,
 * item, quest and achievement state. Each Request method builds a ProtocolData with the user
 * sequence, server ID and character sequence plus its own fields. It sends that under a
 * Protocols.Skill command through NetworkManager and registers the optional callback against the
 * returned request ID. Process reads the command number from each reply and routes it to the
 * matching Receive method. The Receive methods do nothing when the reply has no data field, and
 * they write results to CharacterManager's hero sequence rather than to the charSeq that was sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Constants.Networks;
using Constants.Game;

public class SkillProtocol : ProtocolBase
{
    #region protocol Functions
    public SkillProtocol()
        : base()
    { }

    /// <summary>
    /// Runs the base handling first, then dispatches on the command. A command value outside the
    /// five handled cases falls through the switch and is ignored without a log.
    /// </summary>
    public override void Process(Dictionary<string, object> receivedData)
    {
        base.Process(receivedData);

        // Convert.ToInt32 accepts any boxed numeric type the parsed reply holds, such as long or
        // double. If the command key is absent, the dictionary indexer throws before any dispatch.
        int command = Convert.ToInt32(receivedData[ProtocolKey.Command]);

        switch ((Protocols.Skill)command)
        {
            case Protocols.Skill.InformSkills:
                    ReceiveInformSkills(receivedData);
                break;
            case Protocols.Skill.LearnSkill:
                    ReceiveLearnSkill(receivedData);
                break;
            case Protocols.Skill.EquipSkill:
                    ReceiveEquipSkill(receivedData);
                break;
            case Protocols.Skill.LevelUpSkill:
                    ReceiveLevelUpSkill(receivedData);
                break;
            case Protocols.Skill.EvolveSkill:
                    ReceiveEvolveSkill(receivedData);
                break;
        }
    }
    #endregion


    #region  Send/Receive Functions 
    /// <summary>
    /// Asks for the full skill list of charSeq. afterEvent is tied to the request ID that
    /// SendRequest returns, so it stays with this one request.
    /// </summary>
    public void RequestInformSkills(int charSeq, System.Action<bool> afterEvent = null )
    {
        ProtocolData data = new ProtocolData(true);
        data.AddData( ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence );
        data.AddData( ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID );
        data.AddData( ProtocolKey.CharacterSeq, charSeq );
        
        int requestID = NetworkManager.instance.SendRequest((int)Protocols.Skill.InformSkills, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }

    /// <summary>
    /// Unlike the other Receive methods this one is public, so it can be called with a reply built
    /// elsewhere.
    /// </summary>
    public void ReceiveInformSkills( Dictionary<string,object> receivedData)
    {
        if(receivedData.ContainsKey( ProtocolKey.DataField ))
        {
            // The skill list must arrive as an ArrayList. Any other type makes the cast yield
            // null, which is logged and leaves state untouched.
            ArrayList dataList = receivedData[ ProtocolKey.DataField ] as ArrayList;
            if( null == dataList )
            {
                Debug.LogError( "Receive InformSkills Not Found Data" );
                return;
            }

            // The whole list goes to the hero's sequence, whatever charSeq the request carried.
            CharacterSkillManager.Instance.SetSkillList( CharacterManager.Instance._HeroSeq, dataList );

            // The hero's status is refreshed only after the new skill list is in place, so the
            // refresh sees the updated skills.
            CharacterManager.Instance._Hero._ActorRoot._StatusRenewal.Refresh();

            AchievementManager.Instance.UpdateAchieveInfoSkillCount();
        }
    }
    
    public void RequestLearnSkill(int charSeq, int skillCode, System.Action<bool> afterEvent = null )
    {
        ProtocolData data = new ProtocolData(true);
        data.AddData( ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence );
        data.AddData( ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID );
        data.AddData( ProtocolKey.CharacterSeq, charSeq );
        // Plain string keys such as this one are what the server reads for skill fields, alongside
        // the shared ProtocolKey constants.
        data.AddData( "skill_code", skillCode );

        int requestID = NetworkManager.instance.SendRequest((int)Protocols.Skill.LearnSkill, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }

    private void ReceiveLearnSkill(Dictionary<string,object> receivedData)
    {
        if(receivedData.ContainsKey( ProtocolKey.DataField ))
        {
            Dictionary<string,object> dataTable = receivedData[ ProtocolKey.DataField ] as Dictionary<string,object>;

            if( null == dataTable )
            {
                Debug.LogError( "Receive LearnSkill Not Found Data" );
                return;
            }

            // Each of the five fields is required. A missing one ends the handler silently with no
            // log, and no skill, gold or achievement update is made.
            if( !dataTable.ContainsKey( "skill_idx" ) ) return;            
            if( !dataTable.ContainsKey( "skill_code" ) ) return;            
            if( !dataTable.ContainsKey( "skill_level" ) ) return;
            if( !dataTable.ContainsKey( "equip" ) ) return;
            if( !dataTable.ContainsKey( "equip_slot" ) ) return;           

            // CharacterSkill receives these values by position in the order skill_idx, skill_code,
            // skill_level, equip, equip_slot. Reordering the Add calls changes what each slot
            // means to it.
            ArrayList dataList = new ArrayList();
            dataList.Add( dataTable[ "skill_idx" ] );
            dataList.Add( dataTable[ "skill_code" ] );
            dataList.Add( dataTable[ "skill_level" ] );
            dataList.Add( dataTable[ "equip" ] );
            dataList.Add( dataTable[ "equip_slot" ] );

            CharacterSkillManager.Instance.AddSkill( CharacterManager.Instance._HeroSeq, new CharacterSkill( dataList ) );
            // Gold is read from the same table as the skill, so one reply carries both the new
            // skill and the cost charged.
            ItemManager.Instance.ParseGoldData( dataTable );

            AchievementManager.Instance.UpdateAchieveInfoSkillCount();
        }

        return;
    }
    
    public void RequestEquipSkill( int charSeq, System.Collections.ArrayList changeSkills, System.Action<bool> afterEvent = null )
    {
        ProtocolData data = new ProtocolData(true);
        data.AddData( ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence );
        data.AddData( ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID );
        data.AddData( ProtocolKey.CharacterSeq, charSeq );
        // changeSkills is passed through unchanged under the "skill" key. Its contents and layout
        // are set by the caller.
        data.AddData( "skill", changeSkills );

        int requestID = NetworkManager.instance.SendRequest((int)Protocols.Skill.EquipSkill, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }

    /// <summary>
    /// The reply is only checked to be an ArrayList. No local skill state is changed here, so
    /// equipment changes reach the client only through other paths.
    /// </summary>
    private void ReceiveEquipSkill( Dictionary<string,object> receivedData)
    {
        if(receivedData.ContainsKey( ProtocolKey.DataField ))
        {
            ArrayList dataList = receivedData[ ProtocolKey.DataField ] as ArrayList;
            if( null == dataList )
            {
                Debug.LogError( "Receive InformSkills Not Found Data" );
                return;
            }
        }

        return;
    }
    
    /// <summary>
    /// The SkillPractice value is sent as its integer, so the numbering of that enum is part of
    /// what the server receives.
    /// </summary>
    public void RequestLevelUpSkill(int charSeq, int code, SkillPractice type, System.Action<bool> afterEvent = null )
    {
        ProtocolData data = new ProtocolData(true);
        data.AddData( ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence );
        data.AddData( ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID );
        data.AddData( ProtocolKey.CharacterSeq, charSeq );
        data.AddData( "skill_code", code);
        data.AddData( "levelup_type", (int)type);

        int requestID = NetworkManager.instance.SendRequest((int)Protocols.Skill.LevelUpSkill, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }

    /// <summary>
    /// Takes the same five-field record as ReceiveLearnSkill and passes it to AddSkill for the
    /// hero. The levelled skill is stored through the same path as a newly learned one.
    /// </summary>
    private void ReceiveLevelUpSkill( Dictionary<string,object> receivedData)
    {
        if(receivedData.ContainsKey( ProtocolKey.DataField ))
        {
            Dictionary<string,object> dataTable = receivedData[ ProtocolKey.DataField ] as Dictionary<string,object>;

            if( null == dataTable )
            {
                Debug.LogError( "Receive ReceiveLevelUpSkill Not Found Data" );
                return;
            }


            if( !dataTable.ContainsKey( "skill_idx" ) ) return;            
            if( !dataTable.ContainsKey( "skill_code" ) ) return;            
            if( !dataTable.ContainsKey( "skill_level" ) ) return;
            if( !dataTable.ContainsKey( "equip" ) ) return;
            if( !dataTable.ContainsKey( "equip_slot" ) ) return;

            ArrayList dataList = new ArrayList();
            dataList.Add( dataTable[ "skill_idx" ] );
            dataList.Add( dataTable[ "skill_code" ] );
            dataList.Add( dataTable[ "skill_level" ] );
            dataList.Add( dataTable[ "equip" ] );
            dataList.Add( dataTable[ "equip_slot" ] );
            
            CharacterSkillManager.Instance.AddSkill( CharacterManager.Instance._HeroSeq, new CharacterSkill( dataList ) );

            ItemManager.Instance.ParseGoldData( dataTable );

            // The quest message is built only when a quest listens for SkillLevelUp. The event
            // carries skill_idx, not skill_code, converted to int.
            if( QuestManager.Instance.IsExistEvent( CommonEventType.SkillLevelUp ) )
            {
                int code = Convert.ToInt32( dataTable["skill_idx"] );
                QuestManager.Instance.OnMessage( this, new SkillLevelUpEvent( code ) );
            }

            // Each successful reply adds exactly 1 to the level-up achievement counter, whatever
            // number of levels the server applied.
            AchievementManager.Instance.UpdateAchieveInfo( AchieveCheckType.Achieve_LevelUpSkill, 1 );
        }

        return;
    }

    /// <summary>
    /// Sends only the skill code with the usual user, server and character fields. The callback is
    /// registered the same way as in the other requests.
    /// </summary>
    public void RquestEvolveSkill(int charSeq, int code, System.Action<bool> afterEvent = null )
    {
        ProtocolData data = new ProtocolData(true);
        data.AddData( ProtocolKey.UserSeq, GameInfo.Instance._userInfo._Sequence );
        data.AddData( ProtocolKey.ServerID, GameInfo.Instance._userInfo._ServerID );
        data.AddData( ProtocolKey.CharacterSeq, charSeq );
        data.AddData( "skill_code", code);

        int requestID = NetworkManager.instance.SendRequest((int)Protocols.Skill.EvolveSkill, data);
        SetProcessAfterEvent(requestID, afterEvent);
    }

    private void ReceiveEvolveSkill( Dictionary<string,object> receivedData)
    {
        if(receivedData.ContainsKey( ProtocolKey.DataField ))
        {
            Dictionary<string,object> dataTable = receivedData[ ProtocolKey.DataField ] as Dictionary<string,object>;

            if( null == dataTable )
            {
                Debug.LogError( "Receive ReceiveLevelUpSkill Not Found Data" );
                return;
            }


            if( !dataTable.ContainsKey( "skill_idx" ) ) return;            
            if( !dataTable.ContainsKey( "skill_code" ) ) return;            
            if( !dataTable.ContainsKey( "skill_level" ) ) return;
            if( !dataTable.ContainsKey( "equip" ) ) return;
            if( !dataTable.ContainsKey( "equip_slot" ) ) return;

            ArrayList dataList = new ArrayList();
            dataList.Add( dataTable[ "skill_idx" ] );
            dataList.Add( dataTable[ "skill_code" ] );
            dataList.Add( dataTable[ "skill_level" ] );
            dataList.Add( dataTable[ "equip" ] );
            dataList.Add( dataTable[ "equip_slot" ] );
            
            CharacterSkillManager.Instance.AddSkill( CharacterManager.Instance._HeroSeq, new CharacterSkill( dataList ) );

            ItemManager.Instance.ParseGoldData( dataTable );
            // Evolving also returns changed items, so item data is parsed from the same table
            // after gold. A reply lacking any of the five skill fields skips both.
            ItemManager.Instance.ParseUpdateItemData( dataTable );

            // As with level-up, the quest event is raised only if a SkillEvolveAll listener
            // exists, and it is given skill_idx.
            if( QuestManager.Instance.IsExistEvent( CommonEventType.SkillEvolveAll ) )
            {
                int code = Convert.ToInt32( dataTable["skill_idx"] );
                QuestManager.Instance.OnMessage( this, new SkillEvolveAllEvent( code ) );
            }

            // The evolve achievement counter goes up by 1 per successful reply.
            AchievementManager.Instance.UpdateAchieveInfo( AchieveCheckType.Achieve_EvolveSkill, 1 );
        }

        return;
    }
    #endregion
}
