/*
 * Drives the battle HUD for an async PVP match: two side panels (the hero at upper left, the
 * opponent at upper right) and a three-digit timer at upper center. SetChild looks up the widgets
 * of both panels with one loop, and Setup anchors them and shows the starting time. Outside code
 * then pushes character info, HP and MP values, and buff changes into the panel picked by
 * InfoConatinerIdx. On an HP change the main bar jumps to the new ratio while a second effect bar
 * tweens after it and a glow particle plays. The static CallRefreshBuffSlot finds the live HUD by
 * name and prunes expired buffs on both sides.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class UIAsyncPvpHud : UIContainerBase
{
	/// <summary>
	/// Indexes _infoContainerArray. End is the panel count (2), used to size the arrays and bound
	/// the setup loop.
	/// </summary>
	public enum InfoConatinerIdx
	{
		Hero = 0,				
		AsyncHero,				
		End,
	}

	private InfoContainer[] _infoContainerArray;
	/// <summary>
	/// Holds the widget references for one side panel. SetChild fills every field except
	/// _particleGlow, which CreateGlowEffect creates on first use.
	/// </summary>
	private class InfoContainer
	{
		public UnityEngine.Transform _container;
		
		public UIButton _btnStateBg;
		public SimpleSprite _imgPlayer;
		public PackedSprite _imgLevelBg;
		public SpriteText _txtLevel;
		public UIScrollList _scrListBuff;
		
		public PackedSprite _imgHpBg;
		public UIProgressBar _barHp;
		public UIProgressBar _barEffect;
		public UnityEngine.Transform _glowEffectContainer;
	
		public PackedSprite _imgMpBg;
		public UIProgressBar _barMp;
		
		public PackedSprite _imgGsBg;
		public SpriteText _txtGs;
		
		public PackedSprite _imgVIPBg;
		public SpriteText _txtVIP;
		
		public PackedSprite _imgNickBg;
		public SpriteText _txtNick;

		public UIParticleController _particleGlow;
	}

	protected UnityEngine.Transform _upperCenterContainer;
	private PackedSprite _imgTimeBg;
	private PackedSprite _imgSecond1;
	private PackedSprite _imgSecond2;
	private PackedSprite _imgSecond3;

	private ShakeSupporter _shakeSupporter;

	protected UIParticleController _particleGlow;

	private float _curTime;

	/// <summary>
	/// Last HP values shown for each side. The Refresh*HP methods compare against them to skip
	/// unchanged updates; they start at 0, so the first nonzero call always draws.
	/// </summary>
	public float _heroCurHp;
	public float _heroMaxHP;
	
	public float _asyncCurHp;
	public float _asyncMaxHp;

	public UnityEngine.Color _effectColor = new UnityEngine.Color(245f / 255f, 1f, 65f / 255f);
	/// <summary>
	/// Duration in seconds of the effect-bar tween that trails each HP change.
	/// </summary>
	public float _gaugeDelay = 1.3f;

	public UIButton _btnPause;
	/// <summary>
	/// Setup passes this to SetTime. Left at its default of 0, the timer reads 0, 0, 0.
	/// </summary>
	protected float _PVPTime;

	public UIAsyncPvpHud() {}
	
	public static string GetDefaultName()
	{
	    return "UIAsyncPvpHud";
	}
	
	protected override void SetActivatedInputBack()
	{
		_IsActivatedInputBack = false;
	}

	public override void OnInputBack()
	{
		Debug.LogError("edit function!");
	}

	protected override void CloseProccess()
	{
	    base.CloseProccess();
	    SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}
	
	/// <summary>
	/// Setup uses the references gathered in SetChild, so it is called as soon as the container is
	/// built.
	/// </summary>
	public static UIAsyncPvpHud Create()
	{
	    UIAsyncPvpHud ui = Create<UIAsyncPvpHud>(GetDefaultName(), 4683);
	    
	    ui.Setup();   
		
	    return ui;
	}
	
	protected override void SetChild()
	{
		base.SetChild();

		_infoContainerArray = new InfoContainer[(int)InfoConatinerIdx.End];

		UnityEngine.Transform[] cornerContainerArray = new UnityEngine.Transform[(int)InfoConatinerIdx.End];
		// Both corners are anchored here and again in Setup.
		cornerContainerArray[(int)InfoConatinerIdx.Hero] = transform.FindChild("_upperLeftContainer");
		SetAnchorPosition(cornerContainerArray[(int)InfoConatinerIdx.Hero], UIConstants.Anchor.Upper_Left);
		
		cornerContainerArray[(int)InfoConatinerIdx.AsyncHero] = transform.FindChild("_upperRightContainer");
		SetAnchorPosition(cornerContainerArray[(int)InfoConatinerIdx.AsyncHero], UIConstants.Anchor.Upper_Right);

		// Both panels use the same child names under their own corner, so one loop fills both.
		// Inside the loop, parents such as _btnStateBg, _imgLevelBg and _imgHpBg are found before
		// the children searched under them.
		for (int index = 0; index < (int)InfoConatinerIdx.End; index++) {
			_infoContainerArray[index] = new InfoContainer();
			_infoContainerArray[index]._container = cornerContainerArray[index];
			_infoContainerArray[index]._btnStateBg = UIContainerRoot.FindChildComponent<UIButton>(_infoContainerArray[index]._container, "_btnStateBg");
			_infoContainerArray[index]._imgPlayer = UIContainerRoot.FindChildComponent<SimpleSprite>(_infoContainerArray[index]._btnStateBg.transform, "_imgPlayer");
			_infoContainerArray[index]._imgLevelBg = UIContainerRoot.FindChildComponent<PackedSprite>(_infoContainerArray[index]._btnStateBg.transform, "_imgLevelBg");
			_infoContainerArray[index]._txtLevel = UIContainerRoot.FindChildComponent<SpriteText>(_infoContainerArray[index]._imgLevelBg.transform, "_txtLevel");
			_infoContainerArray[index]._scrListBuff = UIContainerRoot.FindChildComponent<UIScrollList>(_infoContainerArray[index]._btnStateBg.transform, "_scrListBuff");
			
			_infoContainerArray[index]._imgHpBg = UIContainerRoot.FindChildComponent<PackedSprite>(_infoContainerArray[index]._btnStateBg.transform, "_imgHpBg");
			_infoContainerArray[index]._barHp = UIContainerRoot.FindChildComponent<UIProgressBar>(_infoContainerArray[index]._imgHpBg.transform, "_barHp");
			_infoContainerArray[index]._barEffect = UIContainerRoot.FindChildComponent<UIProgressBar>(_infoContainerArray[index]._imgHpBg.transform, "_barEffect");
			_infoContainerArray[index]._glowEffectContainer = UIContainerRoot.FindChildComponent<UnityEngine.Transform>(_infoContainerArray[index]._imgHpBg.transform, "_glowEffectContainer");

			_infoContainerArray[index]._imgMpBg = UIContainerRoot.FindChildComponent<PackedSprite>(_infoContainerArray[index]._btnStateBg.transform, "_imgMpBg");
			_infoContainerArray[index]._barMp = UIContainerRoot.FindChildComponent<UIProgressBar>(_infoContainerArray[index]._imgMpBg.transform, "_barMp");
			
			_infoContainerArray[index]._imgGsBg = UIContainerRoot.FindChildComponent<PackedSprite>(_infoContainerArray[index]._btnStateBg.transform, "_imgGsBg");
			_infoContainerArray[index]._txtGs = UIContainerRoot.FindChildComponent<SpriteText>(_infoContainerArray[index]._imgGsBg.transform, "_txtGs");
			
			_infoContainerArray[index]._imgVIPBg = UIContainerRoot.FindChildComponent<PackedSprite>(_infoContainerArray[index]._btnStateBg.transform, "_imgVIPBg");
			_infoContainerArray[index]._txtVIP = UIContainerRoot.FindChildComponent<SpriteText>(_infoContainerArray[index]._imgVIPBg.transform, "_txtVIP");
			
			_infoContainerArray[index]._imgNickBg = UIContainerRoot.FindChildComponent<PackedSprite>(_infoContainerArray[index]._btnStateBg.transform, "_imgNickBg");
			_infoContainerArray[index]._txtNick = UIContainerRoot.FindChildComponent<SpriteText>(_infoContainerArray[index]._imgNickBg.transform, "_txtNick");
		}

		_upperCenterContainer = transform.FindChild("_upperCenterContainer");
		_imgTimeBg = UIContainerRoot.FindChildComponent<PackedSprite>(_upperCenterContainer, "_imgTimeBg");
		// The three digit sprites show hundreds, tens and units, as set in SetTime.
		_imgSecond1 = UIContainerRoot.FindChildComponent<PackedSprite>(_imgTimeBg.transform, "_imgSecond1");
		_imgSecond2 = UIContainerRoot.FindChildComponent<PackedSprite>(_imgTimeBg.transform, "_imgSecond2");
		_imgSecond3 = UIContainerRoot.FindChildComponent<PackedSprite>(_imgTimeBg.transform, "_imgSecond3");

		// The pause button is found under the opponent's (upper-right) panel, not under the center
		// container.
		_btnPause = UIContainerRoot.SetInputDelegate<UIButton>(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._container, "_btnPause", OnClickPause);
	}
	
	public void Setup()
	{
		SetAnchorPosition(_infoContainerArray[(int)InfoConatinerIdx.Hero]._container, UIConstants.Anchor.Upper_Left);
		SetAnchorPosition(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._container, UIConstants.Anchor.Upper_Right);
		SetAnchorPosition(_upperCenterContainer, UIConstants.Anchor.Upper_Center);

		SetTime(_PVPTime);
	}

	/// <summary>
	/// Builds the level text with color tags: a white localized label, then level 0 with group
	/// separators. At or above the data-table max level it appends level 1 in parentheses in a
	/// second color and plays background anim "1"; otherwise it plays "0". Example: maxLevel 80,
	/// levels 80 and 5 give "...80(5)" with anim "1".
	/// </summary>
	public void SetFromCharacterInfo(InfoConatinerIdx idx, CharacterInfo charInfo, int vipLevel)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder();

		// The table value is cast to float and passed through Convert.ToInt32, which rounds to the
		// nearest integer rather than truncating.
		int maxLevel = System.Convert.ToInt32((float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800204011, "value"));

		InfoContainer infoContainer = _infoContainerArray[(int)idx];
		infoContainer._txtNick.Text = charInfo._Name;

		//레벨 표시	
		sb.Append("[#FFFFFF]");
		sb.Append(LocalizationUtil.GetMent(920250011));
		sb.Append(charInfo._Levels[0]._Value.ToString("N0"));

		if (charInfo._Levels[0]._Value >= maxLevel)
		{
			sb.Append("[#DE62F4](");
			sb.Append(charInfo._Levels[1]._Value.ToString("N0"));
			sb.Append(")");

			infoContainer._imgLevelBg.PlayAnim("1");
		}
		else
		{
			infoContainer._imgLevelBg.PlayAnim("0");
		}

		infoContainer._txtLevel.Text = sb.ToString();
		sb.Length = 0;

		//VIP 레벨 표시
		infoContainer._txtVIP.Text = vipLevel.ToString();

		//아바타
		int smallFaceKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(charInfo._CharacterClassCode, "prefab_key");
		// A key of 0 or less clears the portrait, so a panel filled again for another class does
		// not keep the previous face.
		if (smallFaceKey > 0)
		{
			ChangeSimpleSprite(infoContainer._imgPlayer, smallFaceKey, 82, 97, false, null);
		}
		else
		{
			ClearSimpleSprite(infoContainer._imgPlayer);
		}

		//GS
		infoContainer._txtGs.Text = charInfo._Gs._Value.ToString("N0");
		// Applied after the text is set, because SetHSText sizes by the text's length.
		SetHSText(infoContainer._txtGs);

		//gauge color
		_infoContainerArray[(int)idx]._barEffect.SetColor(_effectColor);
		DisplayGlowEffect((int)idx, false);
	}

	/// <summary>
	/// Text longer than 8 characters drops to size 20; anything shorter stays at 24. Example:
	/// "1,234,567" has 9 characters and gets 20, while "123,456" has 7 and gets 24. A null target
	/// is ignored.
	/// </summary>
	public void SetHSText(SpriteText target)
	{
		if (target == null)	return;

		if (target.Text.Length > 8) {
			target.SetCharacterSize(20);	
		} else {
			target.SetCharacterSize(24);	//default
		}
	}

	/// <summary>
	/// Showing creates the particle on first use, then activates and plays it. Hiding only
	/// deactivates it, and does nothing if it was never created.
	/// </summary>
	protected void DisplayGlowEffect(int index, bool isShow)
	{
		if (isShow) {
			if (_infoContainerArray[index]._particleGlow == null) {
				CreateGlowEffect(index);
			}

			_infoContainerArray[index]._particleGlow.gameObject.SetActive(true);
			_infoContainerArray[index]._particleGlow.Play();
		} else {
			if (_infoContainerArray[index]._particleGlow != null) {
				_infoContainerArray[index]._particleGlow.gameObject.SetActive(false);
			}
		}
	}
	
	/// <summary>
	/// The early return keeps this to one particle per panel, which also keeps the
	/// _UnloadPathKeyParticle entry to a single Add per particle. Both panels mirror the particle
	/// on X; the opponent's is also turned -180 degrees around Y.
	/// </summary>
	protected void CreateGlowEffect(int index)
	{
		if (_infoContainerArray[index]._particleGlow != null)	return;

		_infoContainerArray[index]._particleGlow = UIContainerRoot.CreateChild<UIParticleController>(_infoContainerArray[index]._glowEffectContainer, 567726, "UIModePVPHUDEffectGlow", Vector3.zero);
		_UnloadPathKeyParticle.Add(_infoContainerArray[index]._particleGlow, 567726);

		switch(index) {
		case (int)InfoConatinerIdx.Hero:
			_infoContainerArray[index]._particleGlow.transform.localScale = new Vector3(-1, 1, 1);
			_infoContainerArray[index]._particleGlow.transform.localEulerAngles = new Vector3(0, 0, 0);
			break;
			
		case (int)InfoConatinerIdx.AsyncHero:
			_infoContainerArray[index]._particleGlow.transform.localScale = new Vector3(-1, 1, 1);
			_infoContainerArray[index]._particleGlow.transform.localEulerAngles = new Vector3(0, -180, 0);
			break;
		}
	}

	/// <summary>
	/// Each digit rounds fTime with Convert.ToInt32. Example: 125.6 rounds to 126, giving anims
	/// "1", "2" and "6". The first digit uses value / 100 without % 10, so the three digits cover 0
	/// to 999.
	/// </summary>
	public void SetTime(float fTime)
	{
		_imgSecond1.PlayAnim((System.Convert.ToInt32(fTime) / 100).ToString());
		_imgSecond2.PlayAnim((System.Convert.ToInt32(fTime) / 10 % 10).ToString());
		_imgSecond3.PlayAnim((System.Convert.ToInt32(fTime) % 10).ToString());

		_curTime = fTime;
	}

	/// <summary>
	/// On a change, the HP bar jumps straight to cur/max. Any running tween on the effect bar is
	/// killed first, so two tweens never drive it at once; then it slides to the same ratio over
	/// _gaugeDelay seconds. Example: going from 1000 to 300 of 1000 sets the bar to 0.3 at once,
	/// while the effect bar slides from 1.0 to 0.3 over 1.3 s. The tween is kept in _hotweenList.
	/// </summary>
	public void RefreshHeroHP(float curHP, float maxHP)
	{
		if (_heroCurHp != curHP || _heroMaxHP != maxHP) {
			_heroCurHp = curHP;
			_heroMaxHP = maxHP;

			RefreshProgress(curHP, maxHP, _infoContainerArray[(int)InfoConatinerIdx.Hero]._barHp);

			//Tween barEffect
			HOTween.Kill(_infoContainerArray[(int)InfoConatinerIdx.Hero]._barEffect);
			Tweener tween = HOTween.To(_infoContainerArray[(int)InfoConatinerIdx.Hero]._barEffect, _gaugeDelay, new TweenParms().Prop("Value", curHP / maxHP));
			_hotweenList.Add(tween);

			DisplayGlowEffect((int)InfoConatinerIdx.Hero, true);
		}
	}

	/// <summary>
	/// Same steps as RefreshHeroHP, for the opponent's panel and its own cached values.
	/// </summary>
	public void RefreshRemoteHP(float curHP, float maxHP)
	{
		if (_asyncCurHp != curHP || _asyncMaxHp != maxHP) {
			_asyncCurHp = curHP;
			_asyncMaxHp = maxHP;
		
			RefreshProgress(curHP, maxHP, _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._barHp);

			//Tween barEffect
			HOTween.Kill(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._barEffect);
			Tweener tween = HOTween.To(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._barEffect, _gaugeDelay, new TweenParms().Prop("Value", curHP / maxHP));
			_hotweenList.Add(tween);

			DisplayGlowEffect((int)InfoConatinerIdx.AsyncHero, true);
		}
	}

	/// <summary>
	/// MP has no change check, tween or glow; it only sets the bar through RefreshProgress.
	/// </summary>
	public void RefreshHeroMP(float curMP, float maxMP)
	{
		RefreshProgress(curMP, maxMP, _infoContainerArray[(int)InfoConatinerIdx.Hero]._barMp);
	}

	public void RefreshRemoteMP(float curMP, float maxMP)
	{
		RefreshProgress(curMP, maxMP, _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._barMp);
	}

	/// <summary>
	/// A bar that is missing or inactive in the hierarchy is left as it is and only catches up on a
	/// later call made while it is active.
	/// </summary>
	private void RefreshProgress(float cur, float max, UIProgressBar progressBar)
	{
		if (progressBar != null && progressBar.gameObject.activeInHierarchy) {
			progressBar.Value = cur / max;
		}
	}

	/// <summary>
	/// Scans from the end for a slot with the same code. A match refreshes that slot's count and
	/// returns, so a code has at most one slot through this path. Otherwise a new slot is created
	/// and filled.
	/// </summary>
	public void AddHeroBuff(int skillCode, int count)
	{
		for (int index = _infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff.Count - 1; index >= 0; index--) {
			UIBuffSlotRoot buffSlot = _infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff.GetItem(index).gameObject.GetComponent<UIBuffSlotRoot>();
			if (buffSlot != null && buffSlot._itemSlot._BuffCode == skillCode)	{
				buffSlot._itemSlot.RefreshPassive(count);
				return;
			}
		}
		
		UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff);
		UIBuffSlotBase buffSlotBase = buffSlotRoot._itemSlot;
		if (buffSlotRoot == null) {
			buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff);
			buffSlotBase = buffSlotRoot._itemSlot;
		}

		buffSlotBase.InsertItem(skillCode, count);
	}

	/// <summary>
	/// Same lookup-or-create as AddHeroBuff(skillCode, count), on the opponent's buff list.
	/// </summary>
	public void AddRemoteBuff(int skillCode, int count)
	{
		for (int index = _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff.Count - 1; index >= 0; index--) {
			UIBuffSlotRoot buffSlot = _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff.GetItem(index).gameObject.GetComponent<UIBuffSlotRoot>();
			if (buffSlot != null && buffSlot._itemSlot._BuffCode == skillCode)	{
				buffSlot._itemSlot.RefreshPassive(count);
				return;
			}
		}
		
		UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff);
		UIBuffSlotBase buffSlotBase = buffSlotRoot._itemSlot;
		if (buffSlotRoot == null) {
			buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff);
			buffSlotBase = buffSlotRoot._itemSlot;
		}

		buffSlotBase.InsertItem(skillCode, count);
	}

	/// <summary>
	/// Removes only the last matching slot found while scanning backward, then returns.
	/// </summary>
	public void RemoveHeroBuff(int skillCode)
	{
		for (int index = _infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff.Count - 1; index >= 0; index--) {
			UIBuffSlotRoot buffSlot = _infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff.GetItem(index).gameObject.GetComponent<UIBuffSlotRoot>();
			if (buffSlot != null && buffSlot._itemSlot._BuffCode == skillCode)
			{
				_infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff.RemoveItem(index, true);
				return;
			}
		}
	}

	public void RemoveRemoteBuff(int skillCode)
	{
		for (int index = _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff.Count - 1; index >= 0; index--) {
			UIBuffSlotRoot buffSlot = _infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff.GetItem(index).gameObject.GetComponent<UIBuffSlotRoot>();
			if (buffSlot != null && buffSlot._itemSlot._BuffCode == skillCode)
			{
				_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff.RemoveItem(index, true);
				return;
			}
		}
	}
	
	/// <summary>
	/// Unlike the two-argument overload, this one does not look for an existing slot. The duration
	/// is read from the data table's "buff1_time" column for buffCode.
	/// </summary>
	public void AddHeroBuff(int buffCode)
	{
		UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff);
		UIBuffSlotBase buffSlotBase = buffSlotRoot._itemSlot;
		if (buffSlotRoot == null) {
			buffSlotRoot = UIBuffSlotRoot.Create(_infoContainerArray[(int)InfoConatinerIdx.Hero]._scrListBuff);
			buffSlotBase = buffSlotRoot._itemSlot;
		}
		buffSlotBase.InsertItem(buffCode, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, "buff1_time"));
	}

	/// <summary>
	/// Inserts the new slot at index 0 of the opponent's list, where the hero overload uses Create.
	/// </summary>
	public void AddRemoteBuff(int buffCode)
	{
		UIBuffSlotRoot buffSlotRoot = UIBuffSlotRoot.Insert(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff, 0);
		UIBuffSlotBase buffSlotBase = buffSlotRoot._itemSlot;
		if (buffSlotRoot == null) {
			buffSlotRoot = UIBuffSlotRoot.Insert(_infoContainerArray[(int)InfoConatinerIdx.AsyncHero]._scrListBuff, 0);			
			buffSlotBase = buffSlotRoot._itemSlot;
		}
		buffSlotBase.InsertItem(buffCode, (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(buffCode, "buff1_time"));
	}

	/// <summary>
	/// Does nothing unless a HUD registered under the default name exists and is of this type.
	/// </summary>
	public static void CallRefreshBuffSlot()
	{
		if (SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(GetDefaultName()))
		{
			UIAsyncPvpHud ui = SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(GetDefaultName()) as UIAsyncPvpHud;
			if (ui != null)
			{
				ui.RefreshBuffSlot(InfoConatinerIdx.Hero);
				ui.RefreshBuffSlot(InfoConatinerIdx.AsyncHero);
			}
		}
	}

	/// <summary>
	/// Removes every slot whose _isRemainTime is false. Walking from the end means a removal never
	/// shifts an index the loop has still to visit. RepositionItems then closes the gaps.
	/// </summary>
	public void RefreshBuffSlot(InfoConatinerIdx index)
	{
		for (int i = _infoContainerArray[(int)index]._scrListBuff.Count - 1; i >= 0; i--) {
			UIBuffSlotRoot buffSlot = _infoContainerArray[(int)index]._scrListBuff.GetItem(i).gameObject.GetComponent<UIBuffSlotRoot>();
			if (buffSlot != null && (!buffSlot._itemSlot._isRemainTime)) {
				_infoContainerArray[(int)index]._scrListBuff.RemoveItem(i, true);
			}
		}

		_infoContainerArray[(int)index]._scrListBuff.RepositionItems();
	}

	/// <summary>
	/// Taps only. Clears other pointer targets and plays the click action and sound before asking
	/// AsyncPvpManager to check the pause.
	/// </summary>
	protected void OnClickPause(ref POINTER_INFO ptr)
	{
		if (ptr.evt != POINTER_INFO.INPUT_EVENT.TAP) return;

		SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
		UIContainerRoot.PlayClickAction(ptr.targetObj.transform);

		UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic);

		SingletonGameObjectBase<AsyncPvpManager>.Instance.CheckPause(false);
	}
}
