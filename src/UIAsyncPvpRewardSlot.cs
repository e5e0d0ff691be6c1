/*
 * Shows one asynchronous PvP reward row: a rank label and up to two reward item slots with a text
 * summary, all read from a reward table entry. SetupMyRank finds the entry for the player's
 * current rank through AsyncPvpManager.CheckTermReward, while Setup takes a given entry and slot
 * index. Both store the tab and table code, place the row, then call DefaultSetup, which runs
 * SetRank and SetRewardSlot. A table code of 0 or less shows a localized no-rank text and empty
 * slots.
 */
using UnityEngine;
using System.Text;

public class UIAsyncPvpRewardSlot : UIContainerRoot
{
	private UIButton 		_btn;					
	private SimpleSprite	_imgBattleGrade;			
	private SpriteText		_txtReward;				
	private SpriteText		_txtRank;				
	private PackedSprite	_imgRank;	
	private BTButton		_btDescriptionBg;			
	private SpriteText		_txtDescription;			

	/// <summary>
	/// Tab and table code are stored before DefaultSetup, which reads _curTableCode.
	/// </summary>
	private UIAsyncPvpReward.TabState	_curTab;
	private int				_curTableCode;

	private UIItem 			_rewardSlot1;			
	private UIItem 			_rewardSlot2;			
	private PackedSprite	_imgGotReward1;
	private PackedSprite	_imgGotReward2;

	public static int GetPrefabPathKey() { return 4680; }	
	
	public override void	InitializeResoucre()
	{
		transform.localScale = Vector3.one;
	}
	
	public static string GetDefaultName() 
	{ 
		return "UIAsyncPvpRewardSlot"; 
	}
	public static UIAsyncPvpRewardSlot Create(Transform parent, Vector3 position)
	{
		return CreateChild<UIAsyncPvpRewardSlot>(parent, GetPrefabPathKey(), GetDefaultName(), position);
	}
	protected void Awake()
	{
		SetChild();
	}

	protected void	SetChild()
	{
		_btn				= FindChildComponent<UIButton>(transform, "_btn");
		_imgBattleGrade		= FindChildComponent<SimpleSprite>(_btn.transform, "_imgBattleGrade");
		_txtReward			= FindChildComponent<SpriteText>(_btn.transform, "_txtReward");
		_txtRank			= FindChildComponent<SpriteText>(_btn.transform, "_txtRank");
		_imgRank			= FindChildComponent<PackedSprite>(_btn.transform, "_imgRank");
		_btDescriptionBg	= FindChildComponent<BTButton>(_btn.transform, "_btDescriptionBg");
		_txtDescription		= FindChildComponent<SpriteText>(_btDescriptionBg.transform, "_txtDescription");

		
		// An existing UIItem under each slot parent is reused, and one is created at the parent
		// origin only when none is found, so a slot never gets a second item.
		Transform	slot1Parent	= FindChildComponent<Transform>(_btn.transform, "_slot1");
		_rewardSlot1	= FindChildComponent<UIItem>(slot1Parent, "UIItem");
		if(_rewardSlot1 == null)
		{
			_rewardSlot1	= UIItem.Create(slot1Parent, Vector2.zero);
		}

		
		Transform	slot2Parent	= FindChildComponent<Transform>(_btn.transform, "_slot2");
		_rewardSlot2	= FindChildComponent<UIItem>(slot2Parent, "UIItem");
		if(_rewardSlot2 == null)
		{
			_rewardSlot2	= UIItem.Create(slot2Parent, Vector2.zero);
		}

		
		// The got-reward markers are found under the slot parents and hidden here; no code in this
		// class shows them.
		_imgGotReward1	= FindChildComponent<PackedSprite>(slot1Parent.transform, "_imgGotReward1");
		_imgGotReward2	= FindChildComponent<PackedSprite>(slot2Parent.transform, "_imgGotReward2");

		_imgGotReward1.gameObject.SetActive(false);
		_imgGotReward2.gameObject.SetActive(false);
	}

	public void		SetupMyRank(UIAsyncPvpReward.TabState tabState)
	{
		_curTab 	= tabState;

		transform.localPosition		= new Vector3(0.0f, -15.0f, -10.0f);			
		
		// Term type 1 is passed for the Season tab and 2 for any other tab, together with the
		// current rank and participant count.
		_curTableCode				= SingletonGameObjectBase<AsyncPvpManager>.Instance.CheckTermReward((tabState == UIAsyncPvpReward.TabState.Season) ? 1 : 2, SingletonGameObjectBase<AsyncPvpManager>.Instance._CurRank, SingletonGameObjectBase<AsyncPvpManager>.Instance._Participant);	

		DefaultSetup();
	}
	
	public void		Setup(UIAsyncPvpReward.TabState tabState, int tableCode, int slotIndex)
	{
		_curTab 	= tabState;
		_curTableCode	= tableCode;

		// Rows step 100 down from y -150: slot index 2 sits at y -350.
		transform.localPosition		= new Vector3(0.0f, -150.0f - slotIndex * 100.0f, -10.0f);			

		DefaultSetup();
	}

	/// <summary>
	/// Description background and grade image are hidden on every setup.
	/// </summary>
	public void		DefaultSetup()
	{
		_btDescriptionBg.gameObject.SetActive(false);
		_imgBattleGrade.gameObject.SetActive(false);
		
		SetRank();
		SetRewardSlot();
	}

