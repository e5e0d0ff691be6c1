/*
 * Sets up a boss monster actor on top of ObdeniaMonsterRootBase. It flags the actor as both Boss
 * and Monster, reports its max HP to the stage, and configures its nav agent. It also finds or
 * adds an animation controller on the mesh and registers its state machine states, then starts in
 * ActorReadyOrder. Effect lookups go first to the SpiderOrcEffect table and only fall back to the
 * base class when that table has no match. GetSkillAnimationName turns a skill number into the
 * clip name that skill states play.
 */
using UnityEngine;
using ProtocolName;
using OBTARIX;



public class ObdeniaSpiderOrc : ObdeniaMonsterRootBase
{
    public int attackCount = 0;

    public ObdeniaSpiderOrc()
    {

    }
    /// <summary>
    /// A key above 0 counts as found. For example, "swing" returns 560906 straight from
    /// SpiderOrcEffect, while a name missing from that table yields 0 and is looked up by the base
    /// class instead.
    /// </summary>
    public override int GetEffectPathKey(string effectName)
    {
        int pathkey = SpiderOrcEffect.GetEffectPathKey(effectName);
        if (0 < pathkey)
            return pathkey;

        return base.GetEffectPathKey(effectName);
    }

    /// <summary>
    /// Thin factory that forwards the name, parent, position and scale to ObjectBase.Create with
    /// this type as the generic argument and returns what it creates.
    /// </summary>
    public static ObdeniaSpiderOrc create(string objectName, Transform parent, Vector3 localPosition, Vector3 localScale)
    {
        ObdeniaSpiderOrc spideorc = ObjectBase.Create<ObdeniaSpiderOrc>(objectName, parent, localPosition, localScale);
        return spideorc;
    }

    protected override void SetTypes()
    {
        //몬스터 타입 설정
        _ExistType |= Constants.ActorExistType.Boss;
        // The flags are OR'ed into _ExistType, so bits set earlier are kept and Boss and Monster
        // are added on top.
        _ExistType |= Constants.ActorExistType.Monster;
    }

    public override void InitActorParameter()
    {
        base.InitActorParameter();
        // This runs after the base initialisation, and the (int) cast truncates _MaxHp, so 1500.7
        // is reported to the stage info as 1500.
        SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo.SetBossMonHp((int)_MaxHp);
        _damageSoundPathKey = GetDamageSoundPathKey();
        // Height grows linearly with scale: 45 × 0.001 gives 0.045 per unit of _Scale, so a scale
        // of 2 gives 0.09.
        _Height = 45f * 0.001f * _Scale;
    }

    /// <summary>
    /// Static, so it can be read without an instance; the same key is also listed in
    /// SpiderOrcSound's preload array.
    /// </summary>
    public static int GetDamageSoundPathKey()
    {
        return 452409;
    }

    protected override void InitNavMeshAgent()
    {
        ////////////////////////////////////////////////////////////////////
        // _NavAgentController 의 설정
        ////////////////////////////////////////////////////////////////////
        _NavAgentController.radius = GameUtil.GetRadius(0.02f, this);				// 벽 타기 제어
        _NavAgentController.baseOffset = 0.0001f;				// 지형 침투 방지
        // 360 / 4 sets the turn rate to 90 degrees per second.
        _NavAgentController.angularSpeed = 360.0f / 4;				// 회전 속도
        _NavAgentController.acceleration = 10000f;				// 가속도 10000 이상으로 해야 가속도 없이 움직임
        _NavAgentController.autoBraking = false;				// 도착 시 감속. 보스 공격 강타시 튕겨남 방지 (이뇬때문에 보싺공격하다 서는 문제생김)

        int priority = GetNavMeshAgentAvoidancePriority();
        _NavAgentController.avoidancePriority = priority;   // 회피 기능에서 차지하는 우선 순위
        // Right after setup, the agent's priority and _OriAvoidancePriority hold the same value.
        _OriAvoidancePriority = priority;
        // With NoObstacleAvoidance the agent does not steer around other agents, even though a
        // priority was just assigned.
        _NavAgentController.obstacleAvoidanceType = ObstacleAvoidanceType.NoObstacleAvoidance;	// 장애물 회피 품질
        _NavAgentController.walkableMask = 7;

    }


    public override void InitMeshObjectComponent()
    {
        base.InitMeshObjectComponent();
        // Without a mesh object this returns before _AnimationController is touched, so the field
        // keeps whatever value it had.
        if (_PartsController._MeshObject == null)
            return;

        // An existing controller on the mesh is reused and one is added only when none is found,
        // so this method never adds a second one.
        _AnimationController = _PartsController._MeshObject.GetComponent<AnimationControllerBase>();
        if (_AnimationController == null)
        {
            _AnimationController = _PartsController._MeshObject.AddComponent<AnimationControllerBase>();
        }
        // The controller gets the clip-name prefix "spiderorc_" and the folder path built from
        // "Characters/" plus the monster's animation folder.
        _AnimationController.Initialize(this, "spiderorc_", "Characters/" + "Monster/SpiderOrc/Animation/");
    }

    public override void InitStateMachine()
    {
        // The global state is set before any regular state is added.
        _StateMachine.SetGlobalState(new SpiderOrcGlobalState(this));

        SpiderOrcIdleState idleState = new SpiderOrcIdleState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorIdle, idleState);


