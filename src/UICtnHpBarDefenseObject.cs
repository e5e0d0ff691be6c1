/*
 * Floating HP bar for a defense stage object. Create builds a new container named from the default
 * name plus the object's _UniqueCode, so each object gets its own bar, and sets it up at once.
 * SetChild binds this prefab's sprite, text and bar, and LateUpdate moves the bar to follow the
 * object every frame.
 */
using UnityEngine;

public class UICtnHpBarDefenseObject : UICtnHpBarDefenseObjectBase
{
	#region GET & CREATE
	public static string GetDefaultName()
	{
		return "UICtnHpBarDefenseObject";
	}

	public static UICtnHpBarDefenseObject Create(StageObjectBase obj, Vector3 offSet, float ratio)
	{
		if (obj == null)
		{
			return null;
		}

		string uiName = UICtnHpBarDefenseObject.GetDefaultName() + obj._UniqueCode;
		UICtnHpBarDefenseObject result = UIContainerBase.Create<UICtnHpBarDefenseObject>(uiName, 351090, false  );

		// 컨테이너를 만든 다음에 바로 Setup.
		result.Setup(obj, offSet, ratio);

		return result;
	}

	protected override void SetChild()
	{
		_uiPackedSpriteProgressBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "UIPackedSpriteEnemyNotOutline");
		_uiTextName = UIContainerRoot.FindChildComponent<SpriteText>(this.transform, "_uiTextName");
		// The name label is cleared and hidden for these bars.
		_uiTextName.Text = string.Empty;
		_uiTextName.gameObject.SetActive(false);

		_uiProgressBar = UIContainerRoot.FindChildComponent<UIProgressBar>(this._uiPackedSpriteProgressBarBg.transform, "UIProgressBarEnemyNotOutline");
	}
	#endregion

	#region defaultfunction
	void LateUpdate()
	{
		UpdatePosition();
	}
	#endregion
}
