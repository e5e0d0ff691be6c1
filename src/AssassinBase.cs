/*
 * Sets up this player class's combat data: attack buff codes, the roll skill code and a table
 * mapping effect names to resource keys. Awake fills the codes and then the effect table.
 * SetDefaultAttack builds one buff list per attack event from those codes, and GetAttackDamage
 * returns a cloned, adjusted copy of one list per call. PrepareAssets registers effects as shared
 * combat assets outside the lobby scenes and, for the hero's actor root, through
 * AddDontDestroyAsset. An attack effect can also be attached, with each transform's local pose
 * recorded so it can be restored when the effect is replaced or deleted.
 */
using UnityEngine;
using System.Collections.Generic;


public class AssassinBase : Player
{
	public SimpleEffect _AttackEffect { get; protected set; }
	/// <summary>
	/// Local pose snapshots of the transforms in the current attack effect. SetAttackEffect fills
	/// them and ResetAttackEffect applies them.
	/// </summary>
	protected TransformData[] _datas;

    /// <summary>
    /// One transform and its local position, rotation and scale as they were when recorded.
    /// </summary>
    protected class TransformData
    {
        public Transform _Trans;
        public Vector3 _Pos = Vector3.zero;                           ///< Position
        public Quaternion _Rot = Quaternion.identity;     ///< Rotation
        public Vector3 _Scale = Vector3.zero;
    }

	/// <summary>
	/// SetDefaultAttack reads _AttackStartCode and _AttackEvtCount, so they must be set here before
	/// it runs.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
        _AttackStartCode = 325999001;
        _MaxAttackCount = 5;

        // Sets how many buff lists SetDefaultAttack builds, independent of _MaxAttackCount.
        _AttackEvtCount = 8;
        _AttackDamageCodes = new int[8]{
            325999001,
            325999002,
            325999003,
            325999004,
            325999005,
            325999006,
            325999007,
            325999008
        };

        _RollSkillCode = 325100001;

