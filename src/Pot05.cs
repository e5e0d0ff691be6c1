using UnityEngine;
using OBTARIX;

/// <summary> 항아리 가구 사운드 </summary>
public class Pot05Sound
{
    /// <summary> 소리 연주 </summary>
    private static int[] _soundPaths = null;

    /// <summary> 사운드 설정 </summary>
    private static void SetSounds()
    {
        if(_soundPaths == null)
        {
            // 0. 연주 소리는 기본 조각이랑 동일합니다.
            _soundPaths = new int[1] { 454217 };
        }
    }

    /// <summary> 사운드 목록 </summary>
    public static int[] GetSoundPaths()
    {
        SetSounds();
        return _soundPaths;
    }
}

/// <summary> 항아리 가구 이펙트 </summary>
public class Pot05Effect
{
    /// <summary> 부숴진 효과 </summary>
    private static int[] _effectPaths = null;

    /// <summary> 효과 설정 </summary>
    private static void SetEffects()
    {
        if(_effectPaths == null)
        {
            _effectPaths = new int[1] { 567894 };
        }
    }

    /// <summary> 효과 목록 </summary>
    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}


/// <summary> 항아리 05 </summary>
public class Pot05 : Pot, IShatteringObject
{
    #region -------------------------------------  Functions

    /// <summary> Awake </summary>
    protected override void Awake()
    {
        base.Awake();

        // Must match the key listed in Pot05Effect.
        _CrashEffectFullPathKey = 567894;
    }

    #endregion // Functions
}
