namespace Constants
{
public class AssassinDefaultAttack
{
	/// <summary>
	/// The gain is larger on a hard press.
	/// </summary>
	public static float NormalAmp = 0.001f; //강하게 누르면 증가
	public static float NormalTime = 0.05f;
	public static float SmashAmp = 0.0025f;
	public static float SmashTime = 0.05f;

	public static float MaxSpasticityTime = 0.08f; //오브젝트 딜레이순간 최대치
	public static float ObjectSpasticityTime = 0.08f; //오브젝트 딜레이순간 짧은시간
	public static float DefaultSpasticityTime = 0.01f;
	/// <summary>
	/// (0.08 - 0.01) * 0.25 = 0.0175 s.
	/// </summary>
	public static float DeltaSpasticityTime = (MaxSpasticityTime - DefaultSpasticityTime) * 0.25f; //강하게숨을 경우 딜레이순간
}
}
