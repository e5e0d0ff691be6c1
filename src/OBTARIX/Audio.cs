using UnityEngine;

namespace OBTARIX
{
    public class Audio
    {
        public enum MagnifyType
        {
            None = 0,
            Magnify = 1,
            IgnoreMagnify = 2,
        }

        /// <summary>
        /// Path keys of the trap sounds played by name; the keys sit in the trap sound range
        /// (4544xx) beside the keys the traps use directly.
        /// </summary>
        public enum SoundPath
        {
            FIELD_TRAP04_FROST01_SND = 454404,
            FIELD_TRAP01_CRUSH01_SND = 454413,
            FIELD_TRAP01_LEVER01_SND = 454414,
        }

        public AudioSource _audioSource;
        public int _pathKey;
        public bool _isLoadingAssetBundle = false;
        public MagnifyType _magnifyType;
        public float _volume = 1f;

        /// <summary>
        /// Only sounds whose magnify type has neither flag set get scaled. For example, a volume of
        /// 0.8 and a ratio of 0.5 give 0.4.
        /// </summary>
        public void SetMagnify(float ratio)
        {
            if (GameUtil.IsMarked((int)_magnifyType, (int)MagnifyType.Magnify)) return;
            if (GameUtil.IsMarked((int)_magnifyType, (int)MagnifyType.IgnoreMagnify)) return;

            _audioSource.volume = _volume * ratio;
        }

        public bool IsMagnify()
        {
            return GameUtil.IsMarked((int)_magnifyType, (int)MagnifyType.Magnify);
        }
    }
}
