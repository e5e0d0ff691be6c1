using UnityEngine;

/**
 * <pre>
 *		    [^   PuppetWizardKnockBackState 클래스   ^]
 *		설   명 :	Wizard의 KnockBackState 입니다
 * </pre>
 */
public class P2PPuppetWizardKnockBackState : P2PPuppetPlayerKnockBackState
{
	public P2PPuppetWizardKnockBackState(P2PPuppetStateHandler handler) : base(handler)
	{
		// 0.999 keeps the knockback time below one second so the start animation is not replayed
		// when the state returns to idle.
		_totalPlayTime = 0.999f; 
		// 0.999로 비워두는건 Idle상태로 진입할 떄 애니메이션Start되는거 방지차.
	}
}
