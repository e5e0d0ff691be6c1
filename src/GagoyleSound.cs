/// <summary>
/// Holds one shared sound-key array, built on the first GetSoundPaths call and returned as the same
/// instance afterwards; it holds no entries.
/// </summary>
public class GagoyleSound {
	public GagoyleSound() : base() {
	}

	private static int[] _soundPaths = null;
	
	private static void SetSounds() {
		
		if (GagoyleSound._soundPaths == null) {
			GagoyleSound._soundPaths = new int[] {
			};
		}
	}

	public static int[] GetSoundPaths() {
		GagoyleSound.SetSounds();
		return GagoyleSound._soundPaths;
	}
}
