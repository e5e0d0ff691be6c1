/*
 * Shows one raid reward tier as a card with a title, an explanation, a value text and two item
 * slots. Create places cards 0–3 in a two-by-two grid under a parent, and Awake builds the slots.
 * SetInfo stores a RaidInfo.RaidRewardInfo and fills the texts in one of four ways. A clear flag
 * gives fixed messages. Otherwise the first reward's rank code picks a rank reward or a damage
 * reward, and anything else gets a fallback message. SetRewardItems and SetItemInfo fill the slots
 * and join each item's name and amount, one line per item, into the value text.
 */
using UnityEngine;
using System.Text;

public class UIBtnRaidSuccessReward : UIContainerRoot 
{
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	 Variables
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	protected BTButton _btBg;
	// rewardName
	protected SpriteText _txtReward;
	// dealName
	protected SpriteText _txtRewardValue;
	// 보상설명
	protected SpriteText _txtExplain;

	protected UIItem[] _itemSlots;

	//	인덱스 순서.
	public int _Index;

	//  현재 보상 단계에 해당하는 레이드 정보.
	public RaidInfo.RaidRewardInfo _RaidInfo;

	/// <summary>
	/// SetChild builds exactly this many slots, and SetRewardItems handles only one or two items.
	/// </summary>
	protected int _itemSlotCount = 2;
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////
	//	 Default Function
	/////////////////////////////////////////////////////////////////////////////////////////////////////////////////

	public UIBtnRaidSuccessReward()
	{
	}

	//	혹시 다른곳에서 만들게될수있으니깐 static으로 만들어둠.
	public static UIBtnRaidSuccessReward Create(Transform parent, int index)
	{
		//  위치값.
		Vector3 resultPos;

		// Indices 0 and 1 form the top row at y = 100, and 2 and 3 the bottom row at y = -60, with
		// x = -230 on the left and 230 on the right. Any other index lands at the origin.
		switch( index )
		{      
			case 0:
				resultPos = new Vector3(-230f, 100f, 0f);
				break;
			case 1:
				resultPos = new Vector3(230f, 100f, 0f);
				break;
			case 2:
				resultPos = new Vector3(-230f, -60f, 0f);
				break;
			case 3:
				resultPos = new Vector3(230f, -60f, 0f);
				break;
			default:
				resultPos = new Vector3( 0f, 0f, 0f);
				break;
		}

		UIBtnRaidSuccessReward script = UIContainerRoot.CreateChild< UIBtnRaidSuccessReward>( parent, 4484, "UIBtnRaidSuccessReward", resultPos);
		script.Setup( index);

		return script;
	}

	protected void Awake()
	{
		SetChild();
	}

	protected void SetChild()
	{
		//	babckground
		this._btBg = FindChildComponent<BTButton>(transform, "_btBg");
		// rewardName
		this._txtReward = FindChildComponent<SpriteText>( _btBg.transform, "_txtReward");
		// dealName
		this._txtRewardValue = FindChildComponent<SpriteText>(_btBg.transform, "_txtRewardValue");
		// 보상설명
		this._txtExplain = FindChildComponent<SpriteText>(_btBg.transform, "_txtExplain");

		//	RewardItem Slot( 제일 가까운 놈부터)
		_itemSlots = new UIItem[_itemSlotCount];
		for( int i = 0; i < _itemSlotCount; ++i)
		{
			_itemSlots[i] = UIItem.Create( _btBg.transform, new Vector2(0f, 0f), 0.8f);
		}

		//	가까운놈부터 하나 둘 ... 순으로 되어야 하므로 위치값을 뒤집어줌.
		_itemSlots[0].transform.localPosition = new Vector3( 160f, -25f, -20f);
		_itemSlots[1].transform.localPosition = new Vector3( 75f, -25f, -20f);

		//  아이템 배경.		
		_itemSlots[0].gameObject.SetActive(false);
		// Both slots stay hidden until SetRewardItems shows them.
		_itemSlots[1].gameObject.SetActive(false);
	}

