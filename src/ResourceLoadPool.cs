/// <summary>
/// Resource path keys of the equipment evolve and extract screens and their effects.
/// </summary>
public static class ResourceLoadPool
{
	public static class ResPath
	{
		public const int UIEquipEvolveResultPopup = 351950;
		public const int UIRuneComposeResultEffect = 351951;
		public const int UIEquipExtract = 351952;
		public const int UIEquipExtractResult = 351953;
	}
}
