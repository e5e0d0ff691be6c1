/*
 * Floating HP bar for an allied defense stage object, built like UICtnHpBarDefenseObject but from
 * its own prefab with its own child names. Each object gets a container named with its _UniqueCode
 * and set up at once. LateUpdate keeps the bar above the object every frame, and the name label
 * starts empty and hidden.
 */
using UnityEngine;

public class UICtnHpBarDefenseObjectAlliance : UICtnHpBarDefenseObjectBase
{
	#region GET & CREATE
	public static string GetDefaultName()
	{
		return "UICtnHpBarDefenseObjectAlliance";
	}

	public static UICtnHpBarDefenseObjectAlliance Create(StageObjectBase obj, Vector3 offSet, float ratio)
	{
		if (obj == null)
		{
			return null;
		}

		string uiName = UICtnHpBarDefenseObjectAlliance.GetDefaultName() + obj._UniqueCode;
		UICtnHpBarDefenseObjectAlliance result = UIContainerBase.Create<UICtnHpBarDefenseObjectAlliance>(uiName, 351279, false  );

		// 컨테이너를 만든 다음에 바로 Setup.
		result.Setup(obj, offSet, ratio);

		return result;
	}

	protected override void SetChild()
	{
		_uiPackedSpriteProgressBarBg = UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgHpBarBg");
		_uiTextName = UIContainerRoot.FindChildComponent<SpriteText>(this.transform, "_uiTextName");
		_uiTextName.Text = string.Empty;
		_uiTextName.gameObject.SetActive(false);

		_uiProgressBar = UIContainerRoot.FindChildComponent<UIProgressBar>(this._uiPackedSpriteProgressBarBg.transform, "_pbHpBar");
	}
	#endregion

	#region defaultfunction
	void LateUpdate()
	{
		UpdatePosition();
	}
	#endregion
}
