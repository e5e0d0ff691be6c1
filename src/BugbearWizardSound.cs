using UnityEngine;

public class BugbearWizardSound
{
	public BugbearWizardSound()
	{

	}

	/// <summary>
	/// Built lazily on first request and shared by every caller.
	/// </summary>
	static int[] _soundPaths = null;

	static void SetSounds()
	{
		if (_soundPaths == null)
		{
			// Keys are kept in spawn, walk, run, attack, effect and hit order.
			_soundPaths = new int[]
			{
				450400,	//스폰
				450401,	//걷기
				450402,	//달리기

				450403,	//공격
				450404,	//공격2
				450406,	//이펙트1
				450407,	//스킬 이펙트 2

				455402,	//히트
			};
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();
		return _soundPaths;
	}

}
