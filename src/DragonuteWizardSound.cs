public class DragonuteWizardSound
{
    public DragonuteWizardSound()
    {
    }

    // 사운드 경로
    static int[] _soundPaths = null;

    // 사운드들 세팅
    static void SetSounds()
    {
        // Built lazily once; later calls return the same shared array.
        if ( _soundPaths == null ) {
            _soundPaths = new int[]{
                455401, // 데미지 사운드
                456600, // 공격 사운드
                456601, // 드래곤바람 사운드
                456602, // 지형패턴회오리 사운드
                456603, // 폭발 사운드
                456604, // 탑패턴 시작 사운드
            };
        }
    }

    // 전체 사운드 경로 얻어오기
    static public int[] GetSoundPaths()
    {
        // Ensures the array exists before returning it, so callers never get null.
        SetSounds();

        return _soundPaths;
    }
}
