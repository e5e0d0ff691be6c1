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
		// Only normal attack values fade; other owner types ignore the event.
		UICtnNormalAtkValue uICtnNormalAtkValue = this._owner as UICtnNormalAtkValue;
		if (uICtnNormalAtkValue != null)
		{
			uICtnNormalAtkValue.StartAlphaFadeOut(str);
		}
	}
}
