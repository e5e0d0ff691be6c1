/// <summary>
/// Sound path keys of the Blood Gagoyle boss's skills, read by BloodGagoyleSound. No path key is
/// known for any of these sounds, so each is 0: a key that is in no path table, which the asset
/// preload skips and SoundManager.Play leaves silent.
/// </summary>
public static class GaroojaBossSound
{
	public const int garooja_Skill01_Ready_a = 0;
	public const int garooja_Skill01_Shout = 0;
	public const int garooja_Skill02_Ready_Loop = 0;
	public const int garooja_Skill02_Hit = 0;
	public const int garooja_Skill3_Shoot = 0;
	public const int garooja_Skill3_Track = 0;
	public const int garooja_Skill4_Msg_v2 = 0;
	public const int garooja_Skill4_Ready_a = 0;
	public const int garooja_Skill4_Search_Attack = 0;
	public const int garooja_Skill4_Track = 0;
}
