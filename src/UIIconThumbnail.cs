/*
 * Shows a reward thumbnail: a resized icon image plus a marker sprite for some rewards. Create
 * loads a prefab resource and places it, Awake finds the two child sprites, and SetStyle picks the
 * size set. SetData resolves an image key with GetPathKey, then calls SetImage and SetPiece.
 * SetStyle must come before SetData for the small sizes to apply, because SetImage reads _style.
 */
using OBTARIX;
using Constants;
using UnityEngine;

public class UIIconThumbnail : UIContainerRoot
{
	private SimpleSprite _imgIcon;
	private PackedSprite _imgPiece;
	private RewardItemSize _style;
	/// <summary>
	/// Sizes passed to ChangeSimpleSprite: 64 square normally, 42 square in the small style, and 55
	/// by 42 for Exp in the small style.
	/// </summary>
	private readonly int SIZE_NORMAL = 64;
	private readonly int SIZE_SMALL = 42;
	private readonly int SIZE_W_SMALL_EXP = 55;
	private readonly int SIZE_H_SMALL_EXP = 42;

	public static string GetDefaultName()
	{
		return "UIIconThumbnail";
	}

	private void Awake()
	{
		Initialize();
	}

	private void Initialize()
	{
		_imgIcon	= FindChildComponent<SimpleSprite>(transform, "_imgIcon");
		_imgPiece	= FindChildComponent<PackedSprite>(transform, "_imgPiece");
	}

	/// <summary>
	/// 보상(아이템) 이미지 생성
	/// </summary>
	public static UIIconThumbnail Create(Transform parent, Vector2 pos, float scale = 1f)
	{
		// A failed load returns null before any placement happens.
		GameObject res = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(568329, null, true) as GameObject;
		if (res == null)
			return null;

		UIIconThumbnail icon = res.GetComponent<UIIconThumbnail>();

		icon.transform.parent = parent;
		icon.transform.localPosition = new Vector3(pos.x, pos.y, -10f);
		icon.transform.localRotation = new Quaternion(0f, 0f, 0f, 0f);
		icon.transform.localScale = new Vector3(scale, scale, scale);

		return icon;
	}

	/// <summary>
	/// 이미지 초기화
	/// </summary>
	public void Clear()
	{
		_imgPiece.gameObject.SetActive(false);

		// The icon is released and hidden only while it is active in the hierarchy. A sprite
		// registered in _UnloadPathKeySimpleSprite goes through ClearSimpleSprite first.
		if (_imgIcon.gameObject.activeInHierarchy)
		{
			if (_UnloadPathKeySimpleSprite.ContainsKey(_imgIcon))
			{
				ClearSimpleSprite(_imgIcon);
			}

			_imgIcon.gameObject.SetActive(false);
		}
	}

	public void SetStyle(RewardItemSize s)
	{
		_style = s;
	}

	public void SetData(RewardType t, int code = 0, HeroClass heroClass = HeroClass.Knight)
	{
		int pathKey = GetPathKey(t, code, heroClass);

		SetImage(t, pathKey);
		SetPiece(t, code, heroClass);
	}

	private void SetImage(RewardType t, int pathKey)
	{
		// A key of zero or less leaves the icon as it was, so a caller that wants it hidden must
		// call Clear first.
		if (pathKey <= 0)
			return;

		int width = SIZE_NORMAL;
		int height = SIZE_NORMAL;

		if (_style == RewardItemSize.Small)
		{
			if (t == RewardType.Exp)
			{
				width = SIZE_W_SMALL_EXP;
				height = SIZE_H_SMALL_EXP;
			}
			else
			{
				width = SIZE_SMALL;
				height = SIZE_SMALL;
			}
		}

		_imgIcon.gameObject.SetActive(true);
		ChangeSimpleSprite(_imgIcon, pathKey, width, height);
	}

	private void SetPiece(RewardType t, int code, HeroClass heroClass)
	{
		// This relies on enum order: every type declared before Item never shows the piece
		// marker.
		if (t < RewardType.Item)
		{
			_imgPiece.gameObject.SetActive(false);
			return;
		}

		// The hero class selects the column REWARD_BY_CLASS.REWARD at index class value minus one.
		// When the code has no such column, or its item code is zero or less, the marker is
		// hidden.
		if (DataTable.Instance.HasData(code, Constants.REWARD_BY_CLASS.REWARD[(int)heroClass - 1]) == false)
		{
			_imgPiece.gameObject.SetActive(false);
			return;
		}

		int itemCode =
			(int) DataTable.Instance.GetData(code, Constants.REWARD_BY_CLASS.REWARD[(int) heroClass - 1]);

		if (itemCode <= 0)
		{
			_imgPiece.gameObject.SetActive(false);
			return;
		}

		bool show = false;

		// Item, Pet and Rune are the types tested; the chests declared after them show no marker.
		switch (t)
		{
			case RewardType.Item:
				// For an item, the marker shows only when the item's sort type is CHEST. Pets
				// always show it, and runes never do.
				show = (ItemTableInfo.GetItemInfo(itemCode).SortType == (int)Constants.ItemSort.CHEST);
				break;
			case RewardType.Pet:
				show = true;
				break;
			case RewardType.Rune:
				break;
		}

		_imgPiece.gameObject.SetActive(show);
	}

	private int GetPathKey(RewardType t, int code, HeroClass heroClass)
	{
		int castCode = 0;
		string key = "item_img_key";
		switch (t)
		{
			case RewardType.Gem:
				castCode = 100210002;
				break;
			case RewardType.Gold:
				castCode = 100210001;
				break;
			case RewardType.HeroCoin:
				castCode = 100210003;
				break;
			case RewardType.FairyPowder:
				castCode = 100210020;
				break;
			case RewardType.LuxuryFairyPowder:
				castCode = 100210021;
				break;
			case RewardType.PVPCoin:
				castCode = 100210022;
				break;
			case RewardType.AsyncPVPCoin:
				castCode = 100210023;
				break;
			case RewardType.GuildCoin:
				castCode = 100210024;
				break;
			case RewardType.FriendPoint:
				castCode = 100210025;
				break;
			case RewardType.Exp:
				castCode = 100210026;
				break;
			case RewardType.Stamina:
				castCode = 100210027;
				break;

			// Item, pet and rune rewards read their own code's row, using the column item_img_key,
			// icon_smallIcon or icon respectively.
			case RewardType.Item:
			case RewardType.Pet:
			case RewardType.Rune:

				castCode = code;
				if (t == RewardType.Rune)
					key = "icon_smallIcon";
				if (t == RewardType.Pet)
					key = "icon";

				break;
		}

		// Types without a case leave castCode at 0 and return 0, which SetImage then skips.
		if (castCode <= 0)
			return 0;

		return (int)DataTable.Instance.GetData(castCode, key);
	}
}
