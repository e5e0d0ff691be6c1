/*
 * Holds shared constants and small value holders for a rune system: local positions for twelve UI
 * slots, page and slot-count limits, shape index strings, bundles of UI elements for menu buttons,
 * items and compose slots, and two comparers. The structs only store what their constructors
 * receive. The only logic is the list copy in RuneShapeSlotInfo and the two Compare methods, which
 * sort design entries by order and equip values by value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RuneConstant
{
    #region RuneConstantValue
    public class RuneConstantValue
    {
        public const float UIRuneCollisionRadius = 40.0f;

        /// <summary>
        /// Twelve positions in four rows of three, which matches _RuneMaxSlotCount. Rows alternate
        /// between x offsets (-101, -20, 61) and (-61.5, 19.5, 100.5), so each row is shifted right
        /// by 39.5 from the row above. The rows step down by roughly 68 to 70 in y.
        /// </summary>
        public static readonly Vector2[] _SlotLocalPosArray =
        {
            new Vector2(-101.0f, 101.0f),   new Vector2(-20.0f,  101.0f),   new Vector2(61.0f,  101.0f)
            , new Vector2(-61.5f, 33.0f),     new Vector2(19.5f,  33.0f),     new Vector2(100.5f,  33.0f)
            , new Vector2(-101.0f, -35.0f),   new Vector2(-20.0f,  -35.0f),   new Vector2(61.0f,  -35.0f)
            , new Vector2(-61.5f, -103.0f),   new Vector2(19.5f,  -103.0f),   new Vector2(100.5f,  -103.0f)
        };
    }
    #endregion

    #region RuneShopItemInfo  
    // 메뉴 버튼
    public struct RuneMenuInfo
    {
        public PackedSprite _imgMenu;
        public SpriteText _btnMenuText;

        public RuneMenuInfo(PackedSprite imgMenu, SpriteText btnMenuText)
        {
            _imgMenu = imgMenu;
            _btnMenuText = btnMenuText;
        }
    }

    // 메뉴 룬 아이템
    public struct RuneItemInfo
    {
        public SimpleSprite _imgItem;
        public PackedSprite _imgItemGrade;

        public RuneItemInfo(SimpleSprite imgItem, PackedSprite imgItemGrade)
        {
            _imgItem = imgItem;
            _imgItemGrade = imgItemGrade;
        }
    }

    // 슬롯
    public struct RuneSlotInfo
    {
        public int _code;
        public int _slotCount;
        public int _needLevel;
        public int _unLockPriceHeroCoin;

        /// <summary>
        /// The slot count, required level and hero-coin unlock price are stored exactly as given,
        /// with no range checks against the slot limits below.
        /// </summary>
        public RuneSlotInfo(int code, int slotCount, int needLevel, int unLockPriceHeroCoin)
        {
            _code = code;
            _slotCount = slotCount;
            _needLevel = needLevel;
            _unLockPriceHeroCoin = unLockPriceHeroCoin;
        }
    }

    #endregion

    public struct RuneCommonInfo
    {
        // 한 세트 페이지 (1 ~ 3)
        public static readonly int _RuneMinPage = 1;
        public static readonly int _RuneMaxPage = 3;

        // 룬 슬롯 최소, 최대
        public static readonly int _RuneMinSlotCount = 1;
        public static readonly int _RuneMaxSlotCount = 12;

        // 조합 슬롯 최대
        public static readonly int _RuneComposeSlotCount = 4;

        // 인벤 슬롯 최대
        public static readonly int _RuneInvenSlotCount = 16;

        // 페이지당 보유할 수 있는 인벤 슬롯 최대
        public static readonly int _RuneInvenSlotPageMaxCount = 10;

        // 도형 인덱스들
        public static readonly string[] _RuneShapeIndexs =
        {
            "(0)", "(0,1)", "(0,3)",            // 0 ( 1 자 )
            "(1,3)", "(1,3,7)", "(1,2,3)", "(0,1,4)", "(0,3,6)", "(2,3,4)",    // 2 ( ㄱ 자 ) - transform sprite sheet (0, 3, 6)  
            "(0,3,4)", "(0,3,7)", "(0,1,2)", "(1,3,6)", "(1,3,4)", "(0,1,3)"   // 3 ( 삼각형 ) - transform sprite sheet (0,1,3,4)
        };
    }

    // 도형들이 가지고 있는 슬롯 인덱스들 
    public struct RuneShapeSlotInfo
    {
        // value
        private List<int> _runeShapeIndexList;

        #region 생성자 및 초기화

        // 생성자
        public RuneShapeSlotInfo(List<int> runeShapeIndexList)
        {
            // 초기화
            _runeShapeIndexList = new List<int>();

            // 리스트에 얻은 객체 추가
            _runeShapeIndexList.AddRange(runeShapeIndexList.ToArray());
        }

        #endregion

        // list -> array
        public int[] GetRuneShapeIndexs()
        {
            // Returns a fresh array, so callers cannot change the stored list through it.
            if (_runeShapeIndexList != null)
                return _runeShapeIndexList.ToArray();

            // Only reached for a default-constructed struct, since the constructor always creates
            // the list.
            return null;
        }
    }

    public struct RuneColorInfo
    {
        public static readonly Color _colorRuneSelect = Color.white;
        public static readonly Color _colorRuneUnSelect = Color.white;
    }

    #region 룬 조합 슬롯

    public struct RuneComposeSlotInfo
    {
        public UIButton _btnPlus;   // 열려진 슬롯일때
        public UIButton _btnChange; // 룬이 장착되어 있을때
        public UIButton _btnRandom; // 룬을 조합할 수 있는 상태일때
        
        public RuneComposeSlotInfo(UIButton btnPlus, UIButton btnChange, UIButton btnRandom)
        {
            _btnPlus = btnPlus;
            _btnChange = btnChange;
            _btnRandom = btnRandom;
        }
    }

    #endregion

    // 룬 제작 슬롯 정보
    public struct RuneDesignItemGroupInfo
    {
        public int _code;
        public int _order;
        public int _craftAble;  // 1, 0

        public RuneDesignItemGroupInfo(int code, int order, int craftAble)
        {
            _code = code;
            _order = order;
            _craftAble = craftAble;
        }
    }

    /// <summary>
    /// Sorts ascending by _order alone; _code and _craftAble play no part. For example, orders 3,
    /// 1, 2 come out as 1, 2, 3. Entries with equal orders compare as 0, so their relative order
    /// after List.Sort is not guaranteed.
    /// </summary>
    public class RuneDesignSortUpComparer : IComparer<RuneDesignItemGroupInfo>
    {
        public int Compare(RuneDesignItemGroupInfo x, RuneDesignItemGroupInfo y)
        {
            RuneDesignItemGroupInfo a = x;
            RuneDesignItemGroupInfo b = y;

            // Sorts ascending by _order; equal orders give 0.
            if (a._order < b._order)
                return -1;

            // Reached only when a's order is not below b's, so this separates the greater case
            // from the equal case.
            if (b._order < a._order)
                return 1;

            return 0;
        }
    }

    /// <summary>
    /// Plain holder for one equip value: the buff code, the option text, the value type and the
    /// numeric value.
    /// </summary>
    public class RuneEquipValue
    {
        public int  _optionBuffCode;
        public int  _ValueType;
        public float _value;
        public string _option;
        public string _Name;
        /// <summary>
        /// The parameter order (name, buff code, option, value type, value) differs from the field
        /// order above, so callers must follow this signature.
        /// </summary>
        public RuneEquipValue(string name, int optionBuffCode, string option, int valueType, float value)
        {
            _Name = name;
            _optionBuffCode = optionBuffCode;
            _option = option;
            _ValueType = valueType;
            _value = value;
        }
    }

    /// <summary>
    /// Sorts equip values ascending by _value. For example, 0.5, 2.0, 1.0 become 0.5, 1.0, 2.0.
    /// </summary>
    public class RuneValueSortComparer : IComparer<RuneEquipValue>
    {

        // 오름차순
        public int Compare(RuneEquipValue x, RuneEquipValue y)
        {
            float first  = x._value;
            float second = y._value;

            // If either value is NaN, both comparisons are false and the method returns 1, even
            // when both values are NaN.
            if (first < second)
                return -1;
            else if (first == second)
                return 0;
            else
                return 1;
        }
    }

}