        InitEffectKey();
	}

	protected override void SetClassPassive()
	{
        base.SetClassPassive();
    }
    /// <summary>
    /// Builds one buff list per attack event from code _AttackStartCode + i; for example, i = 6
    /// reads 325999007. Each list is appended to _DefaultAttacks, so index i holds event i only if
    /// the list started empty.
    /// </summary>
    public override void SetDefaultAttack()
    {
        for (int i = 0; i < _AttackEvtCount; ++i)
        {
            List<BuffEvent> atkBuffList = GameUtil.GetBuffs(i + _AttackStartCode, this, null);
            for (int j = 0; j < atkBuffList.Count; ++j)
            {
                // Events 6 and 7 are tagged as power attacks; every other event is tagged as a
                // normal attack.
                switch (i)
                {
                    case 6:
                    case 7:
                        atkBuffList[j]._SourceType = BuffSourceType.PowerAttack;
                        break;
                    default:
                        atkBuffList[j]._SourceType = BuffSourceType.NormalAttack;
                        break;
                }
                // Only damage events get a direction and a hit type; other buff events keep only
                // the source tag.
                if (atkBuffList[j]._BuffEventType == BuffEventType.Damage)
                {
                    DamageEvent dmgEvt = atkBuffList[j] as DamageEvent;

                    // Direction by event: 0–2 right to left, 3 left to right, 4–5 up to down, 6–7
                    // back to forward. Any other index falls back to left to right.
                    switch(i)
                    {
                        case 0:
                        case 1:
                        case 2:
                            dmgEvt._Direction = ProgressDirection.RightToLeft;
                            break;
                        case 3:
                            dmgEvt._Direction = ProgressDirection.LeftToRight;
                            break;
                        case 4:
                        case 5:
                            dmgEvt._Direction = ProgressDirection.UpToDown;
                            break;
                        case 6:
                        case 7:
                            dmgEvt._Direction = ProgressDirection.BackToFoward;
                            break;
                        default:
                            dmgEvt._Direction = ProgressDirection.LeftToRight;
                            break;
                    }

                    dmgEvt._HitTypeName = "sword_001";
                }
            }
            // Inserting at Count appends, keeping the lists in event order.
            _DefaultAttacks.Insert(_DefaultAttacks.Count, atkBuffList);
        }

        // Run and knock-back attacks use their own single buff codes, separate from the per-event
        // lists.
        _RunAttackBuffs = GameUtil.GetBuffs(325991001, this, null);
        _KnockBackAttackBuffs = GameUtil.GetBuffs(325992001, this, null);
    }

    /// <summary>
    /// count is 1-based, so count 1 clones _DefaultAttacks[0]. Values outside 1 to
    /// _DefaultAttacks.Count make the List indexer throw ArgumentOutOfRangeException.
    /// </summary>
    public override List<BuffEvent> GetAttackDamage(int count)
    {
        List<BuffEvent> retList = null;

        retList = GameUtil.CloneBuffList(_DefaultAttacks[count - 1]);

        for (int i = 0; i < retList.Count; ++i)
        {
            // The as cast yields null for buffs that are not DamageEvent, and those skip
            // SetDamageEvent.
            DamageEvent dmgEvt = retList[i] as DamageEvent;
            if (dmgEvt != null)
            {
                SetDamageEvent(dmgEvt);
            }
        }

        return retList;
    }
    /// <summary>
    /// Combat effects are shared only outside CharacterSelect and MyVillage; the two empty cases
    /// register nothing.
    /// </summary>
    public override void PrepareAssets()
	{
        //? 일단 스킬들 프리로드
        //? 전체에서 공통으로 쓰이는 리소스 쉐어링 리소스에 등록 및 DontDestroyAsset에 등록
		switch(SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType)
		{
            case global::SceneType.CharacterSelect:
            {
            }
            break;
            case global::SceneType.MyVillage:
            {
            }
            break;
            default:
            {
                //AddSharingCombatAsset 사용할 이펙트 여기에 추가. 이펙트 주기가 다르면 다른 Sharing Tag 추가
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570100);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570101);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570102);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570103);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570104);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(550126);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570113);
                SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddSharingCombatAsset(570114);
            }
            break;
		}

        // Only when this object is the hero's actor root are these effects registered through
        // AddDontDestroyAsset; other players of this class skip them.
        if (SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot == this)
        {
            //레벨업시 이펙트. 스킬100% 충전시 이펙트
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(550114);	
            //콤보스킬 충전시 효과
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(550127);
            //공격 속도업 이펙트 이펙트
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(351097);	
            //방어 mp 60% 이상
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(567725);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(567748);
            //최대 mp 50% 상승
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(351176);
            //방어스킬 발동시
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(453913);
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(453914);
            //mp회복이펙트
            SingletonGameObjectBase<OBTARIX.Assets>.Instance.AddDontDestroyAsset(567709);
        }
	}

	/// <summary>
	/// Fills the effect-name table after the base class's entries. The names follow the pattern
	/// built by AssassinSkillBase.GetEffectKeyName, such as "attack1_lv2", plus the roll keys read
	/// by AssassinRollSkill.
	/// </summary>
	protected override void InitEffectKey()
	{
		base.InitEffectKey ();
		// Creates the table when the base class left it null, so the entries below have a
		// container.
		if(_dicEffectKeyContainer == null)
			_dicEffectKeyContainer = new Dictionary<string, int>();

		_dicEffectKeyContainer.Add ("attack", 570100);
		_dicEffectKeyContainer.TryAdd ("attack", 570101);
		_dicEffectKeyContainer.TryAdd ("attack", 570102);
		_dicEffectKeyContainer.TryAdd ("attack", 570103);
		_dicEffectKeyContainer.TryAdd ("attack", 570104);
		_dicEffectKeyContainer.TryAdd ("attack", 550126);
		_dicEffectKeyContainer.TryAdd ("attack", 570113);
		_dicEffectKeyContainer.TryAdd ("attack", 570114);
        _dicEffectKeyContainer.TryAdd("attack", 570115);
        _dicEffectKeyContainer.TryAdd("attack", 570116);
        _dicEffectKeyContainer.TryAdd("attack", 565713);

		_dicEffectKeyContainer.Add ("attack1_lv1", 570105);
		_dicEffectKeyContainer.Add ("attack1_lv2", 570106);
		_dicEffectKeyContainer.Add ("attack1_lv3", 570107);

		_dicEffectKeyContainer.TryAdd ("attack1_lv1", 570125);
		_dicEffectKeyContainer.TryAdd ("attack1_lv2", 570126);
		_dicEffectKeyContainer.TryAdd ("attack1_lv3", 570127);

		_dicEffectKeyContainer.TryAdd ("attack1_lv1", 570136);
		_dicEffectKeyContainer.TryAdd ("attack1_lv2", 570137);
		_dicEffectKeyContainer.TryAdd ("attack1_lv3", 570138);

		_dicEffectKeyContainer.TryAdd ("attack1_lv1", 570146);
		_dicEffectKeyContainer.TryAdd ("attack1_lv2", 570147);
		_dicEffectKeyContainer.TryAdd ("attack1_lv3", 570148);

		_dicEffectKeyContainer.Add ("attack2_lv1", 570108);
		_dicEffectKeyContainer.Add ("attack2_lv2", 570109);
		_dicEffectKeyContainer.Add ("attack2_lv3", 570110);

		_dicEffectKeyContainer.Add ("attack3_lv1", 570108);
		_dicEffectKeyContainer.Add ("attack3_lv2", 570128);
		_dicEffectKeyContainer.Add ("attack3_lv3", 570129);

		_dicEffectKeyContainer.Add ("attack4_lv1", 570108);
        _dicEffectKeyContainer.Add("attack4_lv2", 570128);
        _dicEffectKeyContainer.Add("attack4_lv3", 570139);

		_dicEffectKeyContainer.Add ("attack5_lv1", 570108);
		_dicEffectKeyContainer.Add ("attack5_lv2", 570149);
        _dicEffectKeyContainer.Add("attack5_lv3", 570150);

		_dicEffectKeyContainer.Add ("attack6_lv1", 570119);
		_dicEffectKeyContainer.Add ("attack6_lv2", 570120);
        _dicEffectKeyContainer.Add("attack6_lv3", 570130);

		_dicEffectKeyContainer.Add ("attack7_lv1", 570120);
		_dicEffectKeyContainer.Add ("attack7_lv2", 570140);
        _dicEffectKeyContainer.Add("attack7_lv3", 570120);

		_dicEffectKeyContainer.Add ("attack8_lv1", 570151);
        _dicEffectKeyContainer.Add("attack8_lv2", 570152);
        _dicEffectKeyContainer.Add("attack8_lv3", 570111);

		_dicEffectKeyContainer.Add ("attack9_lv1", 570131);
		_dicEffectKeyContainer.Add ("attack9_lv2", 570141);
        _dicEffectKeyContainer.Add("attack9_lv3", 570153);


		_dicEffectKeyContainer.Add ("skill1_lv1", 570121);
		_dicEffectKeyContainer.Add ("skill1_lv2", 570122);
		_dicEffectKeyContainer.Add ("skill1_lv3", 570123);


		_dicEffectKeyContainer.Add ("skill2_lv1", 570121);
		_dicEffectKeyContainer.TryAdd ("skill2_lv1", 570132);
		_dicEffectKeyContainer.Add ("skill2_lv3", 570123);

		_dicEffectKeyContainer.Add ("skill3", 570121);
		_dicEffectKeyContainer.TryAdd ("skill3", 570142);
		_dicEffectKeyContainer.TryAdd ("skill3", 570123);

		// Read by AssassinRollSkill to pick the forward or backward dash particle.
		_dicEffectKeyContainer.Add ("roll_front", 570154);
		_dicEffectKeyContainer.Add ("roll_back", 570155);
		_dicEffectKeyContainer.Add ("", 570156);

		_dicEffectKeyContainer.Add ("skill3_2_lv1", 570117);
		_dicEffectKeyContainer.Add ("skill3_2_lv2", 570118);
		_dicEffectKeyContainer.Add ("skill3_2_lv3", 570133);

		_dicEffectKeyContainer.Add ("skill4_lv1", 570134);
		_dicEffectKeyContainer.Add ("skill4_lv2", 570143);
		_dicEffectKeyContainer.Add ("skill4_lv3", 570144);

		_dicEffectKeyContainer.Add ("skill5_lv1", 570157);
		_dicEffectKeyContainer.Add ("skill5_lv2", 570158);

		_dicEffectKeyContainer.Add ("skill9_lv1", 570112);
		_dicEffectKeyContainer.Add ("skill9_lv2", 570135);
		_dicEffectKeyContainer.Add ("skill9_lv3", 570145);
		_dicEffectKeyContainer.TryAdd ("skill9_lv3", 570159);
	}

	/// <summary>
	/// Checks this class's table first and falls back to the base lookup for names not found in it.
	/// </summary>
	public override int GetEffectPathKey(string effectName)
	{
		if (_dicEffectKeyContainer.ContainsKey (effectName)) {
			return _dicEffectKeyContainer[effectName];
		}

		return base.GetEffectPathKey (effectName);
	}

    /// <summary>
    /// Takes over a new attack effect. The old effect is deleted first, which restores its
    /// transforms from the old snapshots before _datas is replaced. Shadows are then turned off on
    /// all child renderers, and each transform's local pose is recorded. effect must not be null.
    /// </summary>
    public void SetAttackEffect(SimpleEffect effect)
    {
        if (_AttackEffect != null)
        {
            DeleteAttackEffect();
        }

        Renderer[] rens = effect.GetComponentsInChildren<Renderer>();
        for (int i=0; i<rens.Length; ++i)
        {
            rens[i].castShadows = false;
            rens[i].receiveShadows = false;
        }

        // GetComponentsInChildren includes the effect's own transform, so the root's pose is
        // recorded too.
        Transform[] trans = effect.GetComponentsInChildren<Transform>();

        _datas = new TransformData[trans.Length];
        for (int i = 0; i < trans.Length; ++i)
        {
            TransformData td = new TransformData();
            td._Trans = trans[i];
            td._Pos = trans[i].localPosition;
            td._Rot = trans[i].localRotation;
            td._Scale = trans[i].localScale;

            _datas[i] = td;
        }
        
        _AttackEffect = effect;
    }

    /// <summary>
    /// Puts each recorded transform back to its snapshot pose. Does nothing until SetAttackEffect
    /// has run once.
    /// </summary>
    public void ResetAttackEffect()
    {
        if (_datas == null)
            return;

        for (int i=0; i<_datas.Length; ++i)
        {
            _datas[i]._Trans.localPosition = _datas[i]._Pos;
            _datas[i]._Trans.localRotation = _datas[i]._Rot;
            _datas[i]._Trans.localScale = _datas[i]._Scale;
        }
    }

	/// <summary>
	/// Removes the effect through EffectManager by its hash code with no delay, clears the
	/// reference and then restores the recorded poses. Does nothing when no effect is attached.
	/// </summary>
	public void DeleteAttackEffect()
	{
        if (_AttackEffect != null)
        {
            SingletonGameObjectBase<EffectManager>.Instance.DeleteEffect(_AttackEffect.GetHashCode(), 0f);
            _AttackEffect = null;

            ResetAttackEffect();
        }
	}
}