	public void	SetRank()
	{
		_txtRank.gameObject.SetActive(true);
		
		_txtReward.Text		= string.Empty;

		if(_curTableCode > 0)
		{
			StringBuilder sb		= new StringBuilder();
			
			// A positive rank_grade takes priority over rank_percent.
			int rank 		= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "rank_grade");	
			if(rank > 0)
			{
				switch(rank)
				{
					case 1:
					case 2:
					case 3:
						_imgRank.gameObject.SetActive(true);
						_imgRank.PlayAnim(rank.ToString());
						_txtRank.gameObject.SetActive(false);
						break;
					// Grades above 3 show "~" plus the grade plus a localized suffix, e.g. grade
					// 10 gives "~10" followed by that suffix.
					default:
						_imgRank.gameObject.SetActive(false);
						_txtRank.gameObject.SetActive(true);
						sb.Append("~");
						sb.Append(rank);
						sb.Append(LocalizationUtil.GetMent(920291056));
						_txtRank.Text = sb.ToString();
						sb.Length = 0;
						break;
				}
			}
			else
			{
				// Percent rows read as "~5%" for a value of 5; with neither grade nor percent,
				// both rank widgets are hidden.
				int rankPerc			= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "rank_percent");	
				if(rankPerc > 0)
				{
					_imgRank.gameObject.SetActive(false);
					_txtRank.gameObject.SetActive(true);
					sb.Append("~");
					sb.Append(rankPerc);
					sb.Append("%");
					_txtRank.Text = sb.ToString();
					sb.Length = 0;
				}
				else
				{
					_imgRank.gameObject.SetActive(false);
					_txtRank.gameObject.SetActive(false);
				}
			}
		}
		else
		{
			// No table entry shows a localized text in place of a rank.
			_imgRank.gameObject.SetActive(false);
			_txtRank.gameObject.SetActive(true);
			_txtRank.Text = LocalizationUtil.GetMent(920291013);
		}
	}

	/// <summary>
	/// Slot 1 holds the gem reward when there is one, otherwise item 1. Slot 2 then holds the next
	/// reward: after gems item 1 is taken first and item 2 only when item 1 is absent, so at most
	/// two rewards appear. Each reward adds a line of name, count and a localized count word,
	/// joined by newlines.
	/// </summary>
	public void SetRewardSlot()
	{
		if(_curTableCode > 0)
		{
			int gem				= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_gem");	
			int item1Code		= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item1_code");	
			int item2Code		= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item2_code");	

			string				countStr	= LocalizationUtil.GetMent(920291052);

			
			var	sb					= new StringBuilder();

			if(gem > 0)
			{
				// Gems are shown under a fixed item code in slot 1.
				sb.Append(ItemTableInfo.GetItemInfo(100210002).ItemName);
				sb.Append(gem);
				sb.Append(countStr);

				_rewardSlot1.gameObject.SetActive(true);
				_rewardSlot1.SetData(100210002, gem);

				if(item1Code > 0)
				{
					sb.Append("\n");
					
					_rewardSlot2.gameObject.SetActive(true);

					int item1Count		= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item1_count");
						
					ItemTableInfo itemTabel = new ItemTableInfo(item1Code);
					sb.Append(itemTabel.ItemName);
					sb.Append(item1Count);
					sb.Append(countStr);

					_rewardSlot2.SetData(itemTabel.IconPathKey, item1Count, itemTabel.GradeInt);
				}
				else if(item2Code > 0)
				{
					sb.Append("\n");
					
					_rewardSlot2.gameObject.SetActive(true);

					int item2Count		= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item2_count");
						
					ItemTableInfo itemTabel = new ItemTableInfo(item2Code);
					sb.Append(itemTabel.ItemName);
					sb.Append(item2Count);
					sb.Append(countStr);

					_rewardSlot2.SetData(itemTabel.IconPathKey, item2Count, itemTabel.GradeInt);
				}
				else
				{
					_rewardSlot2.gameObject.SetActive(false);
				}
			}
			else if(item1Code > 0)
			{
				_rewardSlot1.gameObject.SetActive(true);

				int item1Count		= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item1_count");
					
				ItemTableInfo itemTabel = new ItemTableInfo(item1Code);
				sb.Append(itemTabel.ItemName);
				sb.Append(item1Count);
				sb.Append(countStr);

				_rewardSlot1.SetData(itemTabel.IconPathKey, item1Count, itemTabel.GradeInt);

				if(item2Code > 0)
				{
					sb.Append("\n");
					
					_rewardSlot2.gameObject.SetActive(true);

					int item2Count		= (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(_curTableCode, "reward_item2_count");
						
					ItemTableInfo itemTabel2 = new ItemTableInfo(item2Code);
					sb.Append(itemTabel2.ItemName);
					sb.Append(item2Count);
					sb.Append(countStr);

					_rewardSlot2.SetData(itemTabel2.IconPathKey, item2Count, itemTabel2.GradeInt);
				}
				else
				{
					_rewardSlot2.gameObject.SetActive(false);
				}
			}
			else
			{
				_rewardSlot1.gameObject.SetActive(false);
				_rewardSlot2.gameObject.SetActive(false);
			}
			
			_txtReward.Text		= sb.ToString();	
			sb.Length			= 0;
		}
		else
		{
			// No table entry hides both slots and clears the summary text.
			_rewardSlot1.gameObject.SetActive(false);
			_rewardSlot2.gameObject.SetActive(false);

			_txtReward.Text		= string.Empty;	
		}
	}
}
