using UnityEngine;
using OBTARIX;

/// <summary> 항아리 가구 사운드 </summary>
public class Pot04Sound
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
public class Pot04Effect
{
    /// <summary> 부숴진 효과 </summary>
    private static int[] _effectPaths = null;

    /// <summary> 효과 설정 </summary>
    private static void SetEffects()
    {
        if(_effectPaths == null)
        {
            _effectPaths = new int[1] { 566404 };
        }
    }

    /// <summary> 효과 목록 </summary>
    public static int[] GetEffectPaths()
    {
        SetEffects();
        return _effectPaths;
    }
}

/// <summary> 항아리 04 </summary>
public class Pot04 : Pot, IShatteringObject
{
    #region -------------------------------------  Functions

    /// <summary> Awake </summary>
    protected override void Awake()
    {
        base.Awake();

        // Must match the key listed in Pot04Effect.
        _CrashEffectFullPathKey = 566404;
    }

    #endregion // Functions
}
