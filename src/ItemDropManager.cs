/*
 * Manages the stage's loot, from deciding which monster kill yields which preassigned reward to
 * spawning and collecting the dropped objects in the scene. StageDropInfoNew holds per-owner
 * reward lists and treasure-box coins, and Drop reads them on each kill and queues DropInfo
 * entries. Update then turns one queued entry per frame into a live DropItemBase, once the item
 * data has been cached. Live drops are tracked by instance ID until Rooting applies their effect.
 * StageClearRewardInfo separately holds the shuffled clear rewards the player picks from, and the
 * ResultItem methods split the inventory kept under int.MinValue into equipment and other items
 * for the result screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemDropManager : SingletonGameObjectBase<ItemDropManager> {
    protected bool _isInitDropData;

    /// <summary>
    /// Filled in _Awake with 100 column-name sets ("itemN", "itemN_rate", "itemN_min", "itemN_max")
    /// for N from 1 to 100, stored at index N-1.
    /// </summary>
    protected string[][] _arrCachingstrs;
    /// <summary>
    /// Live drops keyed by Unity instance ID; AddItem fills it, and RemoveItem, DestroyItem,
    /// DeleteItemAll and IsExistItem prune it.
    /// </summary>
    protected Dictionary<int, DropItemBase> _items = new Dictionary<int, DropItemBase>();
    /// <summary>
    /// FIFO queue of pending spawns; Update spawns only the head entry each frame, so a burst of N
    /// drops appears over N frames.
    /// </summary>
    protected List<Drop.DropInfo> _dropItemWaitLine = new List<Drop.DropInfo>();

    public StageDropInfoNew _StageDropInfo;   // 현재 스테이지에서 발생되는 보상의 정보를 가지고 있음.
    public StageClearRewardInfo _StageClearRewardInfo; // 클리어 시 랜덤보상의 정보를 가지고 있음. 
    public Constants.StageResultData _resultItemData;
    public int _StageEnterIndex = 0;
    public Hero _Hero;      // 드랍시킬때 필요함

    protected List<DropEquipItemData> _dropEquipItemDatas = new List<DropEquipItemData>();

    // bubble, levelitem 드랍에 쓰일 자료
    protected Dictionary<int, DropCodeDatas> _dropCodeDatas = new Dictionary<int, DropCodeDatas>();

    // itemPouch 드랍에 쓰일 자료
    protected Dictionary<int, PouchCodeData> _pouchCodeDatas = new Dictionary<int, PouchCodeData>();
    /// <summary>
    /// Stored by SetDropLateUp as a multiplier of the form 1 + bonus, so it stays 1.0 until a bonus
    /// is set.
    /// </summary>
    protected float _equipItemDropLateUp = 1.0f;
    protected float _pouchDropLateUp = 1.0f;

    /// <summary>
    /// Per-stage reward schedule with three reward lists indexed by Drop.DropOwner cast to int (0
    /// to 2), plus treasure-box coin entries and clear XP. Rewards are added first, MakeDropOrder
    /// assigns each one a kill number, and GetDropItem hands them out as kills are counted.
    /// </summary>
    public class StageDropInfoNew {
        /// <summary>
        /// Kill counters per owner type, incremented by ItemDropManager.DropItem before each
        /// lookup, so the first kill of a type asks for order 1.
        /// </summary>
        public int _orderCounterNormal;
        public int _orderCounterSubBoss;
        public int _orderCounterBoss;
		private bool _bHardxp;
        private int _ClearXp;

        private List<Drop.RewardItemInfo>[] _dropList =  new List<Drop.RewardItemInfo>[3];
        private List<Drop.RewardTreasureBoxInfo> _treasureBoxList = new List<Drop.RewardTreasureBoxInfo>(); 
        private int[] _TreasureBoxInfo = new int[2];
        public int _ClearGold { get; set; }

        /// <summary>
        /// Owner values outside 0 to 2 are ignored silently, and each list is created lazily on its
        /// first add.
        /// </summary>
        public void AddDropItem(Drop.DropOwner owner, int itemcode, int count) {
            int nLoop = (int)owner;
            if (nLoop < 0 || nLoop >= 3) {
                return;
            }
            Drop.RewardItemInfo rewardInfo = new Drop.RewardItemInfo(itemcode, count);

            if (_dropList[nLoop] == null) {
                _dropList[nLoop] = new List<Drop.RewardItemInfo>();
            }
            _dropList[nLoop].Add(rewardInfo);
        }

        /// <summary>
        /// Spreads up to maxMonsterCount rewards over the stage's kill numbers by splitting 1..max
        /// into equal bands, one per reward. Rewards beyond maxMonsterCount keep their old
        /// _dropOrder. If the table gives no positive count for this owner, nothing is assigned.
        /// </summary>
        public void MakeDropOrder(Drop.DropOwner owner) {
            int nLoop = (int)owner;
            if (nLoop < 0 || nLoop >= 3) {
                return;
            }
            if (_dropList[nLoop] == null) {
                return;
            }

            int curStageCode = SingletonGameObjectBase<StageManager>.Instance._CurrentStageCode;
            int maxMonsterCount = 0;

            if (owner == global::Drop.DropOwner.Monster) {
                maxMonsterCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(curStageCode, "regular_monster_count");
            }
            if (owner == global::Drop.DropOwner.SubBoss) {
                maxMonsterCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(curStageCode, "subboss_monster_count");
            }
            if (owner == global::Drop.DropOwner.Boss) {
                maxMonsterCount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(curStageCode, "boss_monster_count");
            }

            if (maxMonsterCount <= 0) {
                return;
            }

            int dropCount = _dropList[nLoop].Count;
            if (dropCount > maxMonsterCount) {
                dropCount = maxMonsterCount;
            }

            int rangeStart = 0;
            int rangeEnd = 0;
            for (int ut = 0; ut < dropCount; ut++) {
                // For max 10 and 3 rewards, the bands start at 1, 4 and 7 and end at 3, 6 and 10.
                // Unity's integer Random.Range excludes its upper bound, so the orders fall in
                // 1..2, 4..5 and 7..9. When rewards equal max, start equals end and the order is
                // exactly ut + 1.
                rangeStart = Mathf.FloorToInt(maxMonsterCount * ((float)ut / (float)dropCount)) + 1;
                rangeEnd = Mathf.FloorToInt(maxMonsterCount * ((float)(ut + 1) / (float)dropCount));
                int orderNum = Random.Range(rangeStart, rangeEnd);

                _dropList[nLoop][ut]._dropOrder = orderNum;
            }

        }
        /// <summary>
        /// Returns the first untaken reward whose _dropOrder equals curOrder and marks it taken, so
        /// it is handed out at most once. A curOrder of 0 matches any untaken reward. Returns null
        /// when nothing matches.
        /// </summary>
        public Drop.RewardItemInfo GetDropItem(Drop.DropOwner owner, int curOrder = 0) {
            int nLoop = (int)owner;
            if (nLoop < 0 || nLoop >= 3) {
                return null;
            }
            if (_dropList[nLoop] == null) {
                return null;
            }

            int allCount = _dropList[nLoop].Count;
            Drop.RewardItemInfo info = null;

            for (int ut = 0; ut < allCount; ut++) {
                bool isTaken = _dropList[nLoop][ut]._taken;
                int dropOrder = _dropList[nLoop][ut]._dropOrder;

                if (isTaken == false) {
                    if (curOrder == 0 || curOrder == dropOrder) {
                        _dropList[nLoop][ut]._taken = true;
                        info = _dropList[nLoop][ut];
                        break;
                    }
                }
            }
            return info;
        }

        /// <summary>
        /// Collects the taken rewards from all three owner lists in owner order, which gives the
        /// rewards actually dropped so far.
        /// </summary>
        public List<Drop.RewardItemInfo> GetTotalRewardDropItem() {
            List<Drop.RewardItemInfo> retList = new List<Drop.RewardItemInfo>();

            for (int ut = 0; ut < 3; ut++) {
                if (_dropList[ut] == null) {
                    continue;
                }
                int cnt = _dropList[ut].Count;
                for (int jj = 0; jj < cnt; jj++) {
                    if (_dropList[ut][jj]._taken) {
                        retList.Add(_dropList[ut][jj]);
                    }
                }
            }

            return retList;
        }

        /// <summary>
        /// Only reports whether the owner has any scheduled rewards. Nothing is taken or spawned.
        /// </summary>
        public bool DropItem(Drop.DropOwner owner) {
            int nLoop = (int)owner;
            if (nLoop < 0 || nLoop >= 3) {
                return false;
            }

            if (_dropList[nLoop] == null || _dropList[nLoop].Count <= 0) {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Empties the lists but keeps the list objects, and zeroes the kill counters so a new
        /// stage counts kills from order 1 again.
        /// </summary>
        public void RewardListClear() {
            _orderCounterNormal = 0;
            _orderCounterSubBoss = 0;
            _orderCounterBoss = 0;

            for (int ut = 0; ut < 3; ut++) {
                if (_dropList[ut] != null) {
                    _dropList[ut].Clear();
                }
            }
            _treasureBoxList.Clear();
        }
        public void SetTreasureBoxRewardInfo(int coin) {
            if (_treasureBoxList == null) {
                _treasureBoxList = new List<Drop.RewardTreasureBoxInfo>();
            }
            _treasureBoxList.Add(new Drop.RewardTreasureBoxInfo(coin));
        }

        /// <summary>
        /// Hands out the first untaken box in insertion order, marks it taken and bumps
        /// FieldPlayManager's box counter. With boxes of 50 and 80 coins, the first call returns
        /// 50, the second 80, and later calls return 0.
        /// </summary>
        public int GetTreasureBoxReward() {
            if (_treasureBoxList == null) {
                return 0;
            }
            int cnt = _treasureBoxList.Count;
            int retReward = 0;
            for (int ut = 0; ut < cnt; ut++) {
                if (IsTreasureBoxTaken(ut) == false) {
                    _treasureBoxList[ut]._taken = true;
                    SingletonGameObjectBase<FieldPlayManager>.Instance._StagePlayingInfo._TakeTreasureBoxCount++;
                    retReward = _treasureBoxList[ut]._Coin;
                    return retReward;
                }
            }
            return 0;
        }

        /// <summary>
        /// Sums the coins of boxes already taken; untaken boxes do not count.
        /// </summary>
        public int GetTotalRewardTreasureBox() {
            if (_treasureBoxList == null) {
                return 0;
            }
            int cnt = _treasureBoxList.Count;
            int nRet = 0;
            for (int jj = 0; jj < cnt; jj++) {
                if (IsTreasureBoxTaken(jj)) {
                    nRet += _treasureBoxList[jj]._Coin;
                }
            }
            return nRet;
        }

        /// <summary>
        /// An index out of range gives false rather than throwing.
        /// </summary>
        public bool IsTreasureBoxTaken(int BoxNum) {
            if (_treasureBoxList == null) {
                return false;
            }

            int cnt = _treasureBoxList.Count;
            if (BoxNum < 0 || BoxNum >= cnt) {
                return false;
            }

            return _treasureBoxList[BoxNum]._taken;
        }

		public void SetClearExp(bool bHardMode, int xp) {
            _bHardxp = bHardMode;
            _ClearXp = xp;
        }

        public bool IsStageHard() {
            return _bHardxp;
        }

        public int GetClearExp() {
            return _ClearXp;
        }
    }

    /// <summary>
    /// Clear-reward pick state. The list order is the order in which picks are granted, and
    /// _ShowOrder is a shuffled display slot used only by GetShowItem.
    /// </summary>
    public class StageClearRewardInfo {
        private int _maxSelectCount;
        private int _maxBonusCount;
        private int _SelectItemCount;
        private List<Drop.ClearRewardItemInfo> _ClearRewardList = new List<Drop.ClearRewardItemInfo>();

        public StageClearRewardInfo() {
            // The table value is unboxed as float and then truncated, so a stored 2.0 gives 2
            // bonus picks and _maxSelectCount of 3, counting the one base pick.
            _maxBonusCount = (int)(float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(800405201, "value");
            _maxSelectCount = _maxBonusCount + 1;
        }
        /// <summary>
        /// Builds a random permutation of 0..total-1 by swapping each position with a random later
        /// or equal one, and stores it as each reward's _ShowOrder. Because every slot gets a
        /// distinct value, each display index maps to exactly one reward.
        /// </summary>
        public void ShuffleReward() {
            if (_ClearRewardList == null) {
                return;
            }

            int i;

            int total = _ClearRewardList.Count;
            if (total <= 0) {
                return;
            }

            List<int> randomOrder = new List<int>();
            for (i = 0; i < total; i++) {
                randomOrder.Add(i);
            }

            for (i = 0; i < randomOrder.Count; i++) {
                int temp = randomOrder[i];

                // Random.Range(i, Count) excludes Count, so the swap partner is always a valid
                // index from i onward.
                int rNum = Random.Range(i, randomOrder.Count);
                randomOrder[i] = randomOrder[rNum];
                randomOrder[rNum] = temp;
            }

            for (i = 0; i < total; i++) {
                _ClearRewardList[i]._ShowOrder = randomOrder[i];
            }
        }

        public int GetCurSelectCount() {
            return _SelectItemCount;
        }
        public int GetMaxBonusCount() {
            return _maxBonusCount;
        }
        public int GetMaxSelectCount() {
            return _maxSelectCount;
        }
        public int GetRemainSelectCount() {
            return (_maxSelectCount - _SelectItemCount);
        }
        public void AddDropItem(int ItemCode, int ImageKey, int ItemCount, int Grade, string name) {
            if (_ClearRewardList == null) {
                return;
            }
            Drop.ClearRewardItemInfo rewardInfo = new Drop.ClearRewardItemInfo(ItemCode, ImageKey, ItemCount, Grade, name);
            _ClearRewardList.Add(rewardInfo);
        }
        /// <summary>
        /// Caps the pick count at the list size so GetSelectItem can never index past the end.
        /// </summary>
        public void SelectSuccess() {
            if (_SelectItemCount >= _ClearRewardList.Count) {
                return;
            }

            _SelectItemCount++;
        }

        /// <summary>
        /// Grants the next reward in list order, not display order, and returns it through the out
        /// values. Fails with zeroed outputs when no picks remain, when the UIStageRewardNew
        /// container is missing, or when the list is exhausted.
        /// </summary>
        public bool GetSelectItem(out int ItemCode, out int ImageKey, out int ItemCount, out int Grade, out string Name) {
            ItemCode = 0;
            ImageKey = 0;
            ItemCount = 0;
            Grade = 0;
            Name = string.Empty;

            if (_SelectItemCount >= _maxSelectCount) {
                return false;
            }

            bool isValid = SingletonGameObjectBase<UIControlManager>.Instance.IsExistUIContainer(UIStageRewardNew.GetDefaultName());
            if (isValid == false) {
                return false;
            }

            UIStageRewardNew uiContainer =
                    SingletonGameObjectBase<UIControlManager>.Instance.GetUIContainerBase(UIStageRewardNew.GetDefaultName()) as UIStageRewardNew;
            if (uiContainer == null) {
                return false;
            }


            if (_ClearRewardList == null) {
                return false;
            }

            // _maxSelectCount can exceed the list size, so this check still stops an out-of-range
            // read after the picks pass the count check above.
            if (_SelectItemCount >= _ClearRewardList.Count || _SelectItemCount < 0) {
                return false;
            }

            if (_ClearRewardList[_SelectItemCount] == null) {
                return false;
            }

            ItemCode = _ClearRewardList[_SelectItemCount]._ItemCode;
            ImageKey = _ClearRewardList[_SelectItemCount]._ImagePathKey;
            ItemCount = _ClearRewardList[_SelectItemCount]._Count;
            Grade = _ClearRewardList[_SelectItemCount]._grade;
            Name = _ClearRewardList[_SelectItemCount]._name;

            // Increments first so that UpdateUI receives the number of picks made including this
            // one.
            SelectSuccess();

            uiContainer.UpdateUI(_SelectItemCount);
            return true;
        }

        /// <summary>
        /// Looks up the reward shown in display slot Index through _ShowOrder. Index is
        /// bounds-checked against the list size, and when no reward carries that slot the outputs
        /// stay zeroed.
        /// </summary>
        public void GetShowItem(int Index, out int ItemCode, out int ImageKey, out int ItemCount, out int Grade, out string Name) {
            ItemCode = 0;
            ImageKey = 0;
            ItemCount = 0;
            Grade = 0;
            Name = string.Empty;

            if (_ClearRewardList == null) {
                return;
            }

            int itemCnt = _ClearRewardList.Count;
            if (Index >= itemCnt || Index < 0) {
                return;
            }

            for (int ut = 0; ut < itemCnt; ut++) {
                if (_ClearRewardList[ut] == null) {
                    continue;
                }

                if (_ClearRewardList[ut]._ShowOrder == Index) {
                    ItemCode = _ClearRewardList[ut]._ItemCode;
                    ImageKey = _ClearRewardList[ut]._ImagePathKey;
                    ItemCount = _ClearRewardList[ut]._Count;
                    Grade = _ClearRewardList[ut]._grade;
                    Name = _ClearRewardList[ut]._name;
                    break;
                }
            }

            return;
        }

        /// <summary>
        /// Also resets the pick count so the next stage's picks start at list index 0.
        /// </summary>
        public void Clear() {
            if (_ClearRewardList == null) {
                return;
            }

            _ClearRewardList.Clear();
            _SelectItemCount = 0;
        }

        public bool IsClearReward() {
            if (_ClearRewardList == null) {
                return false;
            }

            return (_ClearRewardList.Count > 0) ? true : false;
        }
    }

    #region ItemDrop
    public class DropEquipItemData {
        public int _Code;
        public int _Level;
        public int _Part;
        public int _Grade;
        public int _ClassCode;
    }

    public class DropChance {
        public int _Type;
        public float _Chance;

        public DropChance(int type, float chance) {
            _Type = type;
            _Chance = chance;
        }
    }

    /// <summary>
    /// Drop settings for one drop code read from the data table. Pouch weights come from
    /// consecutive "pouchN_drop" columns and equipment-level weights from "equipN_level" columns.
    /// </summary>
    public class DropCodeDatas {
        /// <summary>
        /// Maps equip level to summed weight. A level listed twice has its weights added together.
        /// </summary>
        protected Dictionary<int, int> _equipLevelWeights;

        public DropCodeDatas(int dropCode) {
            _equipLevelWeights = new Dictionary<int, int>();
            _PouchDropDatas = new Dictionary<int, int>();

            _DropCode = dropCode;

            _EquipDropRate = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dropCode, "equip_drop_rate");
            _ClassDropRate = (float)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dropCode, "class_drop_rate");

            int loopNum = 1;
            // Columns are read for N = 1, 2, 3 and so on until the first missing one, so a gap
            // ends the scan. An empty value is skipped but does not stop the loop.
            while (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(dropCode, "pouch" + loopNum.ToString() + "_drop")) {
                string pouchDropString = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dropCode, "pouch" + loopNum.ToString() + "_drop");
                if (!string.IsNullOrEmpty(pouchDropString)) {
                    string[] itemRatio = pouchDropString.Split(',');

                    if (itemRatio.Length == 2) {
                        // Values are "code,weight". Dictionary.Add throws if the same pouch code
                        // appears twice.
                        _PouchDropDatas.Add(System.Convert.ToInt32(itemRatio[0]), System.Convert.ToInt32(itemRatio[1]));
                    }
                }

                // 루프변수 값증가
                ++loopNum;
            }

            // 장비 레벨의 확률을 계산한다.
            loopNum = 1;
            while (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(dropCode, "equip_level" + loopNum.ToString())) {
                string dropLevelCode = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dropCode, "equip_level" + loopNum.ToString());
                // Expects "level,weight". A value without a comma makes levelWeight[1] throw, and
                // a non-numeric part makes int.Parse throw.
                string[] levelWeight = dropLevelCode.Split(',');

                int equipLevel = int.Parse(levelWeight[0]);
                int weight = int.Parse(levelWeight[1]);

                if (_equipLevelWeights.ContainsKey(equipLevel)) {
                    _equipLevelWeights[equipLevel] += weight;
                } else {
                    _equipLevelWeights.Add(equipLevel, weight);
                }

                // 루프변수 값증가
                ++loopNum;
            }
        }

        #region Propertys
        public int _DropCode { get; protected set; }
        public float _EquipDropRate { get; protected set; }
        public float _ClassDropRate { get; protected set; }

        public Dictionary<int, int> _PouchDropDatas { get; protected set; }
        #endregion

        /// <summary>
        /// Weighted pick over dictionary entries in enumeration order. With {1:30, 2:70}, total is
        /// 100; a selectPoint of 45 fails 45 &lt;= 30, the running sum becomes 30, and 45 &lt;= 100
        /// picks key 2. An empty dictionary returns 0.
        /// </summary>
        protected int SelectCode(Dictionary<int, int> dic) {
            int selected = 0;
            float total = 0f;
            float sumOfWeights = 0f;
            float selectPoint = 0f;
            
            // 총weight계산
            var etor = dic.GetEnumerator();
            while (etor.MoveNext()) {
                total += etor.Current.Value;
            }

            // Scaling by 100 then 0.01 keeps the point within 0..total, because the float overload
            // of Random.Range can return its upper bound.
            selectPoint = Random.Range(0f, total * 100f) * 0.01f;

            // 선택하기
            etor = dic.GetEnumerator();
            while (etor.MoveNext()) {
                if (selectPoint <= sumOfWeights + etor.Current.Value) {
                    selected = etor.Current.Key;
                    break;
                }

                sumOfWeights += etor.Current.Value;
            }

            return selected;
        }

        public int SelectEquipLevel() {
            return SelectCode(_equipLevelWeights);
        }
    }

    /// <summary>
    /// One pouch's item table parsed from consecutive "itemN_drop" columns of the form
    /// "code,weight,min,max". Caculate then picks one item and an amount and exposes them through
    /// the properties.
    /// </summary>
    public class PouchCodeData {
        protected class ItemDropPack {
            public int _ItemCode;
            public int _Weight;
            public int _AmountMin;
            public int _AmountMax;
        }

        protected List<ItemDropPack> _dropPacks = new List<ItemDropPack>();

        public PouchCodeData(int pouchCode) {
            int loopNum = 1;
            while (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(pouchCode, "item" + loopNum.ToString() + "_drop")) {
                string itemDrop = (string)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(pouchCode, "item" + loopNum.ToString() + "_drop");
                if (!string.IsNullOrEmpty(itemDrop)) {
                    string[] dropItem = itemDrop.Split(',');
                    
                    // Entries without exactly four parts are skipped. Convert.ToInt32 throws on
                    // non-numeric text.
                    if (dropItem.Length == 4) {
                        ItemDropPack newPack = new ItemDropPack();
                        newPack._ItemCode = System.Convert.ToInt32(dropItem[0]);
                        newPack._Weight = System.Convert.ToInt32(dropItem[1]);
                        newPack._AmountMin = System.Convert.ToInt32(dropItem[2]);
                        newPack._AmountMax = System.Convert.ToInt32(dropItem[3]);

                        _dropPacks.Add(newPack);
                    }
                }

                // 루프변수 값증가
                ++loopNum;
            }
        }

        #region Propertys
        public int _SelectItemCode { get; protected set; }
        public int _SelectDropAmount { get; protected set; }
        #endregion

        /// <summary>
        /// Weighted pick with an integer roll: weights 3 and 5 give a total of 8 and a roll of
        /// 0..7. Rolls 0 to 3 pass &lt;= 3 for the first pack, and 4 to 7 pass &lt;= 8 for the
        /// second. The amount is drawn from min to max inclusive because of the +1. The results are
        /// left unchanged when there are no packs.
        /// </summary>
        public void Caculate() {
            if (_dropPacks.Count > 0) {
                // 전체 기중치를 구한다.
                int totalWeight = 0;
                int dropPackCount = _dropPacks.Count;
                for (int ut = 0; ut < dropPackCount; ut++) {
                    totalWeight += _dropPacks[ut]._Weight;
                }

                // 선별한다.
                int selectedWeight = Random.Range(0, totalWeight);
                int sumOfWeights = 0;
                for (int ut = 0; ut < dropPackCount; ut++) {
                    if (selectedWeight <= _dropPacks[ut]._Weight + sumOfWeights) {
                        _SelectItemCode = _dropPacks[ut]._ItemCode;
                        _SelectDropAmount = Random.Range(_dropPacks[ut]._AmountMin, _dropPacks[ut]._AmountMax + 1);
                        break;
                    }

                    sumOfWeights += _dropPacks[ut]._Weight;
                }

                return;
            }

            Debug.LogError("dropPack Count is 0. why?");
        }
    }
    #endregion ItemDrop

    /// <summary>
    /// Creates the three per-stage info objects once for this manager, and reads the hero from
    /// CharacterManager at that moment.
    /// </summary>
    protected override void _Awake() {
        _Hero = SingletonGameObjectBase<CharacterManager>.Instance._Hero;    // 드랍시킬때 필요함

        _StageDropInfo = new StageDropInfoNew();
        _StageClearRewardInfo = new StageClearRewardInfo();
        _resultItemData = new Constants.StageResultData();

        if (_arrCachingstrs == null) {
            int maxCnt = 100;
            _arrCachingstrs = new string[maxCnt][];
            for (int ut = 1; ut <= maxCnt; ut++) {
                _arrCachingstrs[ut - 1] = new string[] { "item" + ut, "item" + ut + "_rate", "item" + ut + "_min", "item" + ut + "_max" };
            }
        }
    }

    /// <summary>
    /// Between stages, clears the clear-reward picks, the scheduled drops and counters, the result
    /// data and the inventory held under owner key int.MinValue.
    /// </summary>
    public void ResetDropInfo() {
        if (_StageClearRewardInfo != null) {
            _StageClearRewardInfo.Clear();
        }
        if (_StageDropInfo != null) {
            _StageDropInfo.RewardListClear();
        }

        _StageEnterIndex = 0;  // 입장효과시 카메라 Zoominout의 횟수

        // 결과창에 보여줄 아이템 정보 제거
        SingletonBase<ItemManager>.Instance.RemoveInven(int.MinValue);

        // 보상 아이템 정보 제거
        if (_resultItemData != null) {
            _resultItemData.Reset();
        }
    }

    /// <summary>
    /// Bonus rates are stored as multipliers, so 0.2 is stored as 1.2.
    /// </summary>
    public void SetDropLateUp(float pouchDropLate, float equipItemDropLate) {
        _equipItemDropLateUp = 1 + equipItemDropLate;
        _pouchDropLateUp = 1 + pouchDropLate;
    }

    public void DataSet() {
        InitDropData();
    }

    /// <summary>
    /// Runs until _isInitDropData is set, and Update keeps calling it through DataSet every frame
    /// until then. The flag is also set when the table returns no item codes.
    /// </summary>
    public void InitDropData() {
        if (_isInitDropData == true) {
            return;
        }

        // pouch정보를 caching한다.
        List<int> pouchCodes = new List<int>();

        for (int i = 0, cnt = pouchCodes.Count; i < cnt; i++) {
            _pouchCodeDatas.Add(pouchCodes[i], new PouchCodeData(pouchCodes[i]));
        }

        pouchCodes.Clear();

        // Item codes from the Item category are cached row by row and recorded as
        // DropEquipItemData.
        int itemCode = GameUtil.GetCategoryCode(Constants.CodeTableCategory.Item);
        List<int> codes = SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetCodes(itemCode);
        if (codes != null && codes.Count > 0) {
            pouchCodes.AddRange(codes);
        } else {
            _isInitDropData = true;
            return;
        }

        // 드랍 item 데이터를 caching한다.
        if (pouchCodes.Count > 0) {
            int dropCnt = pouchCodes.Count;
            for (int ut = 0; ut < dropCnt; ut++) {
                SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow(pouchCodes[ut]);

                DropEquipItemData data = new DropEquipItemData();
                data._Code = pouchCodes[ut];
                // _Part is taken from the first three decimal digits of the code, so a code such
                // as 123456789 gives 123. Codes shorter than three digits make Substring throw.
                data._Part = int.Parse(pouchCodes[ut].ToString().Substring(0, 3));
                data._Grade = ItemTableInfo.GetItemInfo(data._Code).GradeInt;
                data._ClassCode = ItemTableInfo.GetItemInfo(data._Code).NeedClassInt;

                _dropEquipItemDatas.Add(data);
            }

            // 드랍하는데, 필요한 아이템. ;  레벨 업, 전직 잭팟, 숙련도 증가 Caching
            SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow(800192007);  // 레벨 업
            // Extra rows are cached by fixed code alongside the item rows.
            SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow(800195001);  // 전직
            SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow(800192006);  // 숙련도 증가
            SingletonGameObjectBase<OBTARIX.DataTable>.Instance.SetCacheRow(800700003);  // 스킬북 1단계
            _isInitDropData = true;
        }
    }

    #region ObjectManager
    /// <summary>
    /// Also prunes stale entries. Unity's overloaded == makes destroyed objects compare equal to
    /// null, so an entry whose drop was destroyed elsewhere is removed and reported as missing.
    /// </summary>
    public bool IsExistItem(int itemHashCode) {
        if (!_items.ContainsKey(itemHashCode)) {
            return false;
        }
        else {
            if ((_items[itemHashCode]) == null) {
                _items.Remove(itemHashCode);
                return false;
            }
        }

        return true;
    }

    public void RemoveItem(int itemInstanceID) {
        _items.Remove(itemInstanceID);
    }

    /// <summary>
    /// Removes the entry even when the object was already destroyed, because IsExistItem has pruned
    /// it or the null check skips destruction.
    /// </summary>
    public void DestroyItem(int itemInstanceID) {
        if (!IsExistItem(itemInstanceID)) {
            return;
        }

        DropItemBase targetItem = _items[itemInstanceID];
        if (targetItem != null) {
            SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(targetItem.gameObject);
        }

        _items.Remove(itemInstanceID);
    }

    /// <summary>
    /// Destroys every tracked object first and clears the map afterwards, because removing entries
    /// during enumeration would invalidate the enumerator.
    /// </summary>
    public void DeleteItemAll() {   // 모든 아이템을 제거한다.
        for (Dictionary<int, DropItemBase>.Enumerator etor = _items.GetEnumerator(); etor.MoveNext(); ) {
            if (etor.Current.Value != null) {
                SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(etor.Current.Value.gameObject);
            }
        }
        
        _items.Clear();
    }

    /// <summary>
    /// Duplicate instance IDs are ignored. New drops are parented under this manager so they share
    /// its transform hierarchy.
    /// </summary>
    public void AddItem(DropItemBase item) {
        if (_items.ContainsKey(item.GetInstanceID())) {
            return;
        }

        _items.Add(item.GetInstanceID(), item);

        if (item.transform.parent != transform) {
            item.transform.parent = transform;
        }
    }
    #endregion

    /// <summary>
    /// Spawns nothing until the drop data is cached, so drops queued earlier wait in the queue.
    /// After that, one entry is spawned per frame in queue order.
    /// </summary>
    private void Update() {
        if (!_isInitDropData) {
            DataSet();
            return;
        }

        if (_dropItemWaitLine.Count > 0) {
            DropItem(_dropItemWaitLine[0]);
            _dropItemWaitLine.RemoveAt(0);
        }
    }

    /// <summary>
    /// Option is a flag set, so each flagged kind is handled independently and All triggers the
    /// item, gold, mana and HP paths in that order.
    /// </summary>
    public void Drop(ObjectBase obj, Drop.DropOption option = global::Drop.DropOption.All, bool isLucky = false) {
        if ((option & global::Drop.DropOption.Item) != 0) {
            DropItem(obj);
        }

        if ((option & global::Drop.DropOption.Gold) != 0) {
            DropGold(obj, isLucky);
        }

        if ((option & global::Drop.DropOption.ManaBubble) != 0) {
            DropManaBubble(obj);
        }

        if ((option & global::Drop.DropOption.HpBubble) != 0) {
            DropHpBubble(obj);
        }
    }

    /// <summary>
    /// The gold amount comes from the next untaken treasure box, not from obj. Once every box is
    /// taken, kills drop no gold.
    /// </summary>
    void DropGold(ObjectBase obj, bool isLucky = false) {
        int dropGold = _StageDropInfo.GetTreasureBoxReward();
        if (dropGold <= 0) {
            return;
        }

        // A radius of zero or less is replaced by 0.01 so the drop still gets a small scatter.
        _dropItemWaitLine.Add(new Drop.DropInfo(global::Drop.DropType.Gold,
                                                100210001,
                                                GetDropPosition(obj.transform.position, obj._Radius <= 0 ? 0.01f : obj._Radius),
                                                dropGold, isLucky));
    }

    /// <summary>
    /// Only monsters can drop mana. The chance and the amount are read from the monster's stat row,
    /// and an entry without "mana_recovery_rate" drops nothing.
    /// </summary>
    void DropManaBubble(ObjectBase obj) {
        MonsterRootBase mon = obj as MonsterRootBase;
        if (mon == null) {
            return;
        }

        int dataTableCode = mon.GetStatDataTableCode();
        if (dataTableCode <= 0) {
            return;
        }

        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(dataTableCode, "mana_recovery_rate") == false) {
            return;
        }
        int rate = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dataTableCode, "mana_recovery_rate");
        // Random.Range(0, 100) yields 0..99, so a rate of 30 drops on the 30 rolls from 0 to 29. A
        // rate of 0 never drops, and 100 or more always drops.
        int rand = Random.Range(0, 100);

        // rand == rate인 순간은 드랍 없음.
        if (rate <= rand) {
            return;
        }

        int dropAmount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dataTableCode, "mana_recovery_value");
        _dropItemWaitLine.Add(new Drop.DropInfo(global::Drop.DropType.ManaBubble,
                                                                  0,
                                                                  GetDropPosition(mon.transform.position, mon._Radius <= 0 ? 0.01f : mon._Radius),
                                                                  dropAmount));
    }

    /// <summary>
    /// Works like the mana path but accepts any StageObjectBase, so non-monster stage objects with
    /// an "hp_recovery_rate" column can also drop HP.
    /// </summary>
    void DropHpBubble(ObjectBase obj) {
        StageObjectBase stageObj = obj as StageObjectBase;
        if (stageObj == null) {
            return;
        }

        int dataTableCode = stageObj.GetStatDataTableCode();
        if (dataTableCode <= 0) {
            return;
        }

        if (SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasData(dataTableCode, "hp_recovery_rate") == false) {
            return;
        }

        int rate = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dataTableCode, "hp_recovery_rate");
        int rand = Random.Range(0, 100);

        // rand == rate인 순간은 드랍 없음.
        if (rate <= rand) {
            return;
        }

        int dropAmount = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(dataTableCode, "hp_recovery_value");

        _dropItemWaitLine.Add(new Drop.DropInfo(global::Drop.DropType.HpBubble,
                                                                  0,
                                                                  GetDropPosition(obj.transform.position, stageObj._Radius <= 0 ? 0.01f : stageObj._Radius),
                                                                  dropAmount));
    }

    /// <summary>
    /// Scatters the point inside a square of side 2 × radius on the XZ plane, keeping the source
    /// height.
    /// </summary>
    Vector3 GetDropPosition(Vector3 source, float radius) {
        Vector3 rtPos;
        rtPos.x = source.x + Random.Range(-radius, radius);
        rtPos.y = source.y;
        rtPos.z = source.z + Random.Range(-radius, radius);

        return rtPos;
    }

    #region DropItem
    /// <summary>
    /// Only monsters drop items. The kill counter for the monster's sort type is advanced, then the
    /// reward scheduled for that kill number is taken. Elites and sort types not listed drop
    /// nothing, and kills without a scheduled reward do not spawn anything.
    /// </summary>
    void DropItem(ObjectBase obj) {
        if (obj == null) {
            return;
        }

        int itemCode = 0; // 최종 결정된 드랍 아이템 코드
        int amount = 0; // 최종 결정된 드랍 개수.

        if (obj.IsMonster() == true) {
            Constants.MonsterSortType montype = Constants.MonsterSortType.Normal;

            int sType = GameUtil.GetSortType(obj._ObjectCode);
            if (sType == -1) {
                return;
            }
            montype = (Constants.MonsterSortType)sType;

            // 드랍 결정하기 
            Drop.RewardItemInfo rift = null;
            if (montype == Constants.MonsterSortType.Normal) {
                // The counter is incremented before the lookup, so it matches the 1-based orders
                // assigned by MakeDropOrder.
                _StageDropInfo._orderCounterNormal++;
                rift = _StageDropInfo.GetDropItem(global::Drop.DropOwner.Monster,
                                                                                      _StageDropInfo._orderCounterNormal);
            } else if (montype == Constants.MonsterSortType.SubBoss) {
                _StageDropInfo._orderCounterSubBoss++;
                rift = _StageDropInfo.GetDropItem(global::Drop.DropOwner.SubBoss,
                                                                                     _StageDropInfo._orderCounterSubBoss);
            } else if (montype == Constants.MonsterSortType.Boss) {
                _StageDropInfo._orderCounterBoss++;
                rift = _StageDropInfo.GetDropItem(global::Drop.DropOwner.Boss,
                                                                                     _StageDropInfo._orderCounterBoss);
            } else if (montype == Constants.MonsterSortType.Elite) {
                return;
            }

            if (rift != null) {
                itemCode = rift._Code;
                amount = rift._Count;
            }
        } else {
            return;
        }

        if (itemCode == 0 || amount == 0) {
            return;
        }

        // The item is credited to the result inventory when the kill happens, before its field
        // object has even spawned.
        AddItemManager(itemCode, amount);

        _dropItemWaitLine.Add(new Drop.DropInfo(global::Drop.DropType.Item,
                                                                  itemCode,
                                                                  GetDropPosition(obj.transform.position, obj._Radius <= 0 ? 0.01f : obj._Radius),
                                                                  amount));

        return;
    }

    /// <summary>
    /// Records a dropped item in ItemManager's inventory under owner key int.MinValue, which
    /// GetRootingItemList and ResetDropInfo also use. Accumulating items are merged into one stack
    /// by code, and other items always get a new entry. The index string is the list count before
    /// the add.
    /// </summary>
    protected void AddItemManager(int code, int amount) {
        List<ItemBase> stackItems = SingletonBase<ItemManager>.Instance.GetInvenItemList(int.MinValue);
        if (stackItems == null) {
            return;
        }

        int itemCount = stackItems.Count;
        string itemIndex = itemCount.ToString();
        ItemBase findItem = null;

        //중첩형 아이템은 객체를 생성해 owner를 변경하는 방식을 취하지 않는다.
        if (ItemTableInfo.GetItemInfo(code).IsAccumulateItem) {
            findItem = SingletonBase<ItemManager>.Instance.FindItem(int.MinValue, code);
            if (findItem == null) {
                findItem = new ItemBase(0, 0, itemIndex, code, amount);
                SingletonBase<ItemManager>.Instance.AddItem(int.MinValue, findItem, InventoryCategory.None);
            } else {
                findItem.AddAmount(amount);
            }
        }
        else {
            findItem = new ItemBase(0, 0, itemIndex, code, amount);
            SingletonBase<ItemManager>.Instance.AddItem(int.MinValue, findItem, InventoryCategory.None);
        }
    }

    /// <summary>
    /// Builds the field object for a queued entry. The component type comes from the drop type, and
    /// Item and any type not listed fall to the default branch as a FieldDropItem, which requires
    /// the code to exist in the data table.
    /// </summary>
    void DropItem(Drop.DropInfo info) {
        DropItemBase dropitem = null;
        GameObject newObj = null;

        newObj = new GameObject();

        switch (info._DropType) {
            case global::Drop.DropType.HeroCoin:
                dropitem = newObj.AddComponent<HeroCoinDropItem>();
                break;
            case global::Drop.DropType.ManaBubble:
                dropitem = newObj.AddComponent<ManaBubbleDropItem>();
                break;
            case global::Drop.DropType.HpBubble:
                dropitem = newObj.AddComponent<HpBubbleDropItem>();
                break;
            case global::Drop.DropType.Gold:
                dropitem = newObj.AddComponent<GoldDropItem>();
                break;
            case global::Drop.DropType.Powder:
                dropitem = newObj.AddComponent<PowderDropItem>();
                break;
            default:
                // 사충석(계약서)
                if (!SingletonGameObjectBase<OBTARIX.DataTable>.Instance.HasCode(info._Code)) {
                    Debug.LogError("not exist item code : " + info._Code);
                    return;
                }

                dropitem = newObj.AddComponent<FieldDropItem>();
                break;
        }

        // Initialize runs before AddItem, so the instance ID is registered only after the object
        // is set up and parented.
        dropitem.Initialize(info._DropType,
                      info._Code,
                      info._Position,
                      info._Amount);

        AddItem(dropitem);
    }

    /// <summary>
    /// Applies the collected drop's effect, as long as it is still registered. Gold shows a
    /// floating value outside the daily dungeon, hero coins go to ModeInfinityManager, and bubbles
    /// restore a percentage of the hero's maximum value. Items are credited elsewhere.
    /// </summary>
    public void Rooting(DropItemBase rootingItem, Vector3 rewardViewPos, bool old = true) {
        if (IsExistItem(rootingItem.GetInstanceID()) == false) {
            return;
        }

        switch (rootingItem._Type) {
            case global::Drop.DropType.Gold:
                if (SceneManager.Instance._CurrentSceneType != SceneType.ModeDailyDungeon) {             //일일던전일 경우, 코인 UI는 띄우지 않는다.
                    UICtnCombatValueBase.Create(UICtnCombatValueBase.UIType.Gold, 
                                            1f,
                                            rewardViewPos + Vector3.up * 0.01f, // 뷰 상에서 다른 아이템들과 겹치지 않도록 살짝 높여준다.
                                            rootingItem._Amount,
                                            UICtnCombatValueBase.MoveType.Linear);
                }
                break;
            case global::Drop.DropType.Gem:
                // 현재 미사용
                break;
            case global::Drop.DropType.HeroCoin:
                SingletonGameObjectBase<ModeInfinityManager>.Instance.RootingHeroCoin();
                break;
            case global::Drop.DropType.Powder:
                // 현재 미사용
                break;
            case global::Drop.DropType.ManaBubble:
                // Amount is a percentage of max MP, so MaxMp 200 with amount 15 adds 30. The cast
                // truncates toward zero.
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.AddMp(
                    (int)(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxMp * 
                    (rootingItem._Amount * 0.01f)), true);
                break;
            case global::Drop.DropType.HpBubble:
                SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.AddHp(
                    (int)(SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot._MaxHp * 
                    (rootingItem._Amount * 0.01f)), false);
                break;
            case global::Drop.DropType.Item:
                // PickupControlManager에서 아이템을 끌어서 세팅한다.
                break;
        }

        // With old set, the object is left to DestroySelfByTime and unregistered at once, so a
        // second Rooting call on it fails the existence check above.
        if (old) {
            DestroySelfByTime destroySelfByTime = rootingItem.GetComponent<DestroySelfByTime>();
            if (destroySelfByTime == null) {
                destroySelfByTime = rootingItem.gameObject.AddComponent<DestroySelfByTime>();
            }

            // UpdateUI에서 이미 List에서 제거되어진 항목인지 체크하는 로직으로 이미 제거되어진 항목이라면 아예 처리되지 않도록 되어 있다.
            // 이렇게 처리하는 이유는 동일한 항목이 두번 처리되는 것을 방지하기 위해서... 이렇게 처리하면 비정상적인 상황발생확률이 줄어든다.
            RemoveItem(rootingItem.GetInstanceID());
        }
    }

    /// <summary>
    /// Queues wadCount hero coins of eachCoin each at pos, flattened to a height of 0.01 with a
    /// tiny scatter. Like other queued drops, they spawn one per frame.
    /// </summary>
    public void DropWad(Vector3 pos, int eachCoin, int wadCount) {
        Vector3 droppos = new Vector3(pos.x, 0.01f, pos.z);

        int itemCodeHero = 100210003; // 영웅 동전 drop
        for (int i = 0; i < wadCount; i++) {
            _dropItemWaitLine.Add(new Drop.DropInfo(global::Drop.DropType.HeroCoin,
                                                    itemCodeHero,
                                                    GetDropPosition(droppos, 0.01f),
                                                    eachCoin));
        }
    }

    /// <summary>
    /// Same as above for any drop type and code, with each entry carrying an amount of 1.
    /// </summary>
    public void DropWad(Drop.DropType dropType, int dropItemCode, Vector3 pos, int wadCount) {
        for (int i = 0; i < wadCount; i++) {
            _dropItemWaitLine.Add(new Drop.DropInfo(dropType,
                                                    dropItemCode,
                                                    GetDropPosition(new Vector3(pos.x, 0.01f, pos.z), 0.01f),
                                                    1));
        }
    }
    #endregion DropItem

    #region ResultItem
    /// <summary>
    /// Returns the int.MinValue inventory sorted by GetItemSort, or null when it is missing or
    /// empty.
    /// </summary>
    public List<ItemBase> GetRootingItemList() {
        List<ItemBase> itemList = SingletonBase<ItemManager>.Instance.GetInvenItemList(int.MinValue);
        if (itemList == null || itemList.Count == 0) {
            return null;
        }

        itemList.Sort(new Constants.GetItemSort());

        return itemList;
    }

    /// <summary>
    /// Stores the sorted items as the EQUIP result. When the rooting list holds more entries, it
    /// removes one entry with a matching item code for each given item, and the rest become the ETC
    /// result. With 5 rooted and 2 matching items, 3 remain as ETC. The ETC list is left unchanged
    /// otherwise.
    /// </summary>
    public void CalculateResultItem(List<ItemBase> items) {
        if (items == null) {
            return;
        }

        if (_resultItemData == null) {
            return;
        }

        items.Sort(new Constants.GetItemSort());

        _resultItemData._ItemList[(int)Constants.RESULTITEM_TYPE.EQUIP] = items;

        List<ItemBase> acquiredItems = GetRootingItemList();
        int rootingItemCnt = (acquiredItems != null) ? acquiredItems.Count : 0;
        
        if (acquiredItems != null && rootingItemCnt > items.Count) {
            for (int i = 0; i < items.Count; i++) {
                for (int j = 0; j < acquiredItems.Count; j++) {
                    if (items[i]._ItemCode == acquiredItems[j]._ItemCode) {
                        acquiredItems.Remove(acquiredItems[j]);
                        break;
                    }
                }
            }
            _resultItemData._ItemList[(int)Constants.RESULTITEM_TYPE.ETC] = acquiredItems;
        }
    }

    /// <summary>
    /// Appends to the EQUIP list, which must already hold a list, for example one set by
    /// CalculateResultItem.
    /// </summary>
    public void AddResultItem(ItemBase item) {
        if (item == null) {
            return;
        }

        _resultItemData._ItemList[(int)Constants.RESULTITEM_TYPE.EQUIP].Add(item);
    
    }
    #endregion ResultItem
}
