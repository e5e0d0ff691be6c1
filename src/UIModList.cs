/*
 * Shows the game mode list: a title bar with currency displays, and a scroll list where each row
 * holds two mode entries. Create runs Setup, which builds the title bar once, defines six entries,
 * fills the rows in pairs and then opens the screen. Each entry holds a content type, several
 * codes and a building to move to. CloseProccess also closes the title bar and then destroys this
 * container by name.
 */
using UnityEngine;
using Holoville.HOTween;

public class UIModList : UIContainerBase 
{
	private UICommonBase		_uiTitle;
	private UIScrollList		_scr;

	public static	string		GetDefaultName()
	{
		return "UIModList";
	}

	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = true;
	}

	public override void OnInputBack()
	{
		Close();
	}

	protected	override void	_Awake()
	{
		BackStepUI();
	}

	public static UIModList Create()
	{
		UIModList container = UIContainerBase.Create<UIModList>(GetDefaultName(), 1000240);
		container.Setup();

		return container;
	}

	private void Setup()
	{
		// The title bar is created only while the field is null, so a second Setup reuses it
		// instead of stacking another one.
		if(_uiTitle == null)
		{
			_uiTitle = UICommonBase.Create(UIConstants.TitleUI.UIModList, UIConstants.Property.Gold, UIConstants.Property.Gem, UIConstants.Property.AsyncLeagueCoin);
		}

		UIModListSlotBase.ModInfo[] arrMod = new UIModListSlotBase.ModInfo[]
		{
			new UIModListSlotBase.ModInfo(ContentsExcuteManager.ContentsType.Infinity		, 1000245, 1000246, 1000247, 920218001, 920818010, AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING.TENT),
			new UIModListSlotBase.ModInfo(ContentsExcuteManager.ContentsType.BossRelay		, 1000251, 1000252, 1000253, 920218002, 920818009, AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING.DUNGEON),
			new UIModListSlotBase.ModInfo(ContentsExcuteManager.ContentsType.WeeklyDungeon	, 1000248, 1000249, 1000250, 920218003, 920818023, AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING.TENT),
			new UIModListSlotBase.ModInfo(ContentsExcuteManager.ContentsType.AsyncPvp		, 1000257, 1000258, 1000259, 920218004, 920818022, AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING.COLOSSEUM),
			new UIModListSlotBase.ModInfo(ContentsExcuteManager.ContentsType.PVP			, 1000242, 1000243, 1000244, 920218005, 920818011, AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING.COLOSSEUM),
			new UIModListSlotBase.ModInfo(ContentsExcuteManager.ContentsType.BossRaid		, 1000254, 1000255, 1000256, 920218006, 920818020, AutomaticMovingManager.eAUTOMATIC_MOVE_BUILDING.DUNGEON),
		};

		// Each row takes two entries. With six entries the rows get (0,1), (2,3) and (4,5). With
		// an odd count, the last row gets null as its second entry.
		for(int i = 0; i < arrMod.Length; i += 2)
		{
			UIModListSlotRoot slot = UIModListSlotRoot.Create(_scr);
			// A row without an item slot is skipped, and its two entries are not shown anywhere.
			if(slot != null && slot._itemSlot != null)
			{
				slot._itemSlot.InsertItem(arrMod[i], i + 1 < arrMod.Length ? arrMod[i + 1] : null);
			}
		}

		Open();
	}

	protected override void SetChild()
	{
		base.SetChild();

		_scr	= UIContainerRoot.FindChildComponent<UIScrollList>(transform, "_imgBg/_scr");
	}

	protected	override void	CloseProccess()
	{
		base.CloseProccess();

		if(_uiTitle != null)
		{
			_uiTitle.Close();
		}

		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
}