	public void Setup(int index)
	{
		_Index = index;
	}

	//	레이드 정보 셋팅
	public void SetInfo( RaidInfo.RaidRewardInfo raidInfo, bool isClear = false)
	{
		//  저장.
		_RaidInfo = raidInfo;

		// isSetInfo stays false when there are no rewards or the reward type is neither 1 nor 2,
		// which leads to the fallback below.
		bool isSetInfo = false;
		string sRewardName = string.Empty;
		string sRewardExplain = string.Empty;

		//	설명 폰트 크기 22 or 26
		float fontSize = 26f;


		if( _RaidInfo != null && _RaidInfo._RewardItemList != null && _RaidInfo._RewardItemList.Count > 0)
		{
			//	이름 설명
			if( isClear == true)
			{
				sRewardExplain = LocalizationUtil.GetMent( 920278410);
				sRewardName = LocalizationUtil.GetMent( 920278409);

				//  보상 보이기
				SetRewardItems();
				isSetInfo = true;
			}
			else
			{
				//  참가한 보상 rate, rankUp
				//  rankUp
				int rankupCode = _RaidInfo._RewardItemList[0]._RankCode; 
				int rewardType = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rankupCode, "reward_type");

				switch(rewardType)
				{
				case 1:
					sRewardName = LocalizationUtil.GetMent( 920278405); 

					//  보상 보이기
					SetRewardItems();

					System.Text.StringBuilder sb = new System.Text.StringBuilder();
					int rank = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rankupCode, "rank_grade");
					// A positive rank_grade prints the rank with a message suffix: 1 to 3 print as
					// is, and 4 prints as ~4. Otherwise rank_percent is used, so 10 prints as
					// ~10%.
					if(rank > 0)
					{
						switch( rank)
						{
						case 1:
						case 2:
						case 3:
							//	1~3위는 등수만 출력한다.
							break;
						default:
							//  등수가 3위 이상인 경우에는 "~" 붙여서 3등 미만을 표시하도록 한다.
							sb.Append("~");
							break;
						}
						
						sb.Append(rank);
						sb.Append( LocalizationUtil.GetMent(920234006));
					}
					else
					{
						rank = (int)SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rankupCode, "rank_percent");
						sb.Append("~");
						sb.Append( rank);
						sb.Append( "%");
					}

					sRewardExplain = sb.ToString();
					sb.Length = 0;

					isSetInfo = true;

					break;

				//	딜량 달성 
				case 2:
					// The damage tier sets the explanation to size 22 instead of 26.
					fontSize = 22f;
					//  이름에 출력해 줌.
					sRewardName = LocalizationUtil.GetMent( 920278406); 
					//  보상 보이기
					SetRewardItems();

					//  dealpercent
					sb = new StringBuilder();
					sb.Append( LocalizationUtil.GetMent( 920278407));

					int count = 0;
					string unit;
					// The rank_damage value is passed as text and split into a count and a unit.
					// These are printed between two messages, with the count formatted as N0.
					GameUtil.GetClassifyDamageString( SingletonGameObjectBase<OBTARIX.DataTable>.Instance.GetData(rankupCode, "rank_damage").ToString(), out count, out unit);

					sb.Append( count.ToString("N0"));
					sb.Append( unit);

					sb.Append( LocalizationUtil.GetMent( 920278408));
					sRewardExplain = sb.ToString();
					sb.Length = 0;

					isSetInfo = true;
					break;
				}
			}
		}
		
		// Fallback: both slots are hidden, the value text gets a fixed message, and the
		// explanation is emptied while the title is left unchanged.
		if( isSetInfo == false )
		{
			//  아이템 셋팅해줌.
			for( int i = 0; i < _itemSlotCount; ++i)
			{
				_itemSlots[i].gameObject.SetActive(false);
			}

			if( _txtRewardValue != null)
				_txtRewardValue.Text = LocalizationUtil.GetMent( 920278412);

			sRewardExplain = string.Empty;
		}

		//  보상 설명
		if(_txtExplain != null)
		{
			//	폰트의 크기가 변경되어야 하는가
			if( isSetInfo == true )
				_txtExplain.SetCharacterSize( fontSize);

			// The character size changes only when info was set, so the fallback keeps whatever
			// size the text already had.
			_txtExplain.Text = sRewardExplain;
		}

		//  보상 이름
		if( _txtReward != null && isSetInfo == true )
			_txtReward.Text = sRewardName;
	}

	public void SetRewardItems()
	{
		int itemCount = 0;
		if(_RaidInfo._RewardItemList != null)
			itemCount = _RaidInfo._RewardItemList.Count;
 
		// Counts other than one or two leave the slots and the value text as they were.
		switch( itemCount )
		{
		case 1:
			_itemSlots[0].gameObject.SetActive(true);
			_itemSlots[1].gameObject.SetActive(false);

			// The value text is cleared before SetItemInfo appends each item's line.
			_txtRewardValue.Text = string.Empty;

			//	아아템코드와 아이템개수가 하나라도 이상하다면... 출력하지 않음.
			if( _RaidInfo._RewardItemList[0]._ItemCode > 0 && _RaidInfo._RewardItemList[0]._ItemCount > 0 )
			{
				// A reward with a code or count of zero or less keeps its slot shown but never
				// sets its data.
				ItemTableInfo itemTableInfo = new ItemTableInfo(_RaidInfo._RewardItemList[0]._ItemCode);
				if(itemTableInfo != null)
					SetItemInfo( 0, itemTableInfo, _RaidInfo._RewardItemList[0]._ItemCount);
			}
			break;
		case 2:
			_itemSlots[0].gameObject.SetActive(true);
			_itemSlots[1].gameObject.SetActive(true);

			_txtRewardValue.Text = string.Empty;
			//  뒷쪽부터 슬롯순서를 가져가야함. 
			for( int i = 0; i < itemCount; ++i)
			{
				//	아아템코드와 아이템개수가 하나라도 이상하다면... 출력하지 않음.
				if( _RaidInfo._RewardItemList[i]._ItemCode > 0 && _RaidInfo._RewardItemList[i]._ItemCount > 0 )
				{
					// Each item goes to the slot with the same index, so item 0 fills the
					// right-hand slot.
					ItemTableInfo itemTableInfo = new ItemTableInfo(_RaidInfo._RewardItemList[i]._ItemCode);
					if(itemTableInfo != null)
						SetItemInfo( i, itemTableInfo, _RaidInfo._RewardItemList[i]._ItemCount);
				}
			}
			break;
		}
	}
	
	public void SetItemInfo( int targetIndex, ItemTableInfo tableInfo, int amount)
	{
		StringBuilder sb = new StringBuilder();

		//	enddl을 제일 첨에는 넣어줄 필요가 없으므로, 
		if( targetIndex > 0 )
		{
			// For index 1 the existing text is kept and a newline added, so two items read as two
			// lines. Each line is the name, a space, the amount formatted as N0, and a message
			// suffix.
			sb.Append( _txtRewardValue.Text);
			sb.Append( "\n");
		}

		//  아이템 정보 확인.
		sb.Append( tableInfo.ItemName);
		sb.Append( " ");
		sb.Append( amount.ToString("N0"));
		sb.Append( LocalizationUtil.GetMent( 920278411));

		_txtRewardValue.Text = sb.ToString();
		sb.Length = 0;

		//	targetIndex에 해당하는 슬롯에 아이템을 셋팅해준다.
		_itemSlots[targetIndex].SetData( tableInfo.IconPathKey, 0, tableInfo.GradeInt, null );
	}
}
