/*
 * Keeps the client's rune state in one singleton: the player's own rune inventory, other players'
 * inventories, page and slot unlock tables, shape cell layouts, a per-rank rune catalogue,
 * selected design scrolls and "new rune" badges. The constructor builds the lookup tables from the
 * data table once, and later queries read them. Server payloads go through SetRuneInfoParse and
 * GetParseData into the inventory and the badge map. Stat queries chain GetEquipedRuneValue,
 * GetEquipedRuneStatus and GetRuneStatConversionValues, and a page bonus applies when equipped
 * shapes fill a page. The remaining members drive UI state, a scale tween and drag-drop colliders.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;
using RuneDragDropState = RuneConstant.RuneDragDropState;

/// <summary>
/// 룬 매니저.
/// </summary>
public class RuneManager : SingletonBase<RuneManager>
{
	/// <summary>
	/// Builds three tables in order: shape layouts from the RuneCommonInfo strings, then per-page
	/// slot rows, then a catalogue of template runes grouped by rank. _useRuneMinLevel is filled
	/// from the slot table, so the slot table must be built first.
	/// </summary>
	private RuneManager()
	{
		_RuneInventory = new RuneInventory();
		_otherPlayerRuneInventory = new Dictionary<int, RuneInventory>(); //< 초기화
		_runeSlotTable = new Dictionary<int, List<RuneConstant.RuneSlotInfo>>();
		_runeShapeTable = new Dictionary<int, RuneConstant.RuneShapeSlotInfo>();
		_runeRankCodeTable = new Dictionary<RuneConstant.RuneRank, List<Rune>>();

		_RunePageUnlockedList = new List<int>(); //< 초기화

		_runeDesignTable = new Dictionary<RuneConstant.RuneDesignType, ItemBase>();

		_CurrentRunePage = RuneConstant.RuneCommonInfo._RuneMinPage;

		//< 형태별 위치 배열
		var shapeIndexes = new List<int>();
		for (var i = 0; i < RuneConstant.RuneCommonInfo._RuneShapeIndexs.Length; i++)
		{
			var shapeCode = i + 1;

			// Splitting on '(' ',' ')' leaves empty pieces at the brackets. For example, "(1,2,3)"
			// gives ["", "1", "2", "3", ""], and after the empty check below that becomes cells 1,
			// 2, 3.
			var arrIndex = RuneConstant.RuneCommonInfo._RuneShapeIndexs[i].Split('(', ',', ')');
			for (var j = 0; j < arrIndex.Length; j++)
			{
				if (string.IsNullOrEmpty(arrIndex[j]))
					continue;

				shapeIndexes.Add(Convert.ToInt32(arrIndex[j]));
			}

			// Shape codes are 1-based positions in _RuneShapeIndexs, so index 0 becomes shape 1.
			if (_runeShapeTable.ContainsKey(shapeCode))
				continue;

			_runeShapeTable.Add(shapeCode, new RuneConstant.RuneShapeSlotInfo());
			_runeShapeTable[shapeCode] = new RuneConstant.RuneShapeSlotInfo(shapeIndexes);

			// The shared list is cleared only after a new shape is stored, ready for the next
			// string.
			shapeIndexes.Clear();
		}

		//< 룬 슬롯 테이블
		var minPage = RuneConstant.RuneCommonInfo._RuneMinPage;
		var tableCodes = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.RuneSlot));
		for (var i = 0; i < tableCodes.Count; i++)
		{
			var code = tableCodes[i];
			var slotCount = (int)OBTARIX.DataTable.Instance.GetData(tableCodes[i], "slot_count");
			var needLevel = (int)OBTARIX.DataTable.Instance.GetData(tableCodes[i], "need_lv");
			var unlockPriceHeroCoin = (int)OBTARIX.DataTable.Instance.GetData(tableCodes[i], "unlock_price_herocoin");

			// Slot rows are split into pages in consecutive blocks of _RuneMaxSlotCount, in the
			// order GetCodes returns them. For example, with a max of 6, rows 0–5 go to the first
			// page and rows 6–11 to the next.
			if (i > 0 && (i % RuneConstant.RuneCommonInfo._RuneMaxSlotCount) == 0)
				minPage++;

			if (!_runeSlotTable.ContainsKey(minPage))
				_runeSlotTable.Add(minPage, new List<RuneConstant.RuneSlotInfo>());

			_runeSlotTable[minPage].Add(new RuneConstant.RuneSlotInfo(code, slotCount, needLevel, unlockPriceHeroCoin));
		}

		// One entry per page, read by GetPageNeedMinLevel as _useRuneMinLevel[page - 1]. Each
		// entry is the need level of that page's first slot row.
		_useRuneMinLevel = new int[_runeSlotTable.Keys.Count];

		// This reads keys 1..N, so it expects the pages to be numbered from 1 with no gaps.
		for (var i = 0; i < _runeSlotTable.Keys.Count; i++)
			_useRuneMinLevel[i] = _runeSlotTable[i + 1][0]._needLevel;

		//< 룬 테이블 정보 파싱
		var runeTableInfos = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Rune));
		for (var i = 0; i < runeTableInfos.Count; i++)
		{
			var param = new RuneTableInfo(runeTableInfos[i]);

			var rankType = param.GetRank();
			var shapeType = param.GetShapeType();
			var optionCode = param.GetOptionCode();
			var optionImage = param.GetOptionImageKey();
			var rankTypeEnum = (RuneConstant.RuneRank)rankType;

			if (_runeRankCodeTable.ContainsKey(rankTypeEnum) == false)
				_runeRankCodeTable.Add(rankTypeEnum, new List<Rune>());

			// Each catalogue entry is a template Rune with sequence 0, one per rune table code.
			// GetRandomRune picks from these lists.
			_runeRankCodeTable[rankTypeEnum].Add(new Rune(0, runeTableInfos[i], 0, 0));
		}
	}

	/// <summary>
	/// 현재 액션을 수행 중인 룬.
	/// </summary>
	public UIRune _CurActionRune { get; set; }

	/// <summary>
	/// 룬 - 내 인벤토리
	/// </summary>
	public RuneInventory _RuneInventory { get; protected set; }

	/// <summary>
	/// 룬 슬롯 테이블
	/// </summary>
	private Dictionary<int, List<RuneConstant.RuneSlotInfo>> _runeSlotTable;

	// 룬 - 형태별 위치
	private Dictionary<int, RuneConstant.RuneShapeSlotInfo> _runeShapeTable;

	/// <summary>
	/// 현재 룬 페이지.
	/// </summary>
	public int _CurrentRunePage { get; protected set; }

	/// <summary>
	/// 슬롯 언락 - 룬
	/// </summary>
	public List<int> _RunePageUnlockedList { get; protected set; }

	/// <summary>
	/// 다른 플레이어 룬리스트
	/// </summary>
	public Dictionary<int, RuneInventory> _otherPlayerRuneInventory { get; protected set; }

	/// <summary>
	/// 룬 순번 - 아이템
	/// </summary>
	private int _itemRuneNumber;

	/// <summary>
	/// Every read of the getter increments the counter before returning it, so the first read
	/// returns 1 and the next returns 2. Reading it for display therefore also uses up a number.
	/// The setter ignores its value.
	/// </summary>
	public int _ItemRuneNumber
	{
		get { return ++_itemRuneNumber; }
		private set { }
	}

	/// <summary>
	/// 룬 랭크별 코드
	/// </summary>
	private Dictionary<RuneConstant.RuneRank, List<Rune>> _runeRankCodeTable;

	/// <summary>
	/// 룬 - 디자인 리스트
	/// </summary>
	private Dictionary<RuneConstant.RuneDesignType, ItemBase> _runeDesignTable;
	#region 합성 기능
	// 합성에 필요한 최소 페이지별 레벨
	private int[] _useRuneMinLevel;

	// 합성 결과 룬 코드
	private Rune _resultRune;

	// 합성 결과 디자인 스크롤 번호
	private int _resultDesignScrollSerial;
	#endregion

	public RuneConstant.RuneDesignType _runeDesignType { get; private set; }

	public RuneConstant.RuneMovingType _runeMoveType { get; private set; }

	public RuneConstant.RuneStateType _runeStateType { get; private set; }

	public RuneConstant.RuneRank _runeRankType { get; private set; }

	public bool IsTouchInventoryRune;

	public bool IsTouchEquippedRune;

	/// <summary>
	/// 룬 - 디자인 타입을 설정
	/// </summary>
	/// <param name="runeDesignType"></param>
	public void SetRuneDesignType(RuneConstant.RuneDesignType runeDesignType)
	{
		_runeDesignType = runeDesignType;
	}

	/// <summary>
	/// tableCode로 유저 인벤토리 먼저 찾고 없으면 장착 인벤토리에서 룬 요소 가져오기.
	/// </summary>
	/// <param name="tableCode"></param>
	/// <returns></returns>
	public Rune GetRuneByTableCode(int tableCode)
	{
		Rune rune = null;

		var inventory = GetRuneList(CharacterManager.Instance._HeroSeq);
		if (inventory != null)
		{
			var equipInven = inventory.GetEquipInventoryRuneList();
			rune = equipInven.Find(x => x.GetTableInfo().GetTableCode() == tableCode);
			if (rune != null)
				return rune;

			var normalInven = inventory.GetInventoryRuneList();
			rune = normalInven.Find(x => x.GetTableInfo().GetTableCode() == tableCode);
			if (rune != null)
				return rune;
		}

		return rune;
	}

	/// <summary>
	/// index로 유저 인벤토리 먼저 찾고 없으면 장착 인벤토리에서 룬 요소 가져오기.
	/// </summary>
	/// <param name="runeSeq"></param>
	/// <returns></returns>
	public Rune GetRuneByIndex(int runeSeq)
	{
		Rune rune = null;

		var inventory = GetRuneList(CharacterManager.Instance._HeroSeq);
		if (inventory != null)
		{
			var equipInven = inventory.GetEquipInventoryRuneList();
			rune = equipInven.Find(x => x._Sequence == runeSeq);
			if (rune != null)
				return rune;

			var normalInven = inventory.GetInventoryRuneList();
			rune = normalInven.Find(x => x._Sequence == runeSeq);
			if (rune != null)
				return rune;
		}

		return rune;
	}

	/// <summary>
	/// 룬 획득 체크를 위해 나의 인벤 데이터를 최신으로 업데이트
	/// </summary>
	public List<Rune> _oldRuneList =new List<Rune>();
	/// <summary>
	/// Takes a snapshot that IsGetNewRune later compares against. Only unequipped inventory runes
	/// are captured, because GetAllRunesFromMyInven reads only that list.
	/// </summary>
	public void CaptuerMyRuneList()
	{
		_oldRuneList = GetAllRunesFromMyInven();
	}

	/// <summary>
	/// 인벤토리 룬을 하나의 리스트로 반환
	/// </summary>
	/// <returns></returns>
	public List<Rune> GetAllRunesFromMyInven()
	{
		var runeLsit = new List<Rune>();

		var inventory = GetRuneList(CharacterManager.Instance._HeroSeq);
		if (inventory == null)
			return runeLsit;

		var normalInven = inventory.GetInventoryRuneList();
		if (normalInven != null)
			normalInven.ForEach(x => { runeLsit.Add(x); });

		return runeLsit;
	}

	/// <summary>
	/// Uses LINQ Except with Rune's own equality, so a rune counts as new only if it is not equal
	/// to any rune in the last capture. Equipped runes are never compared.
	/// </summary>
	public bool IsGetNewRune()
	{
		var allRunes = GetAllRunesFromMyInven();
		var diffRunes = allRunes.Except(_oldRuneList);
		return diffRunes.Any();
	}

	/// <summary>
	/// 옵션 status 코드 리스트
	/// </summary>
	private StringBuilder _builder = new StringBuilder();

	/// <summary>
	/// Returns one status_code per option table row in table order, with duplicates kept.
	/// </summary>
	public List<int> GetStatusCodes()
	{
		var statusCodes = new List<int>();
		var optionCodes = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Option));
		for (var i = 0; i < optionCodes.Count; i++)
		{
			statusCodes.Add((int)OBTARIX.DataTable.Instance.GetData(optionCodes[i], "status_code"));
		}
		return statusCodes;
	}

	/// <summary>
	/// 룬 테이블 코드 유효한지 체크.
	/// </summary>
	/// <param name="tableCode">Table code.</param>
	public bool IsValidateRuneTableCode(int tableCode)
	{
		var runeTables = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.Rune));
		if (runeTables == null)
			return false;

		for (var i = 0; i < runeTables.Count; i++)
		{
			var itemCode = runeTables[i];
			if (itemCode == tableCode)
				return true;
		}
		return false;
	}

	/// <summary>
	/// tableCode로 룬의 랭크 가져오기.
	/// </summary>
	/// <param name="tableCode"></param>
	/// <returns></returns>
	public RuneConstant.RuneRank GetRuneRank(int tableCode)
	{
		var runeRank = RuneConstant.RuneRank.D;

		if (OBTARIX.DataTable.Instance.HasData(tableCode, "rank_type"))
		{
			var tempRank = (int)OBTARIX.DataTable.Instance.GetData(tableCode, "rank_type");
			runeRank = (RuneConstant.RuneRank)tempRank;
		}

		return runeRank;
	}

	/// <summary>
	/// 랭크에 해당하는 룬 중에 랜덤으로 코드 가져오기.
	/// </summary>
	/// <param name="runeRank"></param>
	/// <returns></returns>
	public Rune GetRandomRune(RuneConstant.RuneRank runeRank)
	{
		var shapeTypeRatios = 0;
		var changeRuneRank = RuneConstant.RuneRank.D;

		switch (runeRank)
		{
			case RuneConstant.RuneRank.D:
				shapeTypeRatios = 1;
				changeRuneRank = RuneConstant.RuneRank.C;
				break;
			case RuneConstant.RuneRank.C:
				shapeTypeRatios = 2;
				changeRuneRank = RuneConstant.RuneRank.B;
				break;
			case RuneConstant.RuneRank.B:
				shapeTypeRatios = 2;
				changeRuneRank = RuneConstant.RuneRank.A;
				break;
			case RuneConstant.RuneRank.A:
				shapeTypeRatios = 14;
				changeRuneRank = RuneConstant.RuneRank.S;
				break;
			case RuneConstant.RuneRank.S:
				shapeTypeRatios = 14;
				changeRuneRank = RuneConstant.RuneRank.SS;
				break;
			case RuneConstant.RuneRank.SS:
				shapeTypeRatios = 14;
				changeRuneRank = RuneConstant.RuneRank.SSS;
				break;
			case RuneConstant.RuneRank.SSS:
				shapeTypeRatios = 14;
				changeRuneRank = RuneConstant.RuneRank.SSS;
				break;
		}

		if (_runeRankCodeTable.ContainsKey(changeRuneRank))
		{
			var refineRunes = new List<Rune>();

			var runes = _runeRankCodeTable[changeRuneRank];
			for (var i = 0; i < runes.Count; i++)
			{
				if (runes[i].GetTableInfo().GetShapeType() == shapeTypeRatios)
					refineRunes.Add(runes[i]);
			}

			// The random index is drawn from the template runes of that rank whose shape type
			// equals shapeTypeRatios.
			return refineRunes[GameUtil.GetRandomRange(0, refineRunes.Count)];
		}

		return null;
	}

	/// <summary>
	/// Holds the last compose result until it is replaced. GetComposeResultRune returns this same
	/// reference.
	/// </summary>
	public void SetComposeResultRune(Rune rune)
	{
		_resultRune = rune;
	}

	public Rune GetComposeResultRune()
	{
		return _resultRune;
	}

	/// <summary>
	/// 해당 페이지 슬롯을 개방하려면 페이지별 최소 레벨이 필요한지 반환.
	/// </summary>
	/// <param name="currentPage"></param>
	/// <returns></returns>
	public int GetPageNeedMinLevel(int currentPage)
	{
		var nMinLevel = 0;
		if (currentPage >= RuneConstant.RuneCommonInfo._RuneMinPage && currentPage <= RuneConstant.RuneCommonInfo._RuneMaxPage)
			nMinLevel = _useRuneMinLevel[currentPage - 1];
		else
			nMinLevel = _useRuneMinLevel[_CurrentRunePage - 1];

		return nMinLevel;
	}

	/// <summary>
	/// 형태별 위치 배열 반환.
	/// </summary>
	/// <param name="shapeType">Shape type.</param>
	public int[] GetRuneShapeIndexs(int shapeType)
	{
		if (_runeShapeTable.ContainsKey(shapeType))
			return _runeShapeTable[shapeType].GetRuneShapeIndexs();

		return null;
	}

	/// <summary>
	/// 현재 룬 페이지 설정.
	/// </summary>
	/// <param name="currentRunePage">현재 룬 페이지.</param>
	public void SetRunePage(int currentRunePage)
	{
		_CurrentRunePage = currentRunePage;
	}

	/// <summary>
	/// 룬 슬롯 언락되어 있는지 설정.
	/// </summary>
	/// <param name="runePageUnlocked">Rune page unlocked.</param>
	public void SetRunePageUnLocked(string runePageUnlocked)
	{
		_RunePageUnlockedList.Clear(); //< 혹시 모르니 맨 처음에 clear 해준다

		var keys = runePageUnlocked.Split(',');
		for (var i = 0; i < keys.Length; i++)
			_RunePageUnlockedList.Add(Convert.ToInt32(keys[i]));
	}

	/// <summary>
	/// 룬 슬롯 언락 조건 레벨 체크-ㅅ.
	/// </summary>
	/// <returns><c>true</c>if evolveLevel .</returns>
	/// <param name="runeCurrentPage">Rune current page.</param>
	public bool IsRunePageUnlock(int runeCurrentPage)
	{
		var result = false;

		if (runeCurrentPage > RuneConstant.RuneCommonInfo._RuneMinPage)
		{
			var runeSlotInfos = _runeSlotTable[runeCurrentPage];

			if (CharacterManager.Instance._Hero._Info._Levels[0]._Value >= runeSlotInfos[0]._needLevel)
				result = true;
		}

		return result;
	}

	/// <summary>
	/// Returns 0 for _RuneMinPage and below; otherwise returns the need level of the page's first
	/// slot row.
	/// </summary>
	public int GetPageUnLockNeedLevel(int runeCurrentPage)
	{
		var level = 0;
		if (runeCurrentPage > RuneConstant.RuneCommonInfo._RuneMinPage)
		{
			var runeSlotInfos = _runeSlotTable[runeCurrentPage];
			level = runeSlotInfos[0]._needLevel;
		}

		return level;
	}

	/// <summary>
	/// Defaults to level 1 when no row matches. There is no break, so if several rows have
	/// _slotCount equal to slotIndex + 1, the last one wins.
	/// </summary>
	public int GetSlotUnLockNeedLevel(int page, int slotIndex)
	{
		var level = 1;
		var runeSlotInfos = _runeSlotTable[page];

		for (var i = 0; i < runeSlotInfos.Count; i++)
		{
			if (runeSlotInfos[i]._slotCount != slotIndex + 1)
				continue;

			level = runeSlotInfos[i]._needLevel;
		}

		return level;
	}

	/// <summary>
	/// 현재 페이지를 잠금해제 하는데 필요한 금액을 구한다.
	/// </summary>
	public int GetUnLockNeedHeroCoin(int runeCurrentPage)
	{
		//< 보유한 페이지일 경우 오픈 비용을 돌려줄 필요가 없다.
		var needHeroCoin = 0;

		if (runeCurrentPage > RuneConstant.RuneCommonInfo._RuneMinPage)
		{
			var runeSlotInfos = _runeSlotTable[runeCurrentPage];
			for (var i = 0; i < runeSlotInfos.Count; i++)
			{
				if (runeSlotInfos[i]._unLockPriceHeroCoin > 0)
				{
					needHeroCoin = runeSlotInfos[i]._unLockPriceHeroCoin;
					break;
				}
			}
		}

		return needHeroCoin;
	}

	/// <summary>
	/// 룬 페이지번호 구하기
	/// </summary>
	/// <param name="slotIndex"></param>
	/// <returns></returns>
	public int GetRunePageNumber(int slotIndex)
	{
		var keys = new Int32[_runeSlotTable.Keys.Count];
		_runeSlotTable.Keys.CopyTo(keys, 0);
		for (var i = 0; i < keys.Length; i++)
		{
			var key = keys[i];
			var runeSlotInfo = _runeSlotTable[key];
			if (runeSlotInfo.Exists(x => x._slotCount - 1 == slotIndex))
				return key;
		}

		return -1;
	}

	/// <summary>
	/// 룬 페이지 구매 유무 확인
	/// </summary>
	/// <param name="currentPage"></param>
	/// <returns></returns>
	public bool IsRunePageBuy(int currentPage)
	{
		if (_runeSlotTable.ContainsKey(currentPage) == false)
			return false;

		if (currentPage == 1)
			return true;

		var slotData = _runeSlotTable[currentPage];

		for (var index = 0; index < _RunePageUnlockedList.Count; index++)
		{
			if (_runeSlotTable[currentPage][0]._code == _RunePageUnlockedList[index])
				return true;
		}

		return false;
	}

	/// <summary>
	/// 다른 플레이어 룬 모두 제거
	/// </summary>
	public void ClearOtherPlayerRune()
	{
		if (_otherPlayerRuneInventory != null)
			_otherPlayerRuneInventory.Clear();
	}

	/// <summary>
	/// 해당 캐릭터 룬 반환.
	/// </summary>
	/// <param name="characterSeq"></param>
	/// <returns></returns>
	public RuneInventory GetRuneList(int characterSeq)
	{
		if (characterSeq == CharacterManager.Instance._HeroSeq)
			return _RuneInventory;

		if (_otherPlayerRuneInventory.ContainsKey(characterSeq))
			return _otherPlayerRuneInventory[characterSeq];

		return null;
	}

	/// <summary>
	/// 인벤토리에 룬 칸에 여유가 있는지 체크.
	/// </summary>
	/// <param name="runeRank"></param>
	/// <param name="needPlaceCount"></param>
	/// <returns></returns>
	public bool IsEnoughRuneInven(RuneConstant.RuneRank runeRank, int needPlaceCount)
	{
		// 인벤토리에 등급이 없으면 리턴
		if (_RuneInventory.IsContainsRank(runeRank) == false)
			return true;

		// 인벤토리 룬 리스트
		var inventoryRuneList = _RuneInventory.GetInventoryRuneList(runeRank);

		// 갯수
		var inventoryRuneListCount = inventoryRuneList.Count;

		// 0개 이하면 리턴
		if (inventoryRuneListCount <= 0)
			return true;

		// 최대 갯수(칸 * 페이지)
		var maxCount = RuneConstant.RuneCommonInfo._RuneInvenSlotCount *
					   RuneConstant.RuneCommonInfo._RuneInvenSlotPageMaxCount;

		// 아직 칸이 남아있음.
		var totalCount = inventoryRuneListCount + needPlaceCount;
		if (totalCount <= maxCount)
			return true;

		return false;
	}

	/// <summary>
	/// 인벤에 있는 룬을 장착.
	/// </summary>
	/// <param name="page"></param>
	/// <param name="rune"></param>
	public void Equip(int page, Rune rune)
	{
		_RuneInventory.Equip(page, rune);
	}

	/// <summary>
	/// 장착된 룬 해제.
	/// </summary>
	/// <param name="rune"></param>
	public void UnEquip(int page, Rune rune)
	{
		_RuneInventory.UnEquip(page, rune);
	}

	/// <summary>
	/// Creates the other player's inventory the first time it is needed, then equips a copy built
	/// with new Rune(rune), so the caller's rune object is not stored.
	/// </summary>
	public void OtherEquip(int page, int charSeq, Rune rune)
	{
		if (!_otherPlayerRuneInventory.ContainsKey(charSeq))
			_otherPlayerRuneInventory.Add(charSeq, new RuneInventory());

		_otherPlayerRuneInventory[charSeq].Equip(page, new Rune(rune));
	}

	/// <summary>
	/// 다른 유저의 장착 룬 리스트 설정
	/// </summary>
	/// <param name="charSeq"></param>
	/// <param name="runeInventory"></param>
	public void OtherEquip(int charSeq, RuneInventory runeInventory)
	{
		// Any new inventory added here is replaced straight away by the line below. The net effect
		// is that charSeq maps to the given inventory object.
		if (!_otherPlayerRuneInventory.ContainsKey(charSeq))
			_otherPlayerRuneInventory.Add(charSeq, new RuneInventory());

		_otherPlayerRuneInventory[charSeq] = runeInventory;
	}

	/// <summary>
	/// 장착 가능한 슬롯 체크
	/// </summary>
	/// <param name="index"></param>
	/// <returns></returns>
	public bool IsEquipPossible(int index)
	{
		var result = false;

		// 현재 페이지 슬롯
		var slotIndex = index + 1;
		if (slotIndex < RuneConstant.RuneCommonInfo._RuneMinSlotCount
			|| slotIndex > RuneConstant.RuneCommonInfo._RuneMaxSlotCount)
		{
			return result;
		}

		var runeSlotInfos = _runeSlotTable[_CurrentRunePage];
		for (var i = 0; i < runeSlotInfos.Count; i++)
		{
			var information = i + 1;

			if (information != slotIndex)
				continue;

			if (CharacterManager.Instance._Hero._Info.GetLevel(LevelType.Normal) >= runeSlotInfos[i]._needLevel)
			{
				result = true;
				break;
			}
		}

		return result;
	}

	/// <summary>
	/// 디자인 스크롤을 타입에 따라 가져옴.
	/// </summary>
	/// <param name="runeDesignType"></param>
	/// <returns></returns>
	public List<ItemTableInfo> GetDesignScrollList(RuneConstant.RuneDesignType runeDesignType)
	{
		var craftType = 0;
		switch (runeDesignType)
		{
			case RuneConstant.RuneDesignType.DesignAdvancement:
				craftType = 5;
				break;
			case RuneConstant.RuneDesignType.DesignOption:
				craftType = 6;
				break;
			case RuneConstant.RuneDesignType.DesignShape:
				craftType = 7;
				break;
		}

		//< 재료 그룹 슬롯 리스트 초기화
		var groupRuneCraftTableCodes = OBTARIX.DataTable.Instance.GetCodes(GameUtil.GetCategoryCode(Constants.CodeTableCategory.EquipSet), 10);
		var runeDesignItemGroupInfoList = new List<RuneConstant.RuneDesignItemGroupInfo>();
		for (var i = 0; i < groupRuneCraftTableCodes.Count; i++)
		{
			var sortType = (int)OBTARIX.DataTable.Instance.GetData(groupRuneCraftTableCodes[i], "sort_type");
			if (sortType == craftType)
			{
				var order = (int)OBTARIX.DataTable.Instance.GetData(groupRuneCraftTableCodes[i], "order");
				var craftAble = (int)OBTARIX.DataTable.Instance.GetData(groupRuneCraftTableCodes[i], "craft_able");
				runeDesignItemGroupInfoList.Add(new RuneConstant.RuneDesignItemGroupInfo(groupRuneCraftTableCodes[i], order, craftAble));
			}
		}

		// Groups are ordered by RuneDesignSortUpComparer before their items are read, so the
		// results follow that order.
		runeDesignItemGroupInfoList.Sort(new RuneConstant.RuneDesignSortUpComparer());

		// 최종 룬 가격표
		var results = new List<ItemTableInfo>();
		var stringBuilder = new StringBuilder();

		for (var i = 0; i < runeDesignItemGroupInfoList.Count; i++)
		{
			var max = 10;
			// Reads columns item1_code to item10_code of each group. A code of 0 means an empty
			// column and is skipped, and only groups whose craft_able equals
			// RuneDesignCraftAble.True add items.
			for (var conut = 0; conut < max; conut++)
			{
				stringBuilder.Append("item");
				stringBuilder.Append((conut + 1));
				stringBuilder.Append("_code");

				var item = (int)OBTARIX.DataTable.Instance.GetData(runeDesignItemGroupInfoList[i]._code, stringBuilder.ToString());
				if (item != 0)
				{
					var craftAble = runeDesignItemGroupInfoList[i]._craftAble;
					if (craftAble == (int)RuneConstant.RuneDesignCraftAble.True)
						results.Add(new ItemTableInfo(item));
				}

				// Resets the shared builder so the next column name does not run on from the
				// previous one.
				stringBuilder.Length = 0;
			}
		}
		return results;
	}

	/// <summary>
	/// 장착 룬 리소스 삭제
	/// </summary>
	public void ClearEquipRune()
	{
		_RuneInventory.Release(RuneConstant.RuneInventoryType.EquipInventory);
	}

	/// <summary>
	/// 미장착 룬 리스트 삭제
	/// </summary>
	public void ClearUnEquipRune()
	{
		_RuneInventory.Release(RuneConstant.RuneInventoryType.Inventory);
	}

	/// <summary>
	/// 장착 룬 제거
	/// </summary>
	/// <param name="rune"></param>
	public void RemoveEquipRune(Rune rune)
	{
		_RuneInventory.Remove(RuneConstant.RuneInventoryType.EquipInventory, rune);
	}

	public void RemoveOtherEquipRunes(int charSeq)
	{
		if (_otherPlayerRuneInventory.ContainsKey(charSeq))
			_otherPlayerRuneInventory.Remove(charSeq);
	}

	/// <summary>
	/// 장착하지 않은 룬(인벤토리) 제거
	/// </summary>
	/// <param name="rune"></param>
	public void RemoveUnEquipRune(Rune rune)
	{
		_RuneInventory.Remove(RuneConstant.RuneInventoryType.Inventory, rune);
	}

	/// <summary>
	/// 보너스 체크
	/// </summary>
	public bool IsBonus(int page)
	{
		return IsBonus(CharacterManager.Instance._HeroSeq, page);
	}

	/// <summary>
	/// A page earns the bonus when the cell counts of its equipped runes' shapes add up to at least
	/// _RuneMaxSlotCount. For example, with a max of 6, three runes of two cells each give 6, which
	/// qualifies.
	/// </summary>
	private bool IsBonus(int characterSeq, int page)
	{
		var inventory = GetRuneList(characterSeq);
		if (inventory == null || inventory.IsContainsPage(page) == false)
			return false;

		var equipRuneList = inventory.GetEquipInventoryRuneList(page);

		if (equipRuneList.Count <= 0)
			return false;

		var totalBonusCount = 0;

		for (var i = 0; i < equipRuneList.Count; i++)
		{
			totalBonusCount += RuneIndexCount(equipRuneList[i].GetTableInfo().GetShapeType());
		}

		if (totalBonusCount < RuneConstant.RuneCommonInfo._RuneMaxSlotCount)
			return false;

		return true;
	}

	/// <summary>
	/// index에 해당하는 보너스값 가져옴.
	/// </summary>
	/// <param name="index"></param>
	public float GetBonusValueByIndex(int index)
	{
		// 800208001(번호가 1씩 증가)

		// + 보너스
		var minusIndex = index - 1;
		return (float)OBTARIX.DataTable.Instance.GetData(800208001 + minusIndex, "value");
	}

	/// <summary>
	/// 룬 개수
	/// </summary>
	/// <param name="shapeType"></param>
	/// <returns></returns>
	public int RuneIndexCount(int shapeType)
	{
		var indexs = GetRuneShapeIndexs(shapeType);
		return indexs.Length;
	}

	/// <summary>
	/// 룬 디자인 가져오기 검색
	/// </summary>
	/// <returns></returns>
	public ItemBase GetFindRuneDesign(int itemCode)
	{
		ItemBase result = null;

		var keys = new RuneConstant.RuneDesignType[_runeDesignTable.Keys.Count];
		_runeDesignTable.Keys.CopyTo(keys, 0);
		for (var i = 0; i < keys.Length; i++)
		{
			if (_runeDesignTable.ContainsKey(keys[i]) && _runeDesignTable[keys[i]] != null && _runeDesignTable[keys[i]]._ItemCode == itemCode)
				result = _runeDesignTable[keys[i]];
		}

		return result;
	}

	/// <summary>
	/// 모든 디자인 반환.
	/// </summary>
	/// <returns>The all rune design.</returns>
	public Dictionary<RuneConstant.RuneDesignType, ItemBase> GetAllRuneDesign()
	{
		// This is the live dictionary, not a copy, so callers that change it change the manager's
		// state.
		return _runeDesignTable;
	}

	/// <summary>
	/// 룬 디자인 리스트에 추가
	/// </summary>
	/// <param name="runeDesignType"></param>
	/// <param name="itemCode"></param>
	public void AddRuneDesign(RuneConstant.RuneDesignType runeDesignType, int itemCode)
	{
		// The stored value is whatever ItemManager.FindItem returns for the hero, and it replaces
		// any design already set for that type.
		var item = ItemManager.Instance.FindItem(CharacterManager.Instance._HeroSeq, itemCode);
		if (_runeDesignTable.ContainsKey(runeDesignType))
			_runeDesignTable[runeDesignType] = item;
		else
			_runeDesignTable.Add(runeDesignType, item);
	}

	/// <summary>
	/// 룬 디자인 리스트에서 제거
	/// </summary>
	/// <param name="runeDesignType"></param>
	public void RemoveRuneDesign(RuneConstant.RuneDesignType runeDesignType)
	{
		// The key is kept with a null value rather than removed, so GetFindRuneDesign and
		// ConfirmRegistDesign skip it or return null.
		if (_runeDesignTable.ContainsKey(runeDesignType))
			_runeDesignTable[runeDesignType] = null;
	}

	/// <summary>
	/// 선택해놓은 디자인 스크롤 확인
	/// </summary>
	/// <param name="needFindDesignType"></param>
	/// <returns></returns>
	public ItemBase ConfirmRegistDesign(RuneConstant.RuneDesignType needFindDesignType)
	{
		if (_runeDesignTable.ContainsKey(needFindDesignType))
			return _runeDesignTable[needFindDesignType] != null ? _runeDesignTable[needFindDesignType] : null;

		return null;
	}

	/// <summary>
	/// 스탯 변환 들어가기 전 장착한 룬 스탯 가져옴.
	/// </summary>
	/// <param name="characterSeq"></param>
	/// <param name="isBonus"></param>
	/// <returns></returns>
	public Dictionary<int, RuneConstant.RuneEquipValue> GetEquipedRuneStatus(int characterSeq, bool isBonus)
	{
		var equipValues = new Dictionary<int, RuneConstant.RuneEquipValue>();

		// 캐릭터 장착룬
		var equipedRuns = GetEquipedRuneValue(characterSeq);
		if (equipedRuns != null)
		{
			// 보너스 
			var bonusValue = GetResultBonusValue(characterSeq);

			// 합칠 리스트 생성
			var mergeEquipedRuns = new List<RuneConstant.RuneEquipValue>();

			var keys = new Int32[equipedRuns.Count];
			equipedRuns.Keys.CopyTo(keys, 0);
			for (var i = 0; i < keys.Length; i++)
			{
				var equipValueById = equipedRuns[keys[i]];
				mergeEquipedRuns.AddRange(equipValueById.ToArray());
			}

			// 장착 리스트의 옵션값을 더함.		
			for (var i = 0; i < mergeEquipedRuns.Count; i++)
			{
				var equipValue = mergeEquipedRuns[i];

				// 이미 할당되어 있으면 값만 더함.
				if (equipValues.ContainsKey(equipValue._optionBuffCode))
					equipValues[equipValue._optionBuffCode]._value += equipValue._value;
				else
					equipValues.Add(equipValue._optionBuffCode, equipValue);
			}

			// 보너스 수치 곱해줌.
			var keysBonus = new Int32[equipValues.Count];
			equipValues.Keys.CopyTo(keysBonus, 0);
			for (var i = 0; i < keysBonus.Length; i++)
			{
				var key = keysBonus[i];
				if (equipValues.ContainsKey(key) && isBonus && IsPageBonus(characterSeq))
				{
					var result = equipValues[key]._value * bonusValue;
					equipValues[key]._value += result;
				}
			}
		}

		return equipValues;
	}

	/// <summary>
	/// 스탯 변경 값  가져옴.
	/// </summary>
	public Dictionary<ObjectStatusType, float> GetRuneStatConversionValues(int characterSeq)
	{
		var conversionValue = new Dictionary<ObjectStatusType, float>();

		// 장착 룬 스탯 가져옴.
		var equipValues = GetEquipedRuneStatus(characterSeq, true);
		if (equipValues != null)
		{
			var keys = new Int32[equipValues.Keys.Count];
			equipValues.Keys.CopyTo(keys, 0);
			for (var i = 0; i < keys.Length; i++)
			{
				var statusCode = keys[i];
				if (!equipValues.ContainsKey(statusCode)) continue;

				var objetStatusType = (ObjectStatusType)statusCode;
				var statusValue = equipValues[statusCode]._value;

				if (conversionValue.ContainsKey(objetStatusType))
					conversionValue[objetStatusType] += statusValue;
				else
					conversionValue.Add(objetStatusType, statusValue);
			}
		}

		return conversionValue;
	}

	/// <summary>
	/// 장착 룬 수치 가져옴.
	/// </summary>
	/// <param name="characterSeq"></param>
	/// <returns></returns>
	public Dictionary<int, List<RuneConstant.RuneEquipValue>> GetEquipedRuneValue(int characterSeq)
	{
		var equipValues = new Dictionary<int, List<RuneConstant.RuneEquipValue>>();

		var equipRunes = new List<Rune>();

		// 장착 룬 가져옴.
		if (characterSeq == CharacterManager.Instance._HeroSeq)
			equipRunes = _RuneInventory.GetEquipInventoryRuneList();
		else if (_otherPlayerRuneInventory.ContainsKey(characterSeq))
		{
			var runeInven = _otherPlayerRuneInventory[characterSeq];
			equipRunes = runeInven.GetEquipInventoryRuneList();
		}

		if (equipRunes == null || equipRunes.Count <= 0)
			return new Dictionary<int, List<RuneConstant.RuneEquipValue>>();

		for (var i = 0; i < equipRunes.Count; i++)
		{
			var rune = equipRunes[i];
			if (rune == null)
				continue;

			var page = rune.GetEquippedPage();

			// 할당
			if (!equipValues.ContainsKey(page))
				equipValues.Add(page, new List<RuneConstant.RuneEquipValue>());

			var noValueOption = rune.GetTableInfo().GetOptionMentNoValue();
			var optionMent = rune.GetTableInfo().GetOptionMent();
			var optionStatus = rune.GetTableInfo().GetOptionStatusCode();
			var optionValue = rune.GetTableInfo().GetOptionValue();
			var optionValueType = rune.GetTableInfo().GetOptionValueType();

			// When the page already has this status code, EquipValueUpdate adds the value to it;
			// otherwise a new entry is added.
			if (!EquipValueUpdate(equipValues[page], optionStatus, optionValue))
				equipValues[page].Add(new RuneConstant.RuneEquipValue(noValueOption, optionStatus, optionMent, optionValueType, optionValue));
		}

		var keys = new Int32[equipValues.Keys.Count];
		equipValues.Keys.CopyTo(keys, 0);

		for (var i = 0; i < keys.Length; i++)
		{
			var value = keys[i];
			equipValues[value].Sort(new RuneConstant.RuneValueSortComparer());
		}

		return equipValues;
	}

	/// <summary>
	/// 리스트에 추가하며 중복된 옵션값 수치 더해줌.
	/// </summary>
	/// <param name="equipValues"></param>
	/// <param name="optionBuffCode"></param>
	/// <param name="value"></param>
	/// <returns></returns>
	private bool EquipValueUpdate(List<RuneConstant.RuneEquipValue> equipValues, int optionBuffCode, float value)
	{
		if (equipValues != null)
		{
			for (var i = 0; i < equipValues.Count; i++)
			{
				if (equipValues[i]._optionBuffCode == optionBuffCode)
				{
					equipValues[i]._value += value;
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// 보너스 수치 구함.
	/// </summary>
	/// <param name="characterSeq"></param>
	/// <returns></returns>
	public float GetResultBonusValue(int characterSeq)
	{
		var value = 0f;

		var equipedRuns = GetEquipedRuneValue(characterSeq);

		if (equipedRuns != null)
		{
			var bonusCount = 0;

			var keys = new Int32[equipedRuns.Count];
			equipedRuns.Keys.CopyTo(keys, 0);
			for (var i = 0; i < keys.Length; i++)
			{
				var isBonus = IsBonus(characterSeq, keys[i]);

				// 보너스 수치가 잇으면
				if (isBonus)
					bonusCount++;
			}

			if (bonusCount > 0)
				value = GetBonusValueByIndex(bonusCount);
		}

		return value;
	}

	/// <summary>
	/// 보너스 페이지가 하나라도 있으면 체크
	/// </summary>
	/// <param name="characterSeq"></param>
	/// <returns></returns>
	public bool IsPageBonus(int characterSeq)
	{
		var result = false;
		var equipedRuns = GetEquipedRuneValue(characterSeq);

		if (equipedRuns != null)
		{
			var bonusCount = 0;

			var keys = new Int32[equipedRuns.Count];
			equipedRuns.Keys.CopyTo(keys, 0);
			for (var i = 0; i < keys.Length; i++)
			{
				var isBonus = IsBonus(characterSeq, keys[i]);

				// 보너스 수치가 잇으면
				if (isBonus)
					bonusCount++;
			}

			result = bonusCount > 0;
		}
		return result;
	}

	/// <summary>
	/// 룬 능력치 계산 값 리턴
	/// </summary>
	public T GetDisplayOptionValue<T>(int type, float value)
	{
		var optionValueType = type;
		object optionValue = value;

		if (optionValueType == (int)BuffValueType.Constant)
		{
			var currentValue = (float)optionValue;
			optionValue = (int)currentValue;
		}
		else if (optionValueType == (int)BuffValueType.Percent)
		{
			optionValue = ((float)optionValue * 100);
		}

		return (T)optionValue;
	}
	/// <summary>
	/// Same conversion as the overload above, using the rune's own option type and value; a null
	/// rune returns default(T).
	/// </summary>
	public T GetDisplayOptionValue<T>(Rune rune)
	{
		if (rune == null)
			return default(T);
		var optionValueType = rune.GetTableInfo().GetOptionValueType();
		object optionValue = rune.GetTableInfo().GetOptionValue();

		if (optionValueType == (int)BuffValueType.Constant)
		{
			var value = (float)optionValue;
			optionValue = (int)value;
		}
		else if (optionValueType == (int)BuffValueType.Percent)
		{
			optionValue = ((float)optionValue * 100);
		}

	    return (T) optionValue;
	}
	/// <summary>
	/// Accepts the list under either "runes" or "rune" and returns null if neither key holds an
	/// ArrayList. Each dictionary entry is parsed, added to the unlocked inventory and returned as
	/// an ItemBase of count 1, and entries that are not dictionaries are skipped.
	/// </summary>
	public List<ItemBase> SetRuneInfoParse(Dictionary<string, object> data)
	{
		var runeKey = string.Empty;
		if (data.ContainsKey("runes"))
		{
			runeKey = "runes";
		}
		else if (data.ContainsKey("rune"))
		{
			runeKey = "rune";
		}
		else
		{
			return null;
		}
		var runeArray = data[runeKey] as System.Collections.ArrayList;

		if (runeArray == null)
			return null;

		var runeItems = new List<ItemBase>();

		for (var i = 0; i < runeArray.Count; i++)
		{
			var itemTableData = runeArray[i] as Dictionary<string, object>;
			if (itemTableData == null)
				continue;

			var rune = GetParseData(itemTableData);
			_RuneInventory.Add(RuneConstant.RuneInventoryType.Inventory, rune);

			//< 업적 - 룬 획득 하면 업데이트
			var rank = rune.GetTableInfo().GetRankType();
			// Enum comparison: ranks whose value is at least A's add 1 to the rune acquisition
			// achievement.
			if (rank >= RuneConstant.RuneRank.A)
				AchievementManager.Instance.UpdateAchieveInfo(AchieveCheckType.Achieve_Acquirement_Rune, 1, false);

			var itemBase = new ItemBase(rune._Code, 1);
			runeItems.Add(itemBase);
		}

		return runeItems;
	}

	/// <summary>
	/// Entries are kept only when both rune_code and rune_count are present. Each becomes a Rune
	/// built with 1, the code, the count and -1. An empty array returns an empty list.
	/// </summary>
	public List<Rune> ParseRuneData(System.Collections.ArrayList itemArray)
	{
		var runes = new List<Rune>();

		var runeCodeKey = "rune_code";
		var runeCountKey = "rune_count";

		if (itemArray.Count != 0)
		{
			for (var i = 0; i < itemArray.Count; i++)
			{
				var itemData = itemArray[i] as Dictionary<string, object>;
				if (itemData.ContainsKey(runeCodeKey) && itemData.ContainsKey(runeCountKey))
				{
					var code = System.Convert.ToInt32(itemData[runeCodeKey]);
					var count = System.Convert.ToInt32(itemData[runeCountKey]);

					runes.Add(new Rune(1, code, count, -1));
				}
			}
		}
		return runes;
	}

	/// <summary>
	/// 룬 정보를 파싱해서 레코드 셋에 저장
	/// </summary>
	/// <param name="runeTableData"></param>
	/// <returns></returns>
	public Rune GetParseData(Dictionary<string, object> runeTableData)
	{
		// idx
		var idx = System.Convert.ToInt32(runeTableData["idx"]);

		// char_idx
		var charSeq = System.Convert.ToInt32(runeTableData[Constants.Networks.ProtocolKey.CharacterSeq]);

		// rune_code
		var runeCode = System.Convert.ToInt32(runeTableData["rune_code"]);

		// rune_equip
		var runeEquip = System.Convert.ToInt32(runeTableData["rune_equip"]);

		// rune_equip_place
		var runeEquipPlace = -1;

		// 장착 상태면
		if (runeEquip == (int)RuneConstant.RuneConstantType.EQUIP)
			runeEquipPlace = System.Convert.ToInt32(runeTableData["rune_equip_place"]);

		var rune = new Rune(idx, runeCode, runeEquip, runeEquipPlace);
		// Marks the rank as new unless the first-list flag is set. The second call below finds the
		// rank already present and leaves the map unchanged.
		SetNewRune(rune);

		if (charSeq == CharacterManager.Instance._HeroSeq && runeEquip != (int)RuneConstant.RuneConstantType.EQUIP)
			SetNewRune(rune);

		return rune;
	}

	/// <summary>
	/// While true, SetNewRune ignores incoming runes, so the first full rune list does not raise
	/// new badges.
	/// </summary>
	private bool _firstRunePacket;

	/// <summary>
	/// 최초 runelist 가져오기 체크
	/// </summary>
	/// <param name="isFirst"></param>
	public void SetFirstRunePacket(bool isFirst)
	{
		_firstRunePacket = isFirst;
	}

	/// <summary>
	/// 새로운 룬
	/// </summary>
	private Dictionary<RuneConstant.RuneRank, bool> _dicNewBadge = new Dictionary<RuneConstant.RuneRank, bool>();
	/// <summary>
	/// The badge map stores only true values. The presence of a rank key is what IsNewRune checks,
	/// and a rank is added at most once until it is removed.
	/// </summary>
	private void SetNewRune(Rune rune)
	{
		if (_firstRunePacket)
			return;

		if (_dicNewBadge.ContainsKey(rune.GetTableInfo().GetRankType()))
			return;

		_dicNewBadge.Add(rune.GetTableInfo().GetRankType(), true);
	}

	public bool IsNewRune(RuneConstant.RuneRank rank)
	{
		if (!_dicNewBadge.ContainsKey(rank))
			return false;

		return _dicNewBadge[rank];
	}

	public bool IsNewRune()
	{
		return _dicNewBadge.Count > 0;
	}

	public void RemoveNewRune(Rune rune)
	{
		if (!_dicNewBadge.ContainsKey(rune.GetTableInfo().GetRankType()))
			return;

		_dicNewBadge.Remove(rune.GetTableInfo().GetRankType());
	}

	public void RemoveNewRune(RuneConstant.RuneRank rank)
	{
		if (!_dicNewBadge.ContainsKey(rank))
			return;

		_dicNewBadge.Remove(rank);
	}

	/// <summary>
	/// 크기를 키웠다가 다시 원상태로 되돌아오며 플레이.
	/// </summary>
	/// <param name="target">타겟.</param>
	/// <param name="completeAction">완료 콜백 메소드.</param>
	public static void PlayTweenScale(Transform target, TweenDelegate.TweenCallback completeAction = null)
	{
		if (target == null)
			return;

		if (HOTween.IsTweening(target))
		{
			HOTween.Restart(target);
			HOTween.Kill(target);
		}

		Vector3 oriScale = target.localScale;
		HOTween.To(target, 0.2f, new TweenParms().Prop("LocalScale", oriScale * 1.10f).Ease(EaseType.Linear)
			.OnComplete(() =>
			{
				HOTween.To(target, 0.1f, new TweenParms().Prop("LocalScale", oriScale).Ease(EaseType.Linear));
			}));
	}

	public void SetRuneMoveType(RuneConstant.RuneMovingType moveType)
	{
		_runeMoveType = moveType;
	}

	public void SetRuneStateType(RuneConstant.RuneStateType stateType)
	{
		_runeStateType = stateType;
	}

	public void SetRuneRankType(RuneConstant.RuneRank runeRank)
	{
		_runeRankType = runeRank;
	}

	/// <summary>
	/// Works only on UIRune children of the equip window, including inactive ones, that show a rune
	/// equipped on _CurrentRunePage. SingleTargetActive enables the collider of the rune with
	/// runeSeq and disables the rest. SingleTargetDisable does the opposite.
	/// </summary>
	public void SetDragDropAction(int runeSeq, RuneDragDropState dragDropState)
	{
		var uiRuneEquip = UIControlManager.Instance.GetUIContainer<UIRuneEquipInfo>(UIRuneEquipInfo.GetDefaultName());
		if (uiRuneEquip == null)
			return;

		var uiEquipRune = uiRuneEquip.GetComponentsInChildren<UIRune>(true);
		if (uiEquipRune == null || uiEquipRune.Length <= 0)
			return;

		for (var i = 0; i < uiEquipRune.Length; i++)
		{
			if (uiEquipRune[i] == null)
				continue;
			if (uiEquipRune[i].GetRune() == null)
				continue;
			if (!uiEquipRune[i].GetRune().IsEquip(_CurrentRunePage))
				continue;

			switch (dragDropState)
			{
				case RuneDragDropState.SingleTargetActive:
					uiEquipRune[i].SetBoxCollider(uiEquipRune[i].GetRune()._Sequence == runeSeq);
					break;
				case RuneDragDropState.SingleTargetDisable:
					uiEquipRune[i].SetBoxCollider(uiEquipRune[i].GetRune()._Sequence != runeSeq);
					break;
				case RuneDragDropState.AllActive:
					uiEquipRune[i].SetBoxCollider(true);
					break;
				case RuneDragDropState.AllDisable:
					uiEquipRune[i].SetBoxCollider(false);
					break;
			}
		}
	}

	/// <summary>
	/// Handles only AllActive and AllDisable; the single-target states leave every collider
	/// unchanged.
	/// </summary>
	public void SetDragDropAction(RuneDragDropState dragDropState)
	{
		var uiRuneEquip = UIControlManager.Instance.GetUIContainer<UIRuneEquipInfo>(UIRuneEquipInfo.GetDefaultName());
		if (uiRuneEquip == null)
			return;

		var uiEquipRune = uiRuneEquip.GetComponentsInChildren<UIRune>(true);
		if (uiEquipRune == null || uiEquipRune.Length <= 0)
			return;

		for (var i = 0; i < uiEquipRune.Length; i++)
		{
			if (uiEquipRune[i] == null)
				continue;
			if (uiEquipRune[i].GetRune() == null)
				continue;
			if (!uiEquipRune[i].GetRune().IsEquip(_CurrentRunePage))
				continue;

			switch (dragDropState)
			{
				case RuneDragDropState.AllActive:
					uiEquipRune[i].SetBoxCollider(true);
					break;
				case RuneDragDropState.AllDisable:
					uiEquipRune[i].SetBoxCollider(false);
					break;
			}
		}
	}
}
