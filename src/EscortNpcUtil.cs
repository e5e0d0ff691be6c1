/*
 * Provides static lookup tables for escort NPCs, indexed by an NPC type from 0 to 13. One table
 * gives each type's animation folder path and clip-name prefix, and the other gives the per-action
 * animation names. GetActionAniString indexes the action table with the numeric value of
 * eEscortNpcActionType, so the enum's order must match the slot order of idle, attack, attack
 * idle, action and then two extra slots. An out-of-range type or action returns an empty string,
 * and so do unfilled slots, so callers must read an empty result as meaning there is no clip. The
 * shadow scale and height are the same constants for every type.
 */
using UnityEngine;

public class EscortNpcUtil
{
    // 자연스러운 높이 보정값. 
    public static float _EscortOffset = 0.0020f;

    /// <summary>
    /// Pairs a clip-name prefix with the animation folder path for one NPC type.
    /// </summary>
    private struct AnimationControllerInfo
    {
        public string _PreFix;
        public string _AniPath;

        public AnimationControllerInfo(string prefix, string path)
        {
            _PreFix = prefix;
            _AniPath = path;
        }

    }
    /// <summary>
    /// The position in this array is the NPC type. Its 14 entries match the hard-coded bound 14 in
    /// the getters below, so adding a type means adding a row here and in _ActionAniName and
    /// raising that bound.
    /// </summary>
    private static AnimationControllerInfo[] _AnimationControllerInfo = new AnimationControllerInfo[]{
        new AnimationControllerInfo("troy_", "Npc/troy/Animation/"),
        new AnimationControllerInfo("neris_", "Npc/neris/Animation/"),
        new AnimationControllerInfo("william_", "Npc/william/Animation/"),
        new AnimationControllerInfo("luna_", "Npc/luna/Animation/"),
        new AnimationControllerInfo("karen_", "Npc/karen/Animation/"),
        new AnimationControllerInfo("alice_", "Npc/alice/Animation/"),
        new AnimationControllerInfo("pay_", "Npc/pay/Animation/"),
        new AnimationControllerInfo("ringring_", "Npc/ringring/Animation/"),
        new AnimationControllerInfo("heavyhammer_", "Npc/heavyhammer/Animation/"),
        new AnimationControllerInfo("jackson_", "Npc/jackson/Animation/"),
        new AnimationControllerInfo("kyle_", "Npc/kyle/Animation/"),
        new AnimationControllerInfo("rhea_", "Npc/rhea/Animation/"),
        new AnimationControllerInfo("pang_", "Npc/pang/Animation/"),
        new AnimationControllerInfo("veronica_", "Npc/veronica/Animation/"),
    };

    // 몬스터 정보에 name으로 들어있는 앞부분임
    // 이 부분에 있는 것에서 Npc 이름을 받아오고
    // 그 이름을 가지고 model,  sound, effect폴더 정보를 붙여주게 된다
    // 해당 아이템 번호를 이 [] 인덱스에 넣어주면 된다
    private struct ActionAniName
    {
        /// <summary>
        /// Slot index equals the action enum value, and an empty string marks an action this NPC
        /// lacks.
        /// </summary>
        string[] _Action;

        public ActionAniName(string[] action)
        {
            // Copies element by element, so later changes to the caller's array do not alter the
            // table.
            _Action = new string[action.Length];

            if (_Action != null)
            {
                for (int i = 0; i < _Action.Length; i++)
                    _Action[i] = action[i];
            }
        }