        SpiderOrcPrepareCombatState combatReadyState = new SpiderOrcPrepareCombatState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorPrepareCombat, combatReadyState);

        SpiderOrcMoveToPositionState PositionChange = new SpiderOrcMoveToPositionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMoveToPosition, PositionChange);

        SpiderOrcRotateToTargetState beforeAction = new SpiderOrcRotateToTargetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorRotateToTarget, beforeAction);

        // Each optional skill state is registered only when IsVaildSkillCode accepts the matching
        // monster_skillN_code column. Slot 0 is configured with skill info alone, without a buff
        // list.
        if (IsVaildSkillCode(_ObjectCode, "monster_skill0_code"))
        {
            SpiderOrcSkillAction0State skillAction0 = new SpiderOrcSkillAction0State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction0, skillAction0);
            skillAction0.SetActionValue(GetSkillInfo("monster_skill0_code"));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill1_code"))
        {
            SpiderOrcSkillActionState skillAction1 = new SpiderOrcSkillActionState(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction, skillAction1);
            // For slots 1 to 5, the skill code read from DataTable is cast to int and passed to
            // GameUtil.GetBuffs, and the resulting buffs are handed to the state together with the
            // skill info.
            skillAction1.SetActionValue(GetSkillInfo("monster_skill1_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill1_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill2_code"))
        {
            SpiderOrcSkillActionState2 skillAction2 = new SpiderOrcSkillActionState2(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction2, skillAction2);
            skillAction2.SetActionValue(GetSkillInfo("monster_skill2_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill2_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill3_code"))
        {
            SpiderOrcSkillAction3State skillAction3 = new SpiderOrcSkillAction3State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction3, skillAction3);
            skillAction3.SetActionValue(GetSkillInfo("monster_skill3_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill3_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill4_code"))
        {
            SpiderOrcSkillAction4State skillAction4 = new SpiderOrcSkillAction4State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction4, skillAction4);
            skillAction4.SetActionValue(GetSkillInfo("monster_skill4_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill4_code"), this));
        }

        if (IsVaildSkillCode(_ObjectCode, "monster_skill5_code"))
        {
            SpiderOrcSkillAction5State skillAction5 = new SpiderOrcSkillAction5State(this);
            _StateMachine.AddState(Constants.ObjectState.ActorSkillAction5, skillAction5);
            skillAction5.SetActionValue(GetSkillInfo("monster_skill5_code"), GameUtil.GetBuffs((int)DataTable.Instance.GetData(_ObjectCode, "monster_skill5_code"), this));
        }


        SpiderOrcAttackDelayState attackDelay = new SpiderOrcAttackDelayState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorAttackDelay, attackDelay);

        SpiderOrcNextActionThinkState nextAction = new SpiderOrcNextActionThinkState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorNextActionThink, nextAction);

        SpiderOrcDamagedState Damaged = new SpiderOrcDamagedState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDamaged, Damaged);

        SpiderOrcStunState Stun = new SpiderOrcStunState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorStun, Stun);

        SpiderOrcKnockbackState Knock = new SpiderOrcKnockbackState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorKnockBack, Knock);	

        SpiderOrcDirectionState Direction = new SpiderOrcDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDirection, Direction);

        SpiderOrcDieState Die = new SpiderOrcDieState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDie, Die);

        // Chase uses this monster's own subclass, while detour chase, magnet and armor-break use
        // the generic monster states.
        ObdeniaSpiderOrcChaseState chaseState = new ObdeniaSpiderOrcChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorChase, chaseState);
        MonsterDetourChaseState DetourState = new MonsterDetourChaseState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorDetourChase, DetourState);

        ObdeniaMonsterReadyOrderState ReadyOrderState = new ObdeniaMonsterReadyOrderState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorReadyOrder, ReadyOrderState);
        ObdeniaMonsterBossDirectionState BossDirectionState = new ObdeniaMonsterBossDirectionState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossDirection, BossDirectionState);
        SpiderOrcIntroBossState BossIntroState = new SpiderOrcIntroBossState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorBossIntro, BossIntroState);
		MonsterMagnetState MagnetState = new MonsterMagnetState(this);
        _StateMachine.AddState(Constants.ObjectState.ActorMagnet, MagnetState);
        MonsterArmorBreaked armorbreaked = new MonsterArmorBreaked(this);
        _StateMachine.AddState(Constants.ObjectState.ActorArmorBreak, armorbreaked);

        // Every state must already be registered at this point, because this switches the machine
        // into ActorReadyOrder as its first active state.
        ChangeState(Constants.ObjectState.ActorReadyOrder);
    }
    protected void PlayAni()
    {
        // Resets the current clip to normal playback speed (1).
        _AnimationController.SetCureentClipSpeed(1);
    }

    public override string GetSkillAnimationName(int skillNum)
	{
		// Any number outside 1 to 6, including 0, falls through the switch and returns
		// string.Empty. For example, skillNum 3 returns "attack_003".
		string aniName = string.Empty;
		switch(skillNum)
		{
            case 1:
                aniName = "attackhand_001";
                break;
            case 2:
                aniName = "attack_001";         //폭발
				break;
			case 3:
				aniName = "attack_003";			//할퀴기
				break;
			case 4:
				aniName = "attack_004";			//몸으로 부딪혀 오기
				break;
            case 5:
                aniName = "attack_005";         //흡수
                break;
            case 6:
                aniName = "roar_001";           //인트로
                break;
		}
		
		return aniName;
	}

   
}
