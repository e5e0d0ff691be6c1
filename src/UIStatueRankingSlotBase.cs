/*
 * Shows one ranking row (rank, class icon, name, score, VIP level) on a UIStatueRankingSlot child
 * taken from the PrefabPoolManager and given back to it on detach. SetChildObject caches the row's
 * widgets and wires the info button. InsertSlot stores the ranking info and enables the child.
 * Initialize then redraws every widget from that info. Pressing the info button looks up that
 * player's details.
 */
using UnityEngine;

public class UIStatueRankingSlotBase : UILItemChildContainerBase
{
	protected UIStatueRankingSlot _uiRoot;

	protected UIButton _btn;

	protected BTButton _btBg;

	protected PackedSprite _imgRank;

	protected SpriteText _txtRank;

	protected SimpleSprite _imgClass;

	protected SpriteText _txtCharacterName;

	protected BTButton _btHs;

	protected SpriteText _txtHs;

	protected PackedSprite _imgVip;

	protected SpriteText _txtVip;

	protected UIButton _btnInfo;

	protected SpriteText _txtInfo;

	protected BTButton _btSelectGlow;

	private StatueUtil.RankingInfo _rankingInfo;

	public GameObject _Child
	{
		get
		{
			return this._child;
		}
	}

	public UIStatueRankingSlotBase(string name, UILItemRoot itemRoot, Vector3 position) : base(name, itemRoot, position)
	{
	}

	protected override void DetachChildObject()
	{
		if (this._uiRoot == null)
		{
			this._uiRoot = this._child.GetComponent<UIStatueRankingSlot>();
		}
		if (this._uiRoot != null)
		{
			SingletonGameObjectBase<PrefabPoolManager>.Instance.AddPrefab(typeof(UIStatueRankingSlot).ToString(), this._uiRoot);
			this._uiRoot.TryUnloadPathKey();
		}
	}

	protected override int GetChildObjectPathKey()
	{
		return UIStatueRankingSlot.GetPrefabPathKey();
	}

	protected override GameObject GetChildResource()
	{
		UIStatueRankingSlot slot = SingletonGameObjectBase<PrefabPoolManager>.Instance.GetResource(typeof(UIStatueRankingSlot).ToString()) as UIStatueRankingSlot;
		if (slot == null)
		{
			return null;
		}
		return slot.gameObject;
	}

	protected override void SetChildObject()
	{
		if (this._child != null)
		{
			this._uiRoot = this._child.GetComponent<UIStatueRankingSlot>();
			this._btn = UIContainerRoot.FindChildComponent<UIButton>(this._child.transform, "_btn");
			// The lookups are nested, so each parent has to be found first: the background sits
			// under _btn, most widgets sit under the background, and the score text, VIP text and
			// info text sit under their own button or image.
			this._btBg = UIContainerRoot.FindChildComponent<BTButton>(this._btn.transform, "_btBg");
			this._imgRank = UIContainerRoot.FindChildComponent<PackedSprite>(this._btBg.transform, "_imgRank");
			this._txtRank = UIContainerRoot.FindChildComponent<SpriteText>(this._btBg.transform, "_txtRank");
			this._imgClass = UIContainerRoot.FindChildComponent<SimpleSprite>(this._btBg.transform, "_imgClass");
			this._txtCharacterName = UIContainerRoot.FindChildComponent<SpriteText>(this._btBg.transform, "_txtCharacterName");
			this._btHs = UIContainerRoot.FindChildComponent<BTButton>(this._btBg.transform, "_btHs");
			this._txtHs = UIContainerRoot.FindChildComponent<SpriteText>(this._btHs.transform, "_txtHs");
			this._imgVip = UIContainerRoot.FindChildComponent<PackedSprite>(this._btBg.transform, "_imgVip");
			this._txtVip = UIContainerRoot.FindChildComponent<SpriteText>(this._imgVip.transform, "_txtVip");
			// Besides finding the info button, this call attaches OnClickInfo as its input
			// handler.
			this._btnInfo = UIContainerRoot.SetInputDelegate<UIButton>(this._btBg.transform, "_btnInfo", new EZInputDelegate(this.OnClickInfo));
			this._txtInfo = UIContainerRoot.FindChildComponent<SpriteText>(this._btnInfo.transform, "_txtInfo");
			this._btSelectGlow = UIContainerRoot.FindChildComponent<BTButton>(this._btBg.transform, "_btSelectGlow");
		}
	}

