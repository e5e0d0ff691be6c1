/*
 * Coordinates the local fishing session and the set of characters shown fishing. Progress receives
 * the fishing state and a 0–1 gauge, drives the gauge bar on the fishing log UI, and on End asks
 * the server for the reward once per cast. Rewards are pushed into _listAccumulatedItem, and
 * RecieveRewardItem shows the newest one. Anglers from the network are stored by character
 * sequence, and their _pos picks a position and rotation from two parallel tables; an angler whose
 * character is not loaded yet is queued in _listPuppet and set to the fishing state by Update once
 * the character appears. Calls on the log UI are skipped while _uiFishLog is null, so
 * UIFishingLogCreate must run first for anything to be displayed.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;
using System;

/// <summary>
/// Network entry for one fishing character; _pos indexes both _vAnglerPos and _vAnglerRot, so it
/// must lie in 0..7.
/// </summary>
public class Angler
{
	public int _seq;
	public int _rodCode;
	public int _pos;
}

/// <summary>
/// One reward entry handed to the log window through ShowGetFish; _t defaults to NONE and the
/// numbers to 0.
/// </summary>
public class FishingRewardData
{
	public int _fishCode = 0;
	public FishingManager.eREWARD_TYPE _t = FishingManager.eREWARD_TYPE.NONE;
	public int _count = 0;
	public int _code = 0;
}

public class FishingManager : SingletonGameObjectBase<FishingManager> {
	
	public enum eREWARD_TYPE
	{
		NONE,
		STAMINA,
		GEM,
		GOLD,
		HERO_COIN,
		POWDER,
		ITEM,
	}

	/// <summary>
	/// Grows by one per SetGetItemCode call and is not cleared in this class; RecieveRewardItem
	/// reads its last element.
	/// </summary>
	public List<FishingRewardData>		_listAccumulatedItem; //item Listup
	/// <summary>
	/// Set once the reward request for the current cast has been sent; Progress clears it on Start,
	/// so End requests at most once per cast.
	/// </summary>
	public bool							_isRecieveConsumeBait;
	public int							_maxLogCount;

	public BlessInfo					_blessInfo;
	public UIFishingLog					_uiFishLog;
	public bool							_pause;
	public int							_rod_code;
	public int							_rod_durability;
	public ItemBase						_bait;	

	private List<int>					_listTemp = new List<int>();

	//낚시에 따른 캐릭터 위치
	private Vector3[]					_vAnglerPos = {
											new Vector3(0.082f, 0f, -0.087f),			//C1
											new Vector3(0.054f, 0f, -0.065f),			//D1
											new Vector3(0.033f, 0f, -0.04f),				//D2
											new Vector3(0.006f, 0f, -0.032f),			//D3
											new Vector3(-0.016f, 0f, -0.034f),			//D4
											new Vector3(-0.038f, 0f, -0.045f),			//D5
											new Vector3(-0.066f, 0f, -0.068f),			//D6
											new Vector3(-0.087f, 0f, -0.092f),			//D7
										};
	//낚시할때 캐릭터 rotation값들 [  C1, D1, D2, D3, D4, D5, D6, D7 ]
	private Vector3[]					_vAnglerRot = {
											new Vector3(0f, 230f, 0f),				//C1
											new Vector3(0f, 225f, 0f),				//D1
											new Vector3(0f, 220f, 0f),				//D2
											new Vector3(0f, 190f, 0f),				//D3
											new Vector3(0f, 180f, 0f),				//D4
											new Vector3(0f, 160f, 0f),				//D5
											new Vector3(0f, 150f, 0f),				//D6
											new Vector3(0f, 120f, 0f),				//D7
										};
	private readonly int ANGLER_MAX = 8;
	/// <summary>
	/// Fishing characters keyed by character sequence; AnglerAdd uses Dictionary.Add, so adding a
	/// sequence that is already present throws ArgumentException.
	/// </summary>
	private Dictionary<int, Angler>		_dicAngler = new Dictionary<int, Angler>();
	/// <summary>
	/// Sequences whose Angler arrived before CharacterManager could return their character; Update
	/// drains it.
	/// </summary>
	private List<int>					_listPuppet = new List<int>();

	public FishingManager()
	{
		_listAccumulatedItem = new List<FishingRewardData>();
	}

	public void UIFishingLogCreate()
	{
		if(_uiFishLog == null)
		{
			_uiFishLog = UIFishingLog.Create();
		}
	}

	public void UpdateGaugeBar(float percent)
	{
		if(_uiFishLog != null)
		{
			_uiFishLog.UpdateGaugeBar(percent);
		}
	}

	public void ShowGaugeBar(bool show = true)
	{
		if(_uiFishLog != null)
		{
			_uiFishLog.ShowGaugeBar(show);
		}
	}

	//얻는것 (로그창으로 보낼 타입)
	public void SetGetItemCode(FishingRewardData reward)
	{
		_listAccumulatedItem.Add(reward);
	}
	public void RecieveRewardItem()
	{
		// Stops showing once more rewards have accumulated than _maxLogCount allows; e.g. with
		// _maxLogCount 5, the sixth reward is stored but not shown.
		if(_maxLogCount < _listAccumulatedItem.Count)
			return;

		LogWindowOn();

		// Shows the most recent reward, then pushes the current bait amount to the UI.
		int index = _listAccumulatedItem.Count - 1;
		ShowGetFish(_listAccumulatedItem[index]);

		ChangeCountBait();
	}

	protected void LogWindowOn()
	{
		if(_uiFishLog != null)
		{
			_uiFishLog.LogWindowOn();
		}
	}

	public void LogWindowOff()
	{
		if(_uiFishLog != null)
		{
			_uiFishLog.LogWindowOff();
		}
	}

	public void ShowGetFish(FishingRewardData data)
	{
		if(data == null) return;

		if(_uiFishLog != null)
		{
			_uiFishLog.ShowGetFish(data);
		}
	}

	public void SetBaitInfo(string serial)
	{
		_bait = ItemManager.Instance.GetItem(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq, serial);
		// When the hero has no item with this serial, an ItemBase with a fixed code and amount 0
		// is used, so _bait is never null after this call and the UI shows 0.
		if(_bait == null)
		{
			// 현재 미끼가 없음
			_bait = new ItemBase(100210017, 0);
		}

		ChangeCountBait();
	}

	public void ChangeCountBait()
	{
		int count = 0;
		if(_bait != null)
		{
			count = _bait._Amount;
		}

		if(_uiFishLog != null)
		{
			_uiFishLog.SetBaitAmount(count);
		}
	}

	public void SetFishRodBuff(int code, int durability)
	{
		_rod_code = code;
		_rod_durability = durability;

		if(_uiFishLog != null)
		{
			_uiFishLog.SetFishRodBuff(code, durability);
		}
	}

	public void FishingPause()
	{
		// 서버에서 낚시 중인걸로 기억 중이다.
		if(GetAngler(SingletonGameObjectBase<CharacterManager>.Instance._HeroSeq) != null)
		{
			// The hero is still registered as an angler, so the pause blocks further Progress
			// updates and the server is asked to end the session.
			_pause = true;

			ProtocolManager.Instance.fishingProtocol.RequestExit(null);
		}
		else
		{
			// Hero is not fishing: its actor is reactivated, returned to idle, and the building
			// entrance UI is closed.
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.SetActivity(true);
			SingletonGameObjectBase<CharacterManager>.Instance._Hero._ActorRoot.ChangeState(Constants.ObjectState.ActorIdle);
			SingletonGameObjectBase<UIControlManager>.Instance.DestroyUIContainer(UIBuildingEntrance.GetDefaultName());
		}
	}

	public void Progress(Constants.FishState state, float gauge)
	{
		// state 낚시 스테이지
		// gauge 0~1

		if(_pause)
			return;

		// The gauge is updated before the state switch, so it moves in every state, including
		// Ready and End, where the bar is then hidden.
		UpdateGaugeBar(gauge);

		switch(state)
		{
		case Constants.FishState.Ready:
			ShowGaugeBar(false);
			break;
		case Constants.FishState.Start:
			_isRecieveConsumeBait = false;
			ShowGaugeBar(true);
			break;
		case Constants.FishState.Loop:
			break;
		case Constants.FishState.End:
			ShowGaugeBar(false);
			// Guards against End arriving on several frames; only the first sends RequestReward
			// until the next Start clears the flag.
			if(_isRecieveConsumeBait == false)
			{
				ProtocolManager.Instance.fishingProtocol.RequestReward(null);
				_isRecieveConsumeBait = true;
			}
			break;
		}
	}

	public Vector3 GetPos(int charSeq)
	{
		// Unknown sequences fall back to slot 0, and GetRot does the same, so such a character
		// gets a matching position and rotation.
		if(!_dicAngler.ContainsKey(charSeq))
			return _vAnglerPos[0];
		
		return _vAnglerPos[_dicAngler[charSeq]._pos];
	}

	public Vector3 GetRot(int charSeq)
	{
		if(!_dicAngler.ContainsKey(charSeq))
			return _vAnglerRot[0];
		
		return _vAnglerRot[_dicAngler[charSeq]._pos];
	}

	public void AnglerAdd(Angler angler)
	{
		if(angler == null)
			return;

		_dicAngler.Add(angler._seq, angler);

		CharacterBase chr = CharacterManager.Instance.GetCharacter(angler._seq);

		//unknow
		if(chr == null)
		{
			// 네트웍 타이밍상 받지도 못했는데 Angler_Add가 들어올 수 있다.
			// 일단 정상 캐릭만 받아서 아니면 미뤘다가 처리하는 걸로 수정
			_listPuppet.Add(angler._seq);
			// Deferred: the dictionary entry is already stored, so GetPos works at once, and
			// Update switches this character to ActorFish once it can be found.
			return;
		}

		// Known characters other than the hero keep their current state here.
		if(angler._seq != CharacterManager.Instance._HeroSeq)
			return ;

		chr._ActorRoot.ChangeState(Constants.ObjectState.ActorFish);
	}

	public void AnglerRemove(int charSeq)
	{
		CharacterBase chr = CharacterManager.Instance.GetCharacter(charSeq);

		//unknow
		if(chr == null)
		{
			// If the character is unknown, its angler entry and any pending puppet entry are dropped.
			_dicAngler.Remove(charSeq);
			_listPuppet.RemoveAll(s => s == charSeq);
			return;
		}

		_dicAngler.Remove(charSeq);

		// The actor is set back to idle only if it has finished creating.
		if(chr._ActorRoot._IsCompleteCreate)
		{
			chr._ActorRoot.ChangeState(Constants.ObjectState.ActorIdle);		
		}
	}

	public Angler GetAngler(int charSeq)
	{
		if(!_dicAngler.ContainsKey(charSeq))
			return null;

		return _dicAngler[charSeq];
	}

	public void AnglerListClear()
	{
		_dicAngler.Clear();
	}

	public int GetRodCode(int charSeq)
	{
		// Characters not in the angler list use the rod last set by SetFishRodBuff.
		if(!_dicAngler.ContainsKey(charSeq))
			return _rod_code;

		return _dicAngler[charSeq]._rodCode;	
	}

	private void Update()
	{
		int idx = 0;
		int count = _listPuppet.Count;

		if(count > 0)
		{
			// Collects the indices of puppets that now resolve to a character and switches those
			// characters to ActorFish.
			_listTemp.Clear();

			for(; idx < count; idx++)
			{
				if(idx >= _listPuppet.Count)
					continue;

				CharacterBase chr = CharacterManager.Instance.GetCharacter(_listPuppet[idx]);
				
				if(chr == null)
					continue;

				chr._ActorRoot.ChangeState(Constants.ObjectState.ActorFish);

				_listTemp.Add(idx);
			}

			// Removes resolved entries from the highest index down so earlier indices stay valid;
			// e.g. _listPuppet [5, 9, 12] with 5 and 12 loaded gives _listTemp [0, 2], which
			// removes index 2 and then index 0, leaving [9].
			for(int i = _listTemp.Count - 1; i >= 0; i--)
			{
				if(_listPuppet.Count > _listTemp[i])
					_listPuppet.Remove(_listPuppet[_listTemp[i]]);
			}

			_listTemp.Clear();
		}
	}
}
