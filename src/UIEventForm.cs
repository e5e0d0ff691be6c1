/*
 * Builds the banner, NPC and explanation panels for one event under a parent event window.
 * SetEventForm stores the code and runs SetContentsInfo first, since SetBanner, SetNPC and
 * SetExplanation all read the ContentsInfo it fills. Each panel is created the first time its
 * content exists, then reused and shown or hidden for later codes. A panel that was never created
 * is skipped.
 */
using System;
using UnityEngine;

public class UIEventForm
{
	private Transform _parent;

	public int _eventCode;

	private ContentsInfo _contentsInfo;

	private UIEventForm_Banner _banner;

	private UIEventForm_NPC _npc;

	private UIEventForm_Explanation _explanation;

	private Vector3 _basePos = new Vector3(0f, 0f, -10f);

	private Vector3 _baseSize = new Vector3(1f, 1f, 1f);

	/// <summary>
	/// A code of 0 builds nothing; UIEventBase passes 0 here and supplies the code later.
	/// </summary>
	public UIEventForm(UIEventBase parent, int eventCode = 0)
	{
		this._parent = parent.transform;
		if (eventCode != 0)
		{
			this.SetEventForm(eventCode);
		}
	}

	public void SetEventForm(int eventCode)
	{
		this._eventCode = eventCode;
		this.SetContentsInfo();
		this.SetBanner();
		this.SetNPC();
		this.SetExplanation();
	}

	private void SetContentsInfo()
	{
		if (this._contentsInfo == null)
		{
			this._contentsInfo = new ContentsInfo();
		}
		this._contentsInfo.Clear();
		string npcMent = LocalizationUtil.GetMent(EventDataTable.GetData(this._eventCode).NpcMentCode);
		// A looked-up text of "0" counts as no text, which lets the matching panel be hidden.
		if (npcMent == "0")
		{
			npcMent = string.Empty;
		}
		string bannerTitle = LocalizationUtil.GetMent(EventDataTable.GetData(this._eventCode).NameCode);
		if (bannerTitle == "0")
		{
			bannerTitle = string.Empty;
		}
		string bannerMent = LocalizationUtil.GetName(EventDataTable.GetData(this._eventCode).MentCode);
		if (bannerMent == "0")
		{
			bannerMent = string.Empty;
		}
		this._contentsInfo._npcMent = npcMent;
		this._contentsInfo._bannerTitle = bannerTitle;
		this._contentsInfo._bannerMent = bannerMent;
		this._contentsInfo._bannerImgCode = EventDataTable.GetData(this._eventCode).ImgBannerKey;
		// Event types 11 to 14 are the only ones that show the explanation panel.
		switch (EventDataTable.GetData(this._eventCode).Type)
		{
		case 11:
		case 12:
		case 13:
		case 14:
			this._contentsInfo._needExplanation = true;
			break;
		default:
			this._contentsInfo._needExplanation = false;
			break;
		}
	}

	public void SetBanner()
	{
		// The banner needs a nonzero image code. With code 0 an existing banner is hidden and its
		// old text is left as it was.
		if (this._banner == null && this._contentsInfo._bannerImgCode != 0)
		{
			this._banner = UIEventForm_Banner.Create(string.Empty, string.Empty, 0);
			this._banner.transform.parent = this._parent;
			this._banner.transform.localPosition = this._basePos;
			this._banner.transform.localScale = this._baseSize;
		}
		if (this._banner == null)
		{
			return;
		}
		if (this._contentsInfo._bannerImgCode != 0)
		{
			this._banner.SetText(this._contentsInfo._bannerTitle, this._contentsInfo._bannerMent);
			this._banner.SetImg(this._contentsInfo._bannerImgCode);
			this.ActiveBanner(true);
		}
		else
		{
			this.ActiveBanner(false);
		}
	}

	/// <summary>
	/// The Active methods assume the panel exists; call them only after the matching Set method has
	/// created it.
	/// </summary>
	public void ActiveBanner(bool active)
	{
		this._banner.gameObject.SetActive(active);
	}

	public void SetNPC()
	{
		if (this._npc == null && !string.IsNullOrEmpty(this._contentsInfo._npcMent))
		{
			this._npc = UIEventForm_NPC.Create(string.Empty);
			this._npc.transform.parent = this._parent;
			this._npc.transform.localPosition = this._basePos;
			this._npc.transform.localScale = this._baseSize;
		}
		if (this._npc == null)
		{
			return;
		}
		if (!string.IsNullOrEmpty(this._contentsInfo._npcMent))
		{
			this._npc.Setup(this._contentsInfo._npcMent);
			// Remaining time comes from the event list when the parent has UIHeroEvent, and from
			// the package list when it has UIEventPackage. If the parent has both, the package
			// list wins because it is read last.
			if (this._npc.HasName(this._contentsInfo._npcMent))
			{
				EventInfo eventInfo = null;
				if (this._parent.GetComponent<UIHeroEvent>())
				{
					eventInfo = SingletonGameObjectBase<EventManager>.Instance._listEvent.GetInfo(this._eventCode);
				}
				if (this._parent.GetComponent<UIEventPackage>())
				{
					eventInfo = SingletonGameObjectBase<EventManager>.Instance._listPackage.GetInfo(this._eventCode);
				}
				if (eventInfo != null)
				{
					this._npc.SetRemainTime(eventInfo._remianTime);
				}
			}
			this.ActiveNPC(true);
		}
		else
		{
			this.ActiveNPC(false);
		}
	}

	public void ActiveNPC(bool active)
	{
		this._npc.gameObject.SetActive(active);
	}

	public void SetExplanation()
	{
		if (this._explanation == null && this._contentsInfo._needExplanation)
		{
			this._explanation = UIEventForm_Explanation.Create();
			this._explanation.transform.parent = this._parent;
			this._explanation.transform.localPosition = this._basePos;
			this._explanation.transform.localScale = this._baseSize;
		}
		if (this._explanation == null)
		{
			return;
		}
		if (this._contentsInfo._needExplanation)
		{
			this._explanation.Setup();
			this.ActiveExplanation(true);
		}
		else
		{
			this.ActiveExplanation(false);
		}
	}

	public void ActiveExplanation(bool active)
	{
		this._explanation.gameObject.SetActive(active);
	}
}
