/*
 * Rolls a puppet wizard forward or back. It picks the matching clip, clears effects, spends the MP
 * cost and stops movement. It then plays the clip at attack speed, halved when slow animation is
 * on, and applies the invulnerability time read from the data table.
 */
using UnityEngine;

using Constants;

public class P2PPuppetWizardRollSkill : WizardRollSkill, IRollSkill
{
	public P2PPuppetWizardRollSkill() : base()
	{

	}

	public override void Enter()
	{
		//!< 어느쪽으로 Roll했는지에 따른 컨트롤값 설정 (앞 뒤)
		if(_isFowardRoll)
		{
			_AnimationFileName = _fowardAniName;
		}
		else
		{
			_AnimationFileName = _backAniName;
		}

		// Effect
		CleanEffect();

		// Mana 인식
		_ownerRoot.AddMp(-_NeedMp);

		// 멈추기
		_ownerRoot._MoveController.Stop();

		// For example, _AtkSpeed 1.2 with slow animation on plays the clip at 0.6.
		float speed = _wizardRoot._AtkSpeed;
		if(_wizardRoot._bSlowAnimation == true)
		{
			speed = speed * 0.5f;
		}

		// Play하기
		_ownerRoot._AnimationController.Play(_AnimationFileName,
		                                     speed,
		                                     WrapMode.Once,
		                                     false);
		
		// 무적 시간 설정
		float invincibleTime = (float)OBTARIX.DataTable.Instance.GetData(_MyCode, "unbeatable");
		
		// In PvpField, ModeInfinity and ModeBossRelay the time is only stored in _invTime. In
		// every other scene SetInvincible is applied at once.
		switch (SceneManager.Instance._CurrentSceneType)
		{
			case SceneType.PvpField:
			case SceneType.ModeInfinity:
			case SceneType.ModeBossRelay:
				_invTime = invincibleTime;
				break;
			default:
				_wizardRoot.SetInvincible(invincibleTime);
				break;
		}
	}
}
