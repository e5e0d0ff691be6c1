/*
 * Panel for the Bluetooth nearby-friend tab, with up to five reward milestones and a search
 * button. Create loads the prefab, attaches this component and calls Setup, which parents the
 * panel under the target and fills the reward slots from FriendManager. Each slot shows its reward
 * icon and the friend count it needs. It also shows whether the current Bluetooth friend count has
 * reached that number, and the dot between two slots lights when the later slot is reached.
 * Tapping search resets the nearby state in FriendManager and opens the Bluetooth friend list.
 */
using UnityEngine;

public class UIBtnFriendBluetooth : UIContainerRoot 
{
	/// <summary>
	/// Controls of one reward milestone, bound in SetChild.
	/// </summary>
	public class BluetoothRewardSlot
	{
		public Transform		_root;
		public Transform		_itemPos;
		public PackedSprite		_imgProgressAchieve;
		public PackedSprite		_imgProgressDot;
		public PackedSprite		_imgRewardChecked;
		public UIText			_txtRewardInfo;
		
		public UIIconHelper 	_icon;
	}
	
	Transform		_uiRoot;
	UIButton		_btnSerchFriend;
	
	/// <summary>
	/// Five entries, matching the five-pass loops in SetChild and SetRewardSlot.
	/// </summary>
	BluetoothRewardSlot[] 	_RewardSlots = new BluetoothRewardSlot[5];
	
	public bool		_isRefresh;
	
	#region UI
	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		// Without a _root child nothing is bound: the search button and all slot entries stay
		// null, and SetRewardSlot skips the null entries.
		_uiRoot = transform.FindChild("_root");
		if(_uiRoot == null)
			return;
		
		_btnSerchFriend = UIContainerRoot.AddInputDelegate<UIButton>(_uiRoot, "_btnSerchFriend", OnClickSerchFriend);
	
		for(int i = 0; i < 5; i++)
 		{
			if(_RewardSlots[i] == null)
			{
				_RewardSlots[i] = new BluetoothRewardSlot();
			}
			
			// Slot roots use a 1-based, zero-padded suffix: i = 0 looks up _ProgressReward_01 and
			// i = 4 looks up _ProgressReward_05.
			_RewardSlots[i]._root = _uiRoot.FindChild("_ProgressReward_0" + (i + 1).ToString());
			if(_RewardSlots[i]._root == null)
				continue;
				
			_RewardSlots[i]._itemPos = _RewardSlots[i]._root.FindChild("_imgProgressRewardSlot/_itemContainer");
			// The icon helper is attached under the item container at its origin.
			_RewardSlots[i]._icon = UIIconHelper.Create(_RewardSlots[i]._itemPos, new Vector2(0, 0), 1);
			
			_RewardSlots[i]._imgProgressAchieve = UIContainerRoot.FindChildComponent<PackedSprite>(_RewardSlots[i]._root, "_imgProgressAchieve");
			_RewardSlots[i]._imgProgressDot = UIContainerRoot.FindChildComponent<PackedSprite>(_RewardSlots[i]._root, "_imgProgressDot");
			_RewardSlots[i]._imgRewardChecked = UIContainerRoot.FindChildComponent<PackedSprite>(_RewardSlots[i]._root, "_imgProgressRewardSlot_Checked");
			_RewardSlots[i]._txtRewardInfo = UIContainerRoot.FindChildComponent<UIText>(_RewardSlots[i]._root, "_txtRewardInfo");
			
		}
	}
	#endregion
	
	#region Refresh
	public override void Refresh()
	{
		SetRewardSlot();		
	}
	#endregion
	
	#region RewardSlot
	void SetRewardSlot()
	{
		
		int rewardCode = 0;
		bool  result = false;
		
		for(int i = 0; i < 5; i++)
 		{
			if(_RewardSlots[i] == null)
				continue;
			
			// A negative code means this milestone has no reward. The item area is hidden and the
			// icon cleared, while the progress images keep their previous state.
			rewardCode = SingletonGameObjectBase<FriendManager>.Instance.GetNearestFriendRewardCode(i);
			if(rewardCode < 0)
			{
				_RewardSlots[i]._itemPos.gameObject.SetActive(false);
				_RewardSlots[i]._icon.Clear();
			}
			else
			{
				_RewardSlots[i]._itemPos.gameObject.SetActive(true);
				_RewardSlots[i]._icon.SetRewardData(rewardCode);
				
				// A milestone counts as reached when the current Bluetooth friend count is at
				// least its required count, e.g. 3 friends against a requirement of 3.
				if(SingletonGameObjectBase<FriendManager>.Instance._CurrentBluetoothFriendCount >= SingletonGameObjectBase<FriendManager>.Instance.GetNearestFriendRewardCount(i))
					result = true;
				else
					result = false;
				
				// Plays frame 1 when reached and frame 0 when not.
				_RewardSlots[i]._imgProgressAchieve.PlayAnim(result == true ? 1 : 0);
				_RewardSlots[i]._imgRewardChecked.gameObject.SetActive(result);
				_RewardSlots[i]._txtRewardInfo.Text = LocalizationUtil.GetMent(920215719) + " " + SingletonGameObjectBase<FriendManager>.Instance.GetNearestFriendRewardCount(i).ToString();
				
				// The dot before slot i belongs to slot i-1, so it lights only when slot i itself
				// is reached; slot 0 has no dot before it.
				if(i > 0)
				{
					_RewardSlots[i-1]._imgProgressDot.PlayAnim(result == true ? 1 : 0);
				}
					
			}
			
		}
		
	}
		
	#endregion
	
	#region Set Active
	protected void OnEnable()
	{
		if (_isRefresh)
		{
			Refresh();
			_isRefresh = false;
		}
	}
	
	#endregion
	
	#region Create
	public static UIBtnFriendBluetooth Create(UIFriend parent, Transform target)
	{
		// The loaded object gets this component added at run time.
		GameObject prefab = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(351387, null, true) as GameObject;
		UIBtnFriendBluetooth friend = prefab.AddComponent<UIBtnFriendBluetooth>();
		friend.Setup(parent, target);
		
		return friend;
	}
	
	/// <summary>
	/// Relies on Awake having bound the slots; for an active object, AddComponent runs Awake before
	/// it returns.
	/// </summary>
	public void Setup(UIFriend parent, Transform target)
	{	
		name = "UIBtnFriendBluetooth";
		
		transform.parent = target;
		transform.localScale = Vector3.one;
		transform.localPosition = new Vector3(0f, 0f, -500f);
		
		//set reward data
		SetRewardSlot();
	}
	#endregion
	
	
	#region Blutooth Friend Serch
	protected void OnClickSerchFriend(ref POINTER_INFO ptr)
	{
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			SingletonGameObjectBase<UIControlManager>.Instance._uiManager.DetargetAllExcept(ptr.id);
			UIContainerRoot.PlayClickAction(ptr.targetObj.transform);
			UIContainerRoot.PlayUISound(UIConstants.UISound.button_basic);
			
			//find friend
			SingletonGameObjectBase<FriendManager>.Instance.InitNearBy();
			UIFriendBluetoothList.Create();
		}
	}
	#endregion
}
