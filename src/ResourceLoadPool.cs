/// <summary>
/// Resource path keys of the equipment evolve and extract screens and their effects.
/// </summary>
public static class ResourceLoadPool
{
	public static class ResPath
	{
		public const int UIEquipEvolveResultPopup = 568328;
		public const int UIRuneComposeResultEffect = 567734;
		public const int UIEquipExtract = 568316;
		public const int UIEquipExtractResult = 568317;
	}
}
