/*
 * Plays sounds for an owning object from comma-separated animation event keys. It picks among the
 * listed sound keys by fever state, applies an optional volume override and passes the result to
 * the shared sound manager. The mute flag set through SetMute stops only the event-driven
 * overload.
 */
using UnityEngine;
using System.Collections.Generic;
using OBTARIX;


public class ObjectAudioController
{
	public ObjectAudioController(ObjectBase owner)
	{
		_owner = owner;
	}
	
	//-----------------------
	protected ObjectBase	_owner;
	public bool				_IsMute		{ get; protected set; }

	static Dictionary<string, int> _pathKeyTable;
	//-----------------------
	
	public void	HandleUpdate()
	{
	}
	
	public void	PlaySound(AnimationEvent evt)
	{
		if (_IsMute)
		{
			return;
		}
		
		bool	isFeverMode = false;
		Player p = _owner as Player;
		if (p != null)
		{
			// Fever applies only to player owners whose key string contains an "f" anywhere; with
			// "n:10,f:20" and fever on, only 20 is allowed.
			isFeverMode = (p._Isfever && evt._KeyName.Contains("f")) ? true : false;
		}
		string[]	cmdSet = evt._KeyName.Split(',');
		List<int>	allowedPathKeyLst = new List<int>();
		float		volume = 1f;
		// A zero control volume keeps the default of 1; a later "v" entry overrides either.
		if (SingletonGameObjectBase<SoundManager>.Instance._controlVolume != 0f)
		{
			volume = SingletonGameObjectBase<SoundManager>.Instance._controlVolume;
		}
		for (int i = 0; i < cmdSet.Length; i++)
		{
			string[]		keyValue = cmdSet[i].Split(':');
			
			// Entries without a colon are skipped, and int.Parse throws on a non-numeric key.
			if (keyValue.Length <= 1)
			{
				continue;
			}
			switch (keyValue[0])
			{
				case "f":
				{
					if (isFeverMode)
					{
						allowedPathKeyLst.Add(int.Parse(keyValue[1]));
					}
					break;
				}
				case "n":
				{
					if (!isFeverMode)
					{
						allowedPathKeyLst.Add(int.Parse(keyValue[1]));
					}
					break;
				}
				case "v":
				{
					volume = System.Convert.ToSingle(keyValue[1]);
					break;
				}
				case "x":
				{
					break;
				}
			}
		}
		
		if (allowedPathKeyLst.Count == 0)
		{
			return;
		}
		
		int pathKey = allowedPathKeyLst[0];
		if (allowedPathKeyLst.Count >= 2)
		{
			// The integer Range excludes its upper bound, so each allowed key can be chosen.
			pathKey = allowedPathKeyLst[UnityEngine.Random.Range(0, allowedPathKeyLst.Count)];
		}
		
		// 여캐 드레스업 보이스...
		if (pathKey == 453812
			|| pathKey == 453813
			|| pathKey == 453913
			|| pathKey == 453914
			|| pathKey == 454010
			|| pathKey == 454011)
		{
			// 영웅일 경우 동시 출력 가능 개수
			if (_owner.IsPlayer())
			{
				int playingCount = SingletonGameObjectBase<SoundManager>.Instance.GetPlayingCount();
				// For the listed keys, player owners stop when more than five sounds are playing.
				if (5 < playingCount)
				{
					return;
				}
			}
			// 영웅이 아니면 무조건 차단
			else
			{
				return;
			}
		}
		if (_owner.IsHero())
		{
			SingletonGameObjectBase<SoundManager>.Instance.Play(pathKey, volume, false, Player.SetMagnifyType(pathKey));
		}
		else
		{
			SingletonGameObjectBase<SoundManager>.Instance.Play(pathKey, volume, false, Audio.MagnifyType.None);
		}
	}
	
	public Audio	PlaySound(int pathKey, float volume = 1f, string checkAniName = "", bool isRepeat = false)
	{
		return SingletonGameObjectBase<SoundManager>.Instance.Play(pathKey, volume, isRepeat, Audio.MagnifyType.None);
	}
	
	public void	StopSoundAll()
	{
	}
	public void SetMute(bool isMute)
	{
		_IsMute = isMute;
	}
}
