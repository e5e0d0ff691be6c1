/// <summary>
/// Lazily builds the fixed array of minion sound path keys, then returns it. Each call returns the
/// same array instance. The array includes 455402, the damage sound key used by BlackOrcMinion.
/// </summary>
public class BlackOrcMinionSound {
    public BlackOrcMinionSound() { }

    private static int[] _soundPaths = null;

    private static void SetSounds() {
        if (_soundPaths == null) {
            _soundPaths = new int[]
            {
                451907,
                451908,
                451905,
                451904,
                455402,
            };
        }
    }

    public static int[] GetSoundPaths() {
        SetSounds();
        return _soundPaths;
    }
}
