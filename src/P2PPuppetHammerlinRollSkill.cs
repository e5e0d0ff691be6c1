/*
 * Puppet roll skill for Hammerlin. It picks the forward or back roll effect and clip, spends the
 * skill's MP, and plays the clip at attack speed, halved under slow animation. It then applies the
 * invincibility time from the data table.
 */
using UnityEngine;

public class P2PPuppetHammerlinRollSkill : HammerlinRollSkill, IRollSkill
{
	public P2PPuppetHammerlinRollSkill()
		: base()
	{}
	public override void Enter()
	{
		if ( true == _isFowardRoll )
		{
			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill0_a"), "AssetBundleCacheNoDelete", _ownerRoot.transform);
			_AnimationFileName = _fowardAniName;
		}
		else
		{
			_effect = SingletonGameObjectBase<EffectManager>.Instance.CreateEffect(_ownerRoot.GetEffectPathKey("skill0_b"), "AssetBundleCacheNoDelete", _ownerRoot.transform);
			_AnimationFileName = _backAniName;
		}
		
		CleanEffect();
		
		_ownerRoot.AddMp(-_NeedMp);
		_ownerRoot._MoveController.Stop();
		
		float orgSpeed = _hammerlinRoot._AtkSpeed;
		
		if ( true == _hammerlinRoot._bSlowAnimation )
		{
			orgSpeed *= 0.5f;
		}
		_ownerRoot._AnimationController.Stop();
		_ownerRoot._AnimationController.Play(_AnimationFileName, orgSpeed, WrapMode.Once);
		
		// The table time is shortened only above attack speed 1.0, so 0.6 s at speed 1.5 becomes
		// 0.4 s. Lower speeds never lengthen it.
		float unbeatableTime = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_MyCode, "unbeatable");
		
		if ( unbeatableTime > 0 )
		{
			float atkSpeed = _hammerlinRoot._AtkSpeed;
			
			if ( atkSpeed > 1.0f )
			{
				unbeatableTime /= atkSpeed;
			}
		}
		
		// In these modes the time is stored in _invTime instead of being passed to SetInvincible
		// on the owner.
		switch ( SingletonGameObjectBase<SceneManager>.Instance._CurrentSceneType )
		{
		case SceneType.PvpField:
            case SceneType.ModeInfinity:
            case SceneType.ModeBossRelay:      //|@인퍼니티 필드 - 이동 스킬을 사용하면 해당 시간만큼 무적효과 적용(패턴 곡 파훼법 일환)
			_invTime = unbeatableTime;
			break;
			
		default:
			_ownerRoot.SetInvincible(unbeatableTime);
			break;
		}
	}
}
