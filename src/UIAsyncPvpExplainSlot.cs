/*
 * Builds the asynchronous PvP explanation panel. Awake caches the child widgets, and Setup fills
 * three localized texts. Setup then places the league caption and its two side images below the
 * description and stacks one UIBtnAsyncPvpExplain per grade code from AsyncPvpManager under them.
 * Every position comes from the description's rendered line count, so it is read only after that
 * text is assigned.
 */
using UnityEngine;

public class UIAsyncPvpExplainSlot : UIContainerRoot
{
	private BTButton 		_btExplainBg;			
	private SpriteText 		_txtExplain;				
	private SpriteText 		_txtDescription;				
	private SpriteText 		_txtLeague;				
	private PackedSprite	_imgLeftBg;
	private PackedSprite	_imgRightBg;

	public static string GetDefaultName() { return "UIAsyncPvpExplainSlot"; }
	public static UIAsyncPvpExplainSlot Create(Transform parent, Vector3 position)
	{
		return CreateChild<UIAsyncPvpExplainSlot>(parent, 4677, GetDefaultName(), position);
	}

	protected void Awake()
	{
		SetChild();
	}

	protected void	SetChild()
	{
		_btExplainBg		= FindChildComponent<BTButton>(transform, "_btExplainBg");
		// _txtExplain and _txtDescription are looked up under _btExplainBg, so that button must be
		// found first.
		_txtExplain			= FindChildComponent<SpriteText>(_btExplainBg.transform, "_txtExplain");
		_txtDescription		= FindChildComponent<SpriteText>(_btExplainBg.transform, "_txtDescription");
		_txtLeague			= FindChildComponent<SpriteText>(transform, "_txtLeague");

		_imgLeftBg		= FindChildComponent<PackedSprite>(transform, "_imgLeftBg");
		_imgRightBg	= FindChildComponent<PackedSprite>(transform, "_imgRightBg");
	}

	public void	Setup()
	{
		_txtExplain.Text			= LocalizationUtil.GetMent(920291023);	
		_txtDescription.Text		= LocalizationUtil.GetMent(920291024);			
		_txtLeague.Text				= LocalizationUtil.GetMent(920291025);

		// Height taken by the description plus a 65 margin, e.g. 3 lines at LineSpan 30 give 155,
		// putting the league row at y -180.
		float baseYPos				= _txtDescription.GetDisplayLineCount() * _txtDescription.LineSpan + 65.0f;

		// Half the caption width plus 10 padding, so a 200-wide caption puts the side images at x
		// -105 and +105.
		float xPos	= (_txtLeague.TotalWidth + 10.0f) * 0.5f;

		_imgLeftBg.transform.localPosition		= new Vector3(-xPos, -baseYPos - 25.0f, -10.0f);	
		_imgRightBg.transform.localPosition		= new Vector3(xPos, -baseYPos - 25.0f, -10.0f);	

		_txtLeague.transform.localPosition		= new Vector3(0.0f, -baseYPos - 25.0f, -10.0f);

		
		System.Collections.Generic.List<int> gradeList		= SingletonGameObjectBase<AsyncPvpManager>.Instance._AsyncGradeCodeList;

		// A null or empty grade list adds no buttons.
		if(gradeList != null && gradeList.Count > 0)
		{
			int 	count	= gradeList.Count;
			for(int i = 0; i < count; i++)
			{
				// Buttons sit 100 apart starting 100 below baseYPos: with baseYPos 155, i=0 lands
				// at y -255 and i=1 at y -355.
				UIBtnAsyncPvpExplain	newRoot	= UIBtnAsyncPvpExplain.Create(transform, new Vector3(0.0f, -(baseYPos + 100.0f) - i * 100.0f, -10.0f));
				newRoot.Setup(gradeList[i]);
			}
		}
	}
}
