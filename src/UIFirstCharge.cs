/*
 * Builds the first-charge reward popup. Create loads the container, places it at a fixed depth and
 * reads the reward list from the data table, then runs Setup. Setup lays out one icon and one name
 * label for each reward entry and shows the state button that matches
 * CharacterManager.firstChargeState. It also shows the hero portrait for the current hero's class.
 * The tap handlers either open the gem shop or request the reward and open the post box, and each
 * of them leaves through CloseProccess, which destroys the container.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OBTARIX;

public class UIFirstCharge : UIContainerBase
{
	const int ResoucePathKey = 1000005;
	/// <summary>
	/// World z given to the popup in Create, after the container has been loaded with its default
	/// placement.
	/// </summary>
	const int DepthZ = -4000;
	const int CharacterSize = 22;
	const int ItemSize = 100;
	const int SpaceBetweenItemAndText = 3;
	const int PanelHeight = 190;
	const int PanelWidth = 576;
	/// <summary>
	/// Vertical offset that alternates by slot: even slots move down by this amount and odd slots
	/// move up, so neighbouring rewards zigzag instead of overlapping.
	/// </summary>
	const int FixedDeltaY = 25;
	const int RewardListCode = 880110004;	//환영보상 리스트

	#region Field
	public int selectedPanel = 0;

	BTButton _btnClose;
	BTButton _btnCharge;
	BTButton _btnReward;
	BTButton _btnComplete;

	BTButton _panelReward;
	/// <summary>
	/// Reward entries in display order, as built by GetItemCodes.
	/// </summary>
	List<Item> _itemCodes;

	Transform _imgHeroes;
	Transform _archer;
	Transform _hemmer;
	Transform _knight;
	Transform _wizard;
	#endregion

	#region Method
	public static string GetDefaultName()
	{
		return "UIFirstCharge";
	}

	public static UIFirstCharge Create()
	{
		UIFirstCharge ret = Create<UIFirstCharge>(GetDefaultName(), ResoucePathKey, false);
		// 위치 디폴트는 지정된 값이 있음. 변환이 필요하다면, 여기서 수정합니다. 
		ret.transform.position = new Vector3(0f, 0f, DepthZ);

		// Must be assigned before Setup, because Setup sizes the layout from _itemCodes.Count and
		// indexes it for every slot.
		ret._itemCodes = GetItemCodes();
		ret.Setup();

		return ret;
	}

	protected override void _Awake()
	{ 
		// 리소스 캐싱 처리 및 기타 다른 초기화가 필요한 것들을 진행합니다. 
		// Setup 함수 보단 _Awake 구간이 우선시 진행 됩니다. 
	}

	protected override void SetActivatedInputBack()
	{
	}

	protected override void CloseProccess()
	{
		// Runs the base close handling first, then removes this container from UIControlManager by
		// name, so a closed popup is destroyed rather than hidden.
		base.CloseProccess();
		//Destroy
		SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(_name);
	}

	void Setup()
	{
		if (!_isOpened)
		{
			// _isOpened는 _Awake 구간에서는 false 상태이다. ContainerRoot에서 본 객체를 저장한 
			// 딕셔너리가 List에 담겨있는 상태에서 캐싱을 시도할 때 정상적으로 참조 할 수 있도록 
			// 보장한다. 

			// _isOpened == true 상태로 이 함수가 호출되는 경우가 발생할 경우에는 Setup 함수를 
			// Public으로 수정하고 UIControlManager에서 해당 UI 컨테이너를 찾아 호출해 줍니다.
			_btnClose = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnClose");
			_btnCharge = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnCharge");
			_btnReward = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnReward");
			_btnComplete = UIContainerRoot.FindChildComponent<BTButton>(transform, "_btnComplete");

			_panelReward = UIContainerRoot.FindChildComponent<BTButton>(transform, "_panelReward");

			_btnClose.SetInputDelegate(OnClickClose);
			_btnCharge.SetInputDelegate(OnClickCharge);
			_btnReward.SetInputDelegate(OnClickReward);

			// All three state buttons start hidden and at most one is shown again; a
			// firstChargeState other than 0, 1 or 2 leaves none of them visible.
			_btnCharge.gameObject.SetActive(false);
			_btnReward.gameObject.SetActive(false);
			_btnComplete.gameObject.SetActive(false);
			switch (SingletonGameObjectBase<CharacterManager>.Instance.firstChargeState)
			{
				case 0:
					_btnCharge.gameObject.SetActive(true);
					break;
				case 1:
					_btnReward.gameObject.SetActive(true);
					break;
				case 2:
					_btnComplete.gameObject.SetActive(true);
					break;
			}
			//버튼 상태 처리
			float textAndIconY = 12.5f;
			float itemTextY = -51.5f;
			// The positions are centred on the panel's x axis, one per reward, all with y 0; the
			// offsets below add each slot's vertical placement.
			List<Vector2> positions = GetItemPositions(_itemCodes.Count);

			float fixdeltaY = 0f;
			for (int i = 0; i < positions.Count; i++)
			{
				// Example: slot 0 puts its icon at y 12.5 - 25 = -12.5 and its label at -51.5 - 25
				// = -76.5, and slot 1 puts them at 37.5 and -26.5.
				if ((i % 2) == 0)
					fixdeltaY = -FixedDeltaY;
				else
					fixdeltaY = FixedDeltaY;

				Vector2 pos = positions[i] + new Vector2(0f, textAndIconY + fixdeltaY);
				int layer = _panelReward.gameObject.layer;
				// Combines the table type and code into the single code used both by the icon and
				// by the name lookup below.
				int code = ActivityProtocol.GetItemCode(_itemCodes[i].type, _itemCodes[i].code);
				switch ((ActivityProtocol.RewardItemType)_itemCodes[i].type)
				{
					case ActivityProtocol.RewardItemType.PetPiece:
						UIPetIcon pet = UIPetIcon.Create(_panelReward.transform, pos);
						pet.SetData(code, _itemCodes[i].count);
						break;
					case ActivityProtocol.RewardItemType.Rune:
						UIItemRune rune = UIItemRune.Create(_panelReward.transform, pos);
						rune.SetInfo(code, pos);
						// Among the icons, only the rune gets the panel's layer copied to it here.
						rune.gameObject.layer = layer;
						break;
					default:
						UIItem item = UIItem.Create(_panelReward.transform, pos);
						item.SetData(code, _itemCodes[i].count);
						break;
				}

				Vector2 textPos = positions[i] + new Vector2(0f, itemTextY + fixdeltaY);
				// The label is built by hand: a new GameObject with a UIText, parented under the
				// reward panel and placed at z -1 relative to it.
				GameObject goText = new GameObject();
				SpriteText txt = goText.AddComponent<UIText>();
				txt.gameObject.layer = layer;
				txt.transform.parent = _panelReward.transform;
				txt.transform.localPosition = new Vector3(textPos.x, textPos.y, -1f);
				txt.SetAnchor(SpriteText.Anchor_Pos.Middle_Center);
				txt.SetAlignment(SpriteText.Alignment_Type.Center);
				txt.SetCharacterSize(CharacterSize);
				int nameHash = (int)SingletonGameObjectBase<DataTable>.Instance.GetData(code, "name_code");
				txt.Text = LocalizationUtil.GetName(nameHash);
			}
		}
        // This part runs outside the _isOpened check, so the portrait lookup and selection happen
        // on every Setup call.
        _imgHeroes = UIContainerRoot.FindChildComponent<Transform>(transform, "_imgHeroes");
		_archer = UIContainerRoot.FindChildComponent<Transform>(_imgHeroes, "_archer");
		_hemmer = UIContainerRoot.FindChildComponent<Transform>(_imgHeroes, "_hemmer");
		_knight = UIContainerRoot.FindChildComponent<Transform>(_imgHeroes, "_knight");
		_wizard = UIContainerRoot.FindChildComponent<Transform>(_imgHeroes, "_wizard");

		// All portraits are hidden first. The assassin class reuses the knight image, and a null
		// hero or an unmatched class leaves no portrait shown.
		_archer.gameObject.SetActive(false);
		_hemmer.gameObject.SetActive(false);
		_knight.gameObject.SetActive(false);
		_wizard.gameObject.SetActive(false);

		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			switch (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode)
			{
				case GameConstants.KNIGHT_CODE:
					_knight.gameObject.SetActive(true);
					break;

				case GameConstants.ARCHER_CODE:
					_archer.gameObject.SetActive(true);
					break;

				case GameConstants.WIZARD_CODE:
					_wizard.gameObject.SetActive(true);
					break;

				case GameConstants.HEMMER_CODE:
					_hemmer.gameObject.SetActive(true);
					break;

				case GameConstants.ASSASSIN_CODE:
					_knight.gameObject.SetActive(true);
					break;
			}
		}

		UIContainerRoot.TransformEffect(transform);
	}

	public static List<Item> GetItemCodes()
	{
		List<Item> codes = new List<Item>();
		// Entries are separated by ':' and fields by ','. For example, "1,10,500:2,1,700" gives
		// two items: type 1, count 10, code 500 and type 2, count 1, code 700.
		string listData = (string)SingletonGameObjectBase<DataTable>.Instance.GetData(RewardListCode, "detail_reward");

		string[] split = listData.Split(':');
		for (int i = 0; i < split.Length; i++)
		{
			string[] list = split[i].Split(',');
			// An entry without exactly three fields is skipped. A non-numeric field makes
			// Convert.ToInt32 throw a FormatException, which ends the whole read.
			if (list.Length != 3) continue;
			else
			{
				Item _item;
				_item = new Item();
				//타입
				_item.type = Convert.ToInt32(list[0].Trim());

				//개수
				_item.count = Convert.ToInt32(list[1].Trim());

				//코드
				_item.code = Convert.ToInt32(list[2].Trim());

				codes.Add(_item);
			}
		}

		// After the table entries comes one equipment reward chosen from a per-class column of the
		// same data row.
		Item item;
		item = new Item();
		item.type = (int)ActivityProtocol.RewardItemType.Equip;
		item.count = 1;

		if (SingletonGameObjectBase<CharacterManager>.Instance._Hero != null)
		{
			switch (SingletonGameObjectBase<CharacterManager>.Instance._Hero._Info._CharacterClassCode)
			{
				case GameConstants.KNIGHT_CODE:
					item.code = Convert.ToInt32(SingletonGameObjectBase<DataTable>.Instance.GetData(RewardListCode, "get_item_knight"));
					break;

				case GameConstants.ARCHER_CODE:
					item.code = Convert.ToInt32(SingletonGameObjectBase<DataTable>.Instance.GetData(RewardListCode, "get_item_archer"));
					break;

				case GameConstants.WIZARD_CODE:
					item.code = Convert.ToInt32(SingletonGameObjectBase<DataTable>.Instance.GetData(RewardListCode, "get_item_wizard"));
					break;

				case GameConstants.HEMMER_CODE:
					item.code = Convert.ToInt32(SingletonGameObjectBase<DataTable>.Instance.GetData(RewardListCode, "get_item_hammerlin"));
					break;

				case GameConstants.ASSASSIN_CODE:
					item.code = Convert.ToInt32(SingletonGameObjectBase<DataTable>.Instance.GetData(RewardListCode, "get_item_assassin"));
					break;
			}
		}

		// item.code is still 0 when there is no hero, when the class matches no case, or when the
		// table value is 0; in all of these cases no equipment entry is added.
		if (item.code != 0)
			codes.Add(item);

		return codes;		
	}

	List<Vector2> GetItemPositions(int itemNum)
	{
		float width = PanelWidth;
		float height = PanelHeight;

		// Splits the panel width evenly. For 4 items the stride is 144, which gives x values -216,
		// -72, 72 and 216. With 0 items the loop adds nothing.
		float xStride = width / itemNum;

		List<Vector2> position = new List<Vector2>();
		for (int i = 0 ; i < itemNum; i++)
		{
			position.Add(new Vector2((i + 0.5f) * xStride - width / 2f , 0f));
		}

		return position;
	}

	protected void OnClickClose(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			CloseProccess();
		}
	}

	protected void OnClickCharge(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// A non-zero state sends the reward request. State 0 closes the popup and asks
			// ContentsExcuteManager to open the gem shop.
			if (SingletonGameObjectBase<CharacterManager>.Instance.firstChargeState != 0)
			{
				ProtocolManager.Instance.activityProtocol.RequestFirstChargeReward();
			}
			else
			{
				CloseProccess();
				SingletonGameObjectBase<ContentsExcuteManager>.Instance.TryExcuteContents(ContentsExcuteManager.ContentsType.GemShop);
			}
		}
	}

	protected void OnClickReward(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			// The request is sent first, then the popup is destroyed by CloseProccess, and then
			// the post box is opened.
			ProtocolManager.Instance.activityProtocol.RequestFirstChargeReward();
			CloseProccess();
			SingletonGameObjectBase<PostManager>.Instance.EnterPostBox();
		}
	}
	#endregion
}