        public string GetActionName(int ActionNum)
        {
            // Guards against action values beyond the row, returning empty instead of throwing.
            if (ActionNum < 0 || ActionNum >= _Action.Length)
            {
                return string.Empty;
            }

            return _Action[ActionNum];
        }
    }
    /// <summary>
    /// Rows follow the same type order as _AnimationControllerInfo, and each row has six slots.
    /// Only two rows fill the last two slots, and rows with empty attack slots have no attack clip.
    /// </summary>
    private static ActionAniName[] _ActionAniName = new ActionAniName[]{
        
        // 트로이
        new ActionAniName( new string[]{
            "idle_001",         // 대기
            "atk_001",          // 공격
            "atk_idle_001",     // 공격 대기
            string.Empty,       // 액션
            string.Empty,
            string.Empty} ), 
        
        // 네리스
        new ActionAniName( new string[]{
            "idle_003",         // 대기
            "atk_001",          // 공격
            "atk_idle_001",     // 공격 대기
            string.Empty,       // 액션
            string.Empty,
            string.Empty} ),    

        // 윌리엄
        new ActionAniName( new string[]{
            "idle_003",         // 대기
            "atk_001",          // 공격
            "atk_idle_001",     // 공격 대기
            string.Empty,       // 액션
            string.Empty,
            string.Empty} ),    
                
        // 루나
        new ActionAniName( new string[]{
            "idle_003",         // 대기
            string.Empty,          // 공격
            string.Empty,     // 공격 대기
            "action_001",       // 액션
            string.Empty,
            string.Empty} ),     
                
        // 카렌
        new ActionAniName( new string[]{
            "idle_003",         // 대기
            string.Empty,          // 공격
            string.Empty,     // 공격 대기
            "action_001",       // 액션
            string.Empty,
            string.Empty} ),      

        // 알리스
        new ActionAniName( new string[]{
            "idle_003",         // 대기
            string.Empty,          // 공격
            string.Empty,     // 공격 대기
            "action_001",       // 액션
            string.Empty,
            string.Empty} ), 

        // 파이
        new ActionAniName( new string[]{
            "idle_003",         // 대기
            "atk_001",          // 공격
            "atk_idle_001",     // 공격 대기
            "action_001",       // 액션
            string.Empty,
            string.Empty} ),    
                
        // 링링
        new ActionAniName( new string[]{
            "idle_001",         // 대기
            string.Empty,          // 공격
            string.Empty,     // 공격 대기
            string.Empty,       // 액션
            string.Empty,
            string.Empty} ),      
                    
        // 헤비헤머
        new ActionAniName( new string[]{
            "idle_003",         // 대기
            "atk_001",          // 공격
            "atk_idle_001",     // 공격 대기
            "action_001",       // 액션
            string.Empty,
            string.Empty} ),

        // 잭슨
        new ActionAniName( new string[]{
            "idle_001",         // 대기
            string.Empty,       // 공격
            string.Empty,       // 공격 대기
            "action_001",       // 액션
            "action_002",       // kyle escort + run(탈출) animation
            "action_idle_001"} ),

        // 카일
        new ActionAniName( new string[]{
            "idle_001",         // 대기
            string.Empty,       // 공격
            string.Empty,       // 공격 대기
            "action_001",       // 액션
            "action_002",       // kyle escort + run(tal chul) animation
            "action_idle_001"} ),

        // 레아
        new ActionAniName( new string[]{
            "idle_003",         // 대기
            "atk_001",          // 공격
            "atk_idle_001",     // 공격 대기
            "action_001",       // 액션
            string.Empty,
            string.Empty} ),      

        // 팡
        new ActionAniName( new string[]{
            "idle_001",         // 대기
            string.Empty,       // 공격
            string.Empty,       // 공격 대기
            "action_001",       // 액션
            string.Empty,
            string.Empty} ),      

        // 베로니카
        new ActionAniName( new string[]{
            "idle_003",         // 대기
            "atk_001",          // 공격
            "atk_idle_001",     // 공격 대기
            string.Empty,       // 액션
            string.Empty,
            string.Empty} ),    
            

    };
    /// <summary>
    /// Every type gets the same 1.3 scale.
    /// </summary>
    public static float GetNpcShadowScale(int nNpcType)
    {
        float fShadowScale = 1.3f;

        return fShadowScale;
    }

    /// <summary>
    /// Every type gets 2.0 × 0.01 = 0.02.
    /// </summary>
    public static float GetNpcHeight(int nNpcType)
    {
        // 트로이 길이
        float fNpcHeight = 2.0f;

        // 자연스러운 높이 보정
        return (fNpcHeight * 0.01f);
    }

    public static string GetEscortNpcAniControllPath(int nNpcType)
    {
        // Valid types are 0 to 13, and this bound must stay equal to the table lengths.
        if (nNpcType < 0 || nNpcType >= 14)
        {
            return string.Empty;
        }

        return _AnimationControllerInfo[nNpcType]._AniPath;        
    }

    public static string GetEscortNpcAniControllPreFix(int nNpcType)
    {
        if (nNpcType < 0 || nNpcType >= 14)
        {
            return string.Empty;
        }

        return _AnimationControllerInfo[nNpcType]._PreFix;         
    }

    public static string GetActionAniString(int nNpcType, eEscortNpcActionType Action)
    {
        if (nNpcType < 0 || nNpcType >= 14)
        {
            return string.Empty;
        }
        // Example: type 9 with an action value of 4 returns "action_002", while type 3 with an
        // action value of 1 returns an empty string.
        return _ActionAniName[nNpcType].GetActionName((int)Action);
    }
}
