/*
 * Plays sound effects from a fixed pool of AudioSources and cross-fades background music between
 * two sources. Init must run first: it adds the listener, the two BGM sources and the 20 pooled
 * sources. Play claims a pooled source whose clip is null, counts it under its path key, and
 * starts it at once or after its asset bundle loads. PlayAudioSource sets the clip, which marks
 * the source as busy, and adds the audio to _playAudioList. Each frame, Update advances the BGM
 * fade and releases at most one finished audio and at most one deferred stop.
 */
namespace OBTARIX
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public class SoundManager : SingletonGameObjectBase<SoundManager>
    {
        private const int _maxAudioSource = 20;
        private const int _maxOverlapAudio = 2;
        private bool _isInit;
        private AudioListener _audioListener;
        /// <summary>
        /// During a fade _bgm1 holds the outgoing track and _bgm2 the incoming one; Update swaps
        /// the references when the fade ends, so _bgm1 holds the current track.
        /// </summary>
        private AudioSource _bgm1;
        private AudioSource _bgm2;
        /// <summary>
        /// Update touches BGM volumes only while this is set.
        /// </summary>
        private bool _fadeBGM;
        /// <summary>
        /// Path keys of the tracks on _bgm1 and _bgm2; 0 means no track.
        /// </summary>
        private int _bgm1PathKey;
        private int _bgm2PathKey;
        /// <summary>
        /// A pooled source counts as free while its clip is null.
        /// </summary>
        private List<AudioSource> _audioList = new List<AudioSource>();
        private List<Audio> _playAudioList = new List<Audio>();
        /// <summary>
        /// Stops requested while an audio's bundle was still loading; Update applies them once
        /// loading ends.
        /// </summary>
        private HashSet<Audio> _reserveStopAudioList = new HashSet<Audio>();
        /// <summary>
        /// Number of live audios per path key, including ones still loading; an entry is removed
        /// when its count would reach 0.
        /// </summary>
        private Dictionary<int, int> _audioCountMap = new Dictionary<int, int>();
        private bool _isMagnify;
        /// <summary>
        /// One entry for each bundle load started by Play, so a key can appear more than once;
        /// Clear unloads every entry.
        /// </summary>
        private List<int> _assetbundles = new List<int>();
        /// <summary>
        /// Drives the _bgm1 volume from _bgmVolume down to 0 during a fade; the Bgm2 calculator
        /// drives _bgm2 from 0 up to _bgmVolume.
        /// </summary>
        private SmoothCalculator _smoothCalcucatorBgm1 = new SmoothCalculator();
        private SmoothCalculator _smoothCalcucatorBgm2 = new SmoothCalculator();
        private float _bgmVolume = 1f;
        private float _effectVolume = 1f;
        private float _audioPitch = 1f;
        private bool isSoundPlay = true;
        public float _controlVolume;
        /// <summary>
        /// Audios with this path key are skipped by ClearVolume(float) and RestoreVolume(float).
        /// </summary>
        public int _controlSoundPathKey;

        /// <summary>
        /// Returns IgnoreMagnify for the listed path keys and None for all others. Play calls it
        /// only when its caller passed None.
        /// </summary>
        protected Audio.MagnifyType SetIgnoreMagnifyType(int pathKey)
        {
            var type = Audio.MagnifyType.None;

            switch (pathKey)
            {
                case 454608:
                case 454611:
                case 454612:
                case 454614:
                case 454205:
                case 454206:
                case 454207:
                case 454208:
                case 454210:
                case 454509:
                case 454511:
                case 454556:
                case 454558:
                case 453827:
                case 453924:
                case 454028:
                case 454225:
                case 454515:
                case 454522:
                case 454529:
                case 454838:
                    type |= Audio.MagnifyType.IgnoreMagnify;
                    break;
            }

            return type;
        }

        public void Init()
        {
            // Runs on every call, so calling Init again also stops both BGM sources, even after
            // setup is done.
            this.StopBGM();
            // The guard ensures components are added only once, however often Init is called.
            if (!this._isInit)
            {
                if (this._audioListener == null)
                {
                    this._audioListener = base.gameObject.AddComponent<AudioListener>();
                }
                this._bgm1 = base.gameObject.AddComponent<AudioSource>();
                this._bgm1.loop = true;
                this._bgm2 = base.gameObject.AddComponent<AudioSource>();
                this._bgm2.loop = true;
                this.SetBGMVolume(GameInfo.Instance._userInfo._Bgm);
                this._audioList.Clear();
                // Builds 20 pooled sources, the same limit Play checks against _playAudioList.
                for (int i = 0; i < 20; i++)
                {
                    this._audioList.Add(base.gameObject.AddComponent<AudioSource>());
                }
                this._isInit = true;
            }
        }

        public void SetActiveSound(bool active)
        {
            // Sounds started while inactive never get a clip or play; their count is released at
            // once.
            this.isSoundPlay = true;
            if (!active)
            {
                this.isSoundPlay = false;
            }
        }

        /// <summary>
        /// Returns null when pathKey is not positive, when 20 audios are already in _playAudioList,
        /// when no pooled source is free, or when AddAudioCount refuses the key. The returned Audio
        /// is handed back even while its bundle is still loading; pass it to Stop.
        /// </summary>
        public Audio Play(int pathKey, float volume = 1f, bool isRepeat = false, Audio.MagnifyType magnifyType = Audio.MagnifyType.None)
        {
            // Audios still waiting for their bundle are not yet in _playAudioList, so they do not
            // count toward this limit.
            if ((pathKey > 0) && (this._playAudioList.Count < 20))
            {
                foreach (AudioSource source in this._audioList)
                {
                    if (source.clip == null)
                    {
                        if (!this.AddAudioCount(pathKey))
                        {
                            return null;
                        }
                        Audio audio = new Audio();
                        audio._audioSource = source;
                        audio._audioSource.loop = isRepeat;
                        audio._pathKey = pathKey;
                        audio._volume = volume;
                        // For example, an own volume of 0.5 and an effect volume of 0.8 give a
                        // source volume of 0.4.
                        audio._audioSource.volume = audio._volume * this._effectVolume;
                        audio._audioSource.pitch = this._audioPitch;
                        // A magnify type passed by the caller takes precedence; only None falls
                        // back to the key list.
                        if (magnifyType == Audio.MagnifyType.None)
                        {
                            magnifyType = SetIgnoreMagnifyType(pathKey);
                        }

                        audio._magnifyType = magnifyType;
                        if (SingletonGameObjectBase<AssetBundleManager>.Instance.HasAssetBundle(pathKey))
                        {
                            this.PlayAudioSource(audio);
                        }
                        else
                        {
                            // While this flag is set, Stop queues the audio and Update skips it,
                            // until the load callback clears it.
                            audio._isLoadingAssetBundle = true;
                            SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(pathKey, new Action(() =>
                            {
                                audio._isLoadingAssetBundle = false;
                                this.PlayAudioSource(audio);
                                // Only bundles loaded through this path are recorded, and only
                                // these are unloaded by Clear.
                                this._assetbundles.Add(pathKey);
                            }));
                        }
                        return audio;
                    }
                }
            }
            return null;
        }

        private void PlayAudioSource(Audio audio)
        {
            // When sound is off the audio is not added to _playAudioList; its count is released
            // here and its source stays free.
            if (!this.isSoundPlay)
            {
                this.SubtractAudioCount(audio._pathKey);
                return;
            }
            audio._audioSource.clip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(audio._pathKey, "AssetBundleNoCache", false) as AudioClip;
            audio._audioSource.Play();
            this._playAudioList.Add(audio);
            // Once any magnified audio is playing, every playing audio gets effect volume × 0.8
            // through its SetMagnify, and so does each later one while _isMagnify stays set.
            if (this._isMagnify || audio.IsMagnify())
            {
                this.SetMagnify(true, 0.8f);
            }
        }

        /// <summary>
        /// A null audio is ignored. An audio still loading is queued and stopped by Update after
        /// its load finishes; any other audio is stopped at once.
        /// </summary>
        public void Stop(Audio audio)
        {
            if (audio != null)
            {
                if (audio._isLoadingAssetBundle)
                {
                    this._reserveStopAudioList.Add(audio);
                }
                else
                {
                    this.StopAudioSource(audio);
                }
            }
        }

        /// <summary>
        /// Does nothing for an audio that is not in _playAudioList, so a repeated stop does not
        /// decrement its key count twice. Clearing the clip returns the source to the free pool for
        /// Play.
        /// </summary>
        private void StopAudioSource(Audio audio)
        {
            if (!this._playAudioList.Contains(audio))
            {
                return;
            }
            audio._audioSource.Stop();
            audio._audioSource.clip = null;
            audio._audioSource.loop = false;
            this._playAudioList.Remove(audio);
            this.SubtractAudioCount(audio._pathKey);
            if (audio.IsMagnify())
            {
                this.CheckRecoveryVolume();
            }
        }

        /// <summary>
        /// Keeps the reduced volume while any playing audio is still magnified; only when none
        /// remains does it call SetMagnify(false, 1), which passes the plain effect volume.
        /// </summary>
        private void CheckRecoveryVolume()
        {
            int count = this._playAudioList.Count;
            for (int i = 0; i < count; i++)
            {
                if (this._playAudioList[i].IsMagnify())
                {
                    return;
                }
            }
            this.SetMagnify(false, 1f);
        }

        /// <summary>
        /// The value passed is effect volume × ratio; for example, 0.5 × 0.8 gives 0.4.
        /// </summary>
        private void SetMagnify(bool onoff, float ratio)
        {
            this._isMagnify = onoff;
            int count = this._playAudioList.Count;
            for (int i = 0; i < count; i++)
            {
                this._playAudioList[i].SetMagnify(this._effectVolume * ratio);
            }
        }

        /// <summary>
        /// A request for the track already on _bgm1 is ignored. The fade targets are set right
        /// away, but the new clip arrives later through the load callback.
        /// </summary>
        public void PlayBGM(int pathKey, float fadeTime = 4f, bool isLoop = true)
        {
            if (this._bgm1PathKey != pathKey)
            {
                this._fadeBGM = true;
                if (this._bgm2.clip != null)
                {
                    this._bgm2.Stop();
                }
                SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(pathKey, new Action(() =>
                {
                    this._bgm2.clip = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, "AssetBundleNoCache", false) as AudioClip;
                    if (this._bgm2.clip != null)
                    {
                        // The new track starts silent so that the fade in Update can raise it.
                        this._bgm2.volume = 0f;
                        this._bgm2.Play();
                        this._bgm2.loop = isLoop;
                        this._bgm2PathKey = pathKey;
                    }
                }));
                this._smoothCalcucatorBgm1.Init(this._bgmVolume, 0f, 1f);
                this._smoothCalcucatorBgm2.Init(0f, this._bgmVolume, 1f);
            }
        }

        /// <summary>
        /// Unlike StopAllBGM, this keeps the clips, path keys and fade state.
        /// </summary>
        private void StopBGM()
        {
            if ((this._bgm1 != null) && (this._bgm1.clip != null))
            {
                this._bgm1.Stop();
            }
            if ((this._bgm2 != null) && (this._bgm2.clip != null))
            {
                this._bgm2.Stop();
            }
        }

        /// <summary>
        /// Resetting both keys to 0 means a later PlayBGM with any non-zero key starts again, even
        /// for the previous track. Clearing _fadeBGM also cancels a fade in progress.
        /// </summary>
        public void StopAllBGM()
        {
            this._bgm1PathKey = 0;
            this._bgm2PathKey = 0;
            this._fadeBGM = false;
            if ((this._bgm1 != null) && (this._bgm1.clip != null))
            {
                this._bgm1.Stop();
                this._bgm1.volume = 0f;
                this._bgm1.clip = null;
            }
            if ((this._bgm2 != null) && (this._bgm2.clip != null))
            {
                this._bgm2.Stop();
                this._bgm2.volume = 0f;
                this._bgm2.clip = null;
            }
        }

        /// <summary>
        /// The stored pitch applies to later Play calls; audios already playing with a clip are
        /// changed at once.
        /// </summary>
        public void SetPitch(float pitch = 1f)
        {
            this._audioPitch = pitch;
            foreach (Audio audio in this._playAudioList)
            {
                if (audio._audioSource.clip != null)
                {
                    audio._audioSource.pitch = pitch;
                }
            }
        }

        /// <summary>
        /// The first play of a key stores 1. Later plays are allowed while the count is below 2,
        /// except for the three listed keys, which have no limit. Example: the same key played
        /// three times gives 1, then 2, then false.
        /// </summary>
        private bool AddAudioCount(int pathKey)
        {
            if (this._audioCountMap.ContainsKey(pathKey))
            {
                int count = this._audioCountMap[pathKey];
                if ((count < 2) || ((((pathKey == 454550) || (pathKey == 454528)) || (pathKey == 454530))))
                {
                    this._audioCountMap[pathKey] = ++count;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                this._audioCountMap.Add(pathKey, 1);
            }
            return true;
        }

        /// <summary>
        /// Removing the entry at 1 means a key stays in the map only while it has at least one live
        /// audio; unknown keys are ignored.
        /// </summary>
        private void SubtractAudioCount(int pathKey)
        {
            if (this._audioCountMap.ContainsKey(pathKey))
            {
                int count = this._audioCountMap[pathKey];
                if (count == 1)
                {
                    this._audioCountMap.Remove(pathKey);
                }
                else
                {
                    this._audioCountMap[pathKey] = --count;
                }
            }
        }

        private void Update()
        {
            if (this._fadeBGM)
            {
                this._smoothCalcucatorBgm1.Update(Time.deltaTime, 0.01f);
                this._smoothCalcucatorBgm2.Update(Time.deltaTime, 0.01f);
                if (this._bgm1.clip != null)
                {
                    this._bgm1.volume = this._smoothCalcucatorBgm1.currentValue;
                }
                this._bgm2.volume = this._smoothCalcucatorBgm2.currentValue;
                if (this._smoothCalcucatorBgm1.finishSmooth && this._smoothCalcucatorBgm2.finishSmooth)
                {
                    // The finished outgoing track is cleared before the swap, so after the swap
                    // _bgm2 is empty and ready for the next PlayBGM.
                    this._bgm1.Stop();
                    this._bgm1.clip = null;
                    AudioSource source = this._bgm1;
                    this._bgm1 = this._bgm2;
                    this._bgm2 = source;
                    // A key of 0 means no outgoing track was loaded, so there is no bundle to
                    // unload.
                    if (this._bgm1PathKey != 0)
                    {
                        SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(this._bgm1PathKey, true);
                    }
                    this._bgm1PathKey = this._bgm2PathKey;
                    this._bgm2PathKey = 0;
                    this._fadeBGM = false;
                }
            }
            // StopAudioSource removes the audio from the list being enumerated, so the loop must
            // break right after it; this releases at most one finished audio per frame.
            foreach (Audio audio in this._playAudioList)
            {
                if (((audio != null) && (!audio._isLoadingAssetBundle)) && !audio._audioSource.isPlaying)
                {
                    this.StopAudioSource(audio);
                    break;
                }
            }
            // The same applies to removing from the HashSet: one deferred stop per frame.
            foreach (Audio audio2 in this._reserveStopAudioList)
            {
                if ((audio2 != null) && (!audio2._isLoadingAssetBundle))
                {
                    this.StopAudioSource(audio2);
                    this._reserveStopAudioList.Remove(audio2);
                    break;
                }
            }
        }

        /// <summary>
        /// Stops and frees every pooled source, unloads the recorded bundles and resets all counts,
        /// so every key can play again. BGM is left untouched.
        /// </summary>
        public void Clear()
        {
            int count = this._audioList.Count;
            for (int i = 0; i < count; i++)
            {
                if (this._audioList[i].clip != null)
                {
                    this._audioList[i].Stop();
                    this._audioList[i].clip = null;
                    this._audioList[i].loop = false;
                }
            }
            count = this._assetbundles.Count;
            for (int j = 0; j < count; j++)
            {
                SingletonGameObjectBase<AssetBundleManager>.Instance.Unload(this._assetbundles[j], true);
            }
            this._playAudioList.Clear();
            this._audioCountMap.Clear();
            this._reserveStopAudioList.Clear();
        }

        /// <summary>
        /// Mutes busy sources without stopping them.
        /// </summary>
        public void ClearVolume()
        {
            for (int i = 0; i < this._audioList.Count; i++)
            {
                if (this._audioList[i].clip != null)
                {
                    this._audioList[i].volume = 0f;
                }
            }
        }

        public void RestoreVolume()
        {
            for (int i = 0; i < this._audioList.Count; i++)
            {
                if (this._audioList[i].clip != null)
                {
                    // The audio's own volume times the effect volume, as SetEffectSoundVolume sets it.
                    this._audioList[i].volume = this._playAudioList.Find(a => a._audioSource == this._audioList[i])._volume * this._effectVolume;
                }
            }
        }

        /// <summary>
        /// Audios still waiting for their bundle are not included.
        /// </summary>
        public int GetPlayingCount() => 
            this._playAudioList.Count;

        /// <summary>
        /// Also sets the target for the next PlayBGM fade; while a fade runs, Update overwrites
        /// these volumes with the calculator values.
        /// </summary>
        public void SetBGMVolume(float volume)
        {
            this._bgmVolume = volume;
            if ((this._bgm1 != null) && (this._bgm1.clip != null))
            {
                this._bgm1.volume = this._bgmVolume;
            }
            if ((this._bgm2 != null) && (this._bgm2.clip != null))
            {
                this._bgm2.volume = this._bgmVolume;
            }
        }

        /// <summary>
        /// Recomputes each playing source as its own volume × the new effect volume; for example,
        /// 0.5 × 0.6 gives 0.3.
        /// </summary>
        public void SetEffectSoundVolume(float volume)
        {
            this._effectVolume = volume;
            foreach (Audio audio in this._playAudioList)
            {
                if (audio._audioSource.clip != null)
                {
                    audio._audioSource.volume = audio._volume * this._effectVolume;
                }
            }
        }

        /// <summary>
        /// Sets every pooled source whose volume is not 0 to one flat volume, ignoring each audio's
        /// own volume; sources at 0 stay muted.
        /// </summary>
        public void ControlVolume(float volume)
        {
            for (int i = 0; i < this._audioList.Count; i++)
            {
                if (this._audioList[i].volume != 0f)
                {
                    this._audioList[i].volume = volume;
                }
            }
        }

        public void ClearVolume(float volume)
        {
            // Stops a RestoreVolumeDelay that was started by name, so it cannot raise the volumes
            // again partway through.
            base.StopCoroutine("RestoreVolumeDelay");
            foreach (Audio audio in this._playAudioList)
            {
                if ((audio._audioSource.clip != null) && (audio._pathKey != this._controlSoundPathKey))
                {
                    audio._audioSource.volume = volume;
                }
            }
        }

        /// <summary>
        /// The volume argument is a share: 0.5 × an own volume of 0.8 × an effect volume of 1 gives
        /// 0.4.
        /// </summary>
        public void RestoreVolume(float volume)
        {
            foreach (Audio audio in this._playAudioList)
            {
                if ((audio._audioSource.clip != null) && (audio._pathKey != this._controlSoundPathKey))
                {
                    audio._audioSource.volume = volume * audio._volume * this._effectVolume;
                }
            }
        }

        /// <summary>
        /// Raises the volume (a share of each audio's own volume times the effect volume) by 0.05 per
        /// step, clamped at 1; from 0 that takes 20 steps of at least 0.01 s each.
        /// </summary>
        public IEnumerator RestoreVolumeDelay(float volume)
        {
            // A starting volume of 1 or more does nothing. From 0.97, one step reaches 1.02, which
            // is clamped to 1, and the loop ends.
            while (volume < 1f)
            {
                volume += 0.05f;
                if (volume > 1f)
                {
                    volume = 1f;
                }
                this.RestoreVolume(volume);
                yield return new WaitForSeconds(0.01f);
            }
        }
    }
}
