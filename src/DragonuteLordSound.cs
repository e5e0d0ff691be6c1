/// <summary>
/// 드라곤트 로드 몬스터 사운드
/// </summary>
public class DragonuteLordSound
{
	/// <summary>
	/// Built once on first request and then shared. The first entry equals
	/// DragonuteLord.GetDamageSoundPathKey.
	/// </summary>
	private static int[] _soundPaths = null;

	private static void SetSounds()
	{
		if (_soundPaths == null)
		{
			_soundPaths = new int[]
			{
				455403,
				456700,
				456701,
				456702,
				456703,
				456704,
				456705,
				456706,
				456707,
				456708,
				456709,
				456710,
			};
		}
	}

	public static int[] GetSoundPaths()
	{
		SetSounds();

		return _soundPaths;
	}
}
