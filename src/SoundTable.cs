/// <summary>
/// Sound path keys of breakable props (barrels, crystals, trees, eggs), in the prop-sound block
/// 4542nn that the other props use (454215/454216 wood, 454211/454212 weapon rack,
/// 454218/454219 cart).
/// </summary>
public static class SoundTable
{
	public const int _BarrelLargeBreakDown = 454203;
	public const int _BarrelLargeDissapear = 454204;
	public const int _ItemCrystalBreakDown = 454205;
	public const int _ItemTreeDissapear = 454206;
	public const int _EggDestroy = 454207;
	public const int _EggCrashSound = 454208;
}
