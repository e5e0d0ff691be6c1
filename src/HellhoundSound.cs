using UnityEngine;

/// <summary>
/// HellhoundSound 커스텀 레이어 클래스
/// </summary>
public class HellhoundSound
{
    public HellhoundSound()
    {
    }

    /// <summary> 캐릭터 Sound path </summary>
    static private int[] _soundPaths = null;


    /// <summary>
    /// Sound 초기화
    /// </summary>
    static void SetSounds()
    {
        // The array is built on the first request and then shared; callers receive the same
        // instance each time.
        if(_soundPaths == null)
        {
            _soundPaths = new int[]{
                                451100,
                                451101,
                                451102,
                                451105,
                                451106,
                                455400
            };
        }
    }

    /// <summary>
    /// Sound path 리스트 얻기
    /// </summary>
    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }    
}
