/*
 * Describes the layout of an inventory slot grid: the first slot's inventory index, the slot
 * count, the number of slots per row, the gaps, the slot size, and the prefab and background
 * paths. Both constructors delegate to Initialize, which sets every value, and the read-only
 * properties expose them. Static helpers build an item image path from DataTable and pick an item
 * name color by grade. LItemInfo is a serializable width and height pair.
 */
using UnityEngine;
using System;
using OBTARIX;

namespace UIConstants
{
	[Serializable]
	public class LItemInfo
	{
		public float _Width;
		public float _Hight;
	}

	// 인벤토리 UI에 필요한 정보
	[Serializable]
	public class UIInventoryInfo
	{
		public const string UISoundPath = "Sounds/UI/";																// UI Sound path

		/// <summary>
		/// Components are byte values divided by 255, giving colors in the 0–1 range with full
		/// alpha.
		/// </summary>
		static public readonly Color UITabEnable = new Color(14.0f/255.0f, 85.0f/255.0f, 106.0f/255.0f, 255.0f/255.0f);		// 탭 활성화 상태 색상
		static public readonly Color UITabSelect = new Color(234.0f/255.0f,254.0f/255.0f,174.0f/255.0f, 255.0f/255.0f);		// 탭 선택 된 상태
		
		private int _inventoryIndexOfFirstSlot;																		// 인벤토리의 시작 인덱스
		private int _slotTotalCount;																				// 슬롯의 총 개수
		private int _slotWidthCount;																				// Width 방향으로 슬롯의 개수
		private float _slotWidthGap;																				// 슬롯 사이의 Width 간격
		private float _slotHeightGap;																				// 슬롯 사이의 Height 간격
		private float _screenWidthGap;																				// 윈도우 상단으로 부터 Width 간격
		private float _screenHeightGap;																				// 윈도우 상단으로 부터 Height 간격

		public string _slotPrefabPath;																				// slot prefab path
		public float _slotWidth;																					// 슬롯 크기의 폭
		public float _slotHeight;																					// 슬롯 크기의 높이

		public string _backgroundPath;																				// 인벤토리 배경 이미지

		public UIInventoryInfo(
			int inventoryIndexOfFirstSlot,
			int slotTotalCount,
			int slotWidthCount,
			float slotWidthGap,
			float slotHeightGap,
			float screenWidthGap,
			float screenHeightGap,
			float slotWidth,
			float slotHeight,
			string backgroundPath
		)
		{
			// This overload has no prefab path and stores null for it.
			Initialize(inventoryIndexOfFirstSlot, slotTotalCount, slotWidthCount, slotWidthGap, slotHeightGap, screenWidthGap, screenHeightGap, null, slotWidth, slotHeight, backgroundPath);
		}

		public UIInventoryInfo(
			int inventoryIndexOfFirstSlot,
			int slotTotalCount,
			int slotWidthCount,
			float slotWidthGap,
			float slotHeightGap,
			float screenWidthGap,
			float screenHeightGap,
			string slotPrefabPath,
			float slotWidth,
			float slotHeight,
			string backgroundPath
		)
		{
			Initialize(inventoryIndexOfFirstSlot, slotTotalCount, slotWidthCount, slotWidthGap, slotHeightGap, screenWidthGap, screenHeightGap, slotPrefabPath, slotWidth, slotHeight, backgroundPath);
		}

		public int InventoryIndexOfFirstSlot
		{
			get
			{
				return _inventoryIndexOfFirstSlot;
			}
		}

		public int SlotTotalCount
		{
			get
			{
				return _slotTotalCount;
			}
		}

		public int SlotWidthCount
		{
			get
			{
				return _slotWidthCount;
			}
		}

		public float SlotWidthGap
		{
			get
			{
				return _slotWidthGap;
			}
		}

		public float SlotHeightGap
		{
			get
			{
				return _slotHeightGap;
			}
		}

		public float ScreenWidthGap
		{
			get
			{
				return _screenWidthGap;
			}
		}

		public float ScreenHeightGap
		{
			get
			{
				return _screenHeightGap;
			}
		}

		public string SlotPrefabPath
		{
			get
			{
				return _slotPrefabPath;
			}
		}

		public float SlotWidth
		{
			get
			{
				return _slotWidth;
			}
		}

		public float SlotHeight
		{
			get
			{
				return _slotHeight;
			}
		}

		/// <summary>
		/// Public, so a caller can reinitialize an existing instance; every field is overwritten,
		/// including the public ones.
		/// </summary>
		public void Initialize(
			int inventoryIndexOfFirstSlot,
			int slotTotalCount,
			int slotWidthCount,
			float slotWidthGap,
			float slotHeightGap,
			float screenWidthGap,
			float screenHeightGap,
			string slotPrefabPath,
			float slotWidth,
			float slotHeight,
			string backgroundPath
		)
		{
			_inventoryIndexOfFirstSlot	= inventoryIndexOfFirstSlot;
			_slotTotalCount				= slotTotalCount;
			_slotWidthCount				= slotWidthCount;
			_slotWidthGap				= slotWidthGap;
			_slotHeightGap				= slotHeightGap;
			_screenWidthGap				= screenWidthGap;
			_screenHeightGap			= screenHeightGap;

			_slotPrefabPath				= slotPrefabPath;
			_slotWidth					= slotWidth;
			_slotHeight					= slotHeight;

			_backgroundPath				= backgroundPath;
		}

		// datatable의 "item_img_key"에 따른 itemCode 별 image path를 가져온다.
		static public string GetItemImagePath(int itemCode)
		{
			// Prefixes "UI/Textures/" to the string stored in "item_img_key", so a stored value X
			// yields "UI/Textures/X".
			string itemImagePath = "UI/Textures/" + (string)DataTable.Instance.GetData(itemCode, "item_img_key");

			return itemImagePath;
		}

		// itemUI item grade 별 item name color를 반환한다.
		static public Color GetItemNameColor(int itemGrade)
		{
			// Black is returned for any grade other than 1–5, including 0 and 6. This palette
			// differs from UIConst's grade colors from grade 2 on. The three-argument Color
			// constructor sets alpha to 1.
			Color itemNameColor = new Color(0.0f, 0.0f, 0.0f);

			switch(itemGrade)
			{
				case 1:
					itemNameColor = new Color(194.0f/255.0f, 228.0f/255.0f, 240.0f/255.0f);
					break;
				case 2:
					itemNameColor = new Color(90.0f/255.0f, 230.0f/255.0f, 70.0f/255.0f);
					break;
				case 3:
					itemNameColor = new Color(13.0f/255.0f, 155.0f/255.0f, 255.0f/255.0f);
					break;
				case 4:
					itemNameColor = new Color(237.0f/255.0f, 133.0f/255.0f, 70.0f/255.0f);
					break;
				case 5:
					itemNameColor = new Color(198.0f/255.0f, 98.0f/255.0f, 255.0f/255.0f);
					break;
			}

			return itemNameColor;
		}
	}
}