	/// <summary>
	/// Every time the child is initialised, all widgets are rewritten from the stored ranking info,
	/// so a reused pooled child shows the current row.
	/// </summary>
	protected override void Initialize()
	{
		this.ResetSlot();
	}

	public void InsertSlot(StatueUtil.RankingInfo rankingInfo = null)
	{
		this._rankingInfo = rankingInfo;
		this._isInit = true;
		this.EnableChildObject();
		this._uiLitemRoot.RefreshClipedRect();
	}

	private void ResetSlot()
	{
		if (this._child == null)
		{
			return;
		}
		// The info button label comes from localization and is set again on every reset.
		this._txtInfo.Text = LocalizationUtil.GetMent(920275905);
		this.SetRank(this._rankingInfo._Rank);
		this.SetClass(this._rankingInfo._characterCode);
		this.SetName(this._rankingInfo._name);
		this.SetHs(this._rankingInfo._characterGs);
		this.SetVip(this._rankingInfo._VipCode);
	}

	/// <summary>
	/// Ranks up to 5, including zero or negative values, play a sprite animation named after the
	/// number, e.g. rank 3 plays "3". Higher ranks show the number as text, e.g. "6".
	/// </summary>
	private void SetRank(int rank)
	{
		this._imgRank.gameObject.SetActive(rank <= 5);
		this._txtRank.gameObject.SetActive(rank > 5);
		if (rank > 5)
		{
			this._txtRank.Text = rank.ToString();
		}
		else
		{
			this._imgRank.PlayAnim(rank.ToString());
		}
	}

	private void SetClass(int classCode)
	{
		// The class code is looked up in the data table for a thumbnail key. A positive key loads
		// a 72 by 72 sprite, and the clip rect is refreshed only once the load callback reports
		// success. Any other key clears the sprite.
		int thumbnailKey = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(classCode, "thumbnail_key");
		if (thumbnailKey > 0)
		{
			this._uiRoot.ChangeSimpleSprite(this._imgClass, thumbnailKey, 72, 72, false, delegate(bool isSuccess)
			{
				if (isSuccess)
				{
					this._uiLitemRoot.RefreshClipedRect();
				}
			}, false);
		}
		else
		{
			this._uiLitemRoot.ClearSimpleSprite(this._imgClass);
		}
	}

	private void SetName(string name)
	{
		this._txtCharacterName.Text = name;
	}

	private void SetHs(int hs)
	{
		this._txtHs.Text = hs.ToString();
	}

	private void SetVip(int vipCode)
	{
		// When the code has no vip_value entry, the VIP text keeps whatever it showed before.
		if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(vipCode, "vip_value"))
		{
			return;
		}
		int vipLevel = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(vipCode, "vip_value");
		this._txtVip.Text = vipLevel.ToString();
	}

	/// <summary>
	/// The action fires only on pointer release. It clears other targets, plays the click animation
	/// and sound, stores the row's user, character and name as search info, and then requests the
	/// other player's data by character sequence.
	/// </summary>
	private void OnClickInfo(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform, null);
			UIContainerRoot.PlayUISound(UIConstants.UISound.select_basic, 1f, false);
			SingletonBase<OtherPlayerManager>.Instance.SetSearchNickInfo(new OtherPlayerManager.SearchNickInfo(this._rankingInfo._userSeq, this._rankingInfo._characterSeq, this._rankingInfo._characterCode, this._rankingInfo._name));
			ProtocolManager.Instance.modeProtocol.RequestOtherPlayerList(this._rankingInfo._characterSeq, null);
		}
	}
}
