/*
 * Passes a fade-out request on to the owner set by Init, but only when that owner is a
 * UICtnNormalAtkValue; any other owner ignores it.
 */
using UnityEngine;

public class UICombatValueAniEvent : MonoBehaviour
{
	protected UICtnCombatValueBase _owner;

	public void Init(UICtnCombatValueBase owner)
	{
		this._owner = owner;
	}

	public void StartAlphaFadeOut(string str = "")
	{
		UICtnNormalAtkValue normalAtkValue = this._owner as UICtnNormalAtkValue;
		if (normalAtkValue != null)
		{
			normalAtkValue.StartAlphaFadeOut(str);
		}
	}
}
