/*
 * Shows a cut-in for a pet's skill, with the pet's silhouette, its image and its active skill
 * name. Create first destroys any cut-in already showing under the same name, so at most one
 * exists at a time. It then creates the container in the Cutin group, and Setup fills it from
 * data-table entries for petCode. _Awake calls Open, and closing destroys the container.
 */
using UnityEngine;

public class UIPetCutIn : UIContainerBase
{
	protected PackedSprite _imgBg;
	protected SpriteText _txtSkill;
	protected SimpleSprite _imgSilhouette;
	protected SimpleSprite _imgPet;

	public static string GetDefaultName()
	{
		return "UIPetCutIn";
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	protected override void _Awake()
	{
		Open();
	}

	protected override void CloseProccess()
	{
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	public static UIPetCutIn Create(int petCode)
	{
		// LimitedLive 스킬(펫컷인) 사용시 이전에 떠있는 펫 컷인 삭제한다
		if(SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()) == true)
		{ // 바로 삭제 시킴
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(GetDefaultName());
		}

		UIPetCutIn ui = UIContainerBase.Create<UIPetCutIn>(GetDefaultName(), UIGroupConstants.UIGroup.Cutin);
		ui.Setup(petCode);

		return ui;
	}

	protected override void SetChild()
	{
		base.SetChild();		

		_imgBg = UIContainerRoot.FindChildComponent<PackedSprite>(this.transform, "_imgBg");
		_txtSkill = UIContainerRoot.FindChildComponent<SpriteText>(_imgBg.transform, "_txtSkill");
		_imgPet = UIContainerRoot.FindChildComponent<SimpleSprite>(this.transform, "_imgPet");
		_imgSilhouette = UIContainerRoot.FindChildComponent<SimpleSprite>(_imgPet.transform, "_imgSilhouette");
	}

	public void Setup(int petCode)
	{
		// Plays the default clip of the Animation component on the root transform.
		Animation ani = this.transform.GetComponent<Animation>();
		ani.Play();

		// Both sprites take image codes from the pet's data-table row and use the same 386 by 134
		// size.
		ChangeSimpleSprite(_imgSilhouette, 
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCode, "silhouette"), 
			386, 134, 
			false);

		ChangeSimpleSprite(_imgPet, 
			(int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCode, "icon_slideIcon"), 
			386, 134, 
			false);

		// The skill name is set only if the skill code exists in the table; otherwise _txtSkill
		// keeps its previous text.
		int skillCode = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(petCode, "active_skill_code");

		if( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(skillCode) == true )
			_txtSkill.Text = LocalizationUtil.FindName(skillCode);
	}
}
