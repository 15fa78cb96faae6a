/*
 * Plays one pooled sound on its AudioSource and hands itself back to SoundManager when done. Play
 * subscribes to SoundManager's stop, group-state and volume events and reads the clip by id. For a
 * non-looping sound it also starts a coroutine that waits out the clip. ReleaseObject undoes all
 * of this and calls SoundManager.ReleaseSound. Volume changes and fade-outs run as DOTween tweens
 * that target this object, so a release can kill them before reuse.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SoundItemPoolObject : MonoBehaviour
{
    [SerializeField]
    private AudioSource _audioSource;

    /// <summary>
    /// Runs only when a non-looping sound ends by itself. ReleaseObject clears it, so a stop or
    /// fade-out skips it.
    /// </summary>
    private Action _callback;

    public string SoundKey { get; private set; }

    public string SoundTag { get; private set; }

    public SoundGroup SoundGroup { get; private set; }

    public bool DontDestroyOnLoad { get; private set; }

    public float ClipLength
    {
        get
        {
            return _audioSource.clip.length;
        }
    }

    public delegate void PoolReleaseDelegat();

    private PoolReleaseDelegat _releaseMethod;

    private float _cachedVolume;

    private float _volume;

    private SoundGroup _cachedSoundGroup;

    /// <summary>
    /// Keeps the first delegate given; later calls leave it unchanged.
    /// </summary>
    public SoundItemPoolObject SetDelegate(PoolReleaseDelegat callback)
    {
        if (_releaseMethod == null)
        {
            _releaseMethod = callback;
        }

        return this;
    }

    public SoundItemPoolObject Play(SoundItem soundItem, SoundGroup soundGroup, string tag, bool isLoop, bool dontDestroyOnLoad, Action callback = null)
    {
        SoundManager.OnStopSound += StopSoundHandler;
        SoundManager.OnStopAllSounds += StopAllHandler;
        SoundManager.OnChangeSoundGroupState += ChangeSoundGroupStateHandler;
        SoundManager.OnChangeSoundVolume += ChangeSoundVolumeHandler;

        SoundKey = soundItem.SoundId;
        SoundTag = tag;
        DontDestroyOnLoad = dontDestroyOnLoad;
        _cachedVolume = soundItem.Volume;
        _cachedSoundGroup = soundGroup;
        _callback = callback;

        var clip = SoundManager.GetClip(soundItem.SoundId);

        // A missing clip releases the object straight away, which also removes the handlers just
        // added.
        if (clip != null)
        {
            _audioSource.clip = clip;
            _audioSource.loop = isLoop;
            // Starts at full fade level, so the source plays at the item's volume when its group
            // is on.
            SetVolume(1);


            if (!isLoop)
            {
                StartCoroutine(EndSound(clip.length));
            }

            _audioSource.Play();
        }
        else
        {
            Debug.LogFormat("Start sound with null clip: {0}", soundItem.SoundId);
            ReleaseObject();
        }

        return this;
    }

    private void Stop(float time)
    {
        // A zero or positive time fades from the current level to silence before stopping. A
        // negative time stops at once.
        if (time >= 0)
        {
            float soundVolume = _volume;

            // Targets this object, so a release kills the fade before the object is reused.
            DOTween.To(() => soundVolume, value => SetVolume(value), 0, time).SetTarget(this)
                .OnComplete(() =>
                {
                    _audioSource.Stop();
                    ReleaseObject();
                });
        }
        else
        {
            _audioSource.Stop();
            ReleaseObject();
        }
    }

    private void StopAllHandler()
    {
        Stop(0);
    }

    private void StopSoundHandler(SoundKeyType type, string value, float time)
    {
        switch (type)
        {
            case SoundKeyType.key:
                {
                    if (SoundKey == value)
                        Stop(time);
                }
                break;

            case SoundKeyType.tag:
                {
                    if (SoundTag == value)
                        Stop(time);
                }
                break;
        }
    }

    private IEnumerator EndSound(float clipLength)
    {
        yield return new WaitForSeconds(clipLength);

        // Waits extra frames if the source is still playing after the clip length has passed.
        while (_audioSource.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        if (_callback != null)
        {
            _callback();
        }

        ReleaseObject();
    }

    private void ChangeSoundGroupStateHandler(SoundGroup group, bool state)
    {
        if (group == _cachedSoundGroup)
        {
            // Writes the item volume or zero directly and leaves _volume unchanged, so the next
            // SetVolume recomputes the volume from it.
            _audioSource.volume = state ? _cachedVolume : 0;
        }

    }

    public void ChangeSoundVolumeHandler(SoundKeyType keyType, string key, float volume, float time)
    {
        // Fades from the level the sound is at now.
        float vol = _volume;
        switch (keyType)
        {
            case SoundKeyType.key:
                {
                    if (key == SoundKey)
                        DOTween.To(() => vol, value => SetVolume(value), volume, time).SetTarget(this);
                }
                break;

            case SoundKeyType.tag:
                {
                    if (key == SoundTag)
                        DOTween.To(() => vol, value => SetVolume(value), volume, time).SetTarget(this);
                }
                break;
        }
    }

    private void SetVolume(float volume)
    {
        _volume = volume;
        // The final volume is the item volume times the group on/off factor times the clamped fade
        // level. Item 0.8, group on and level 0.5 give 0.4, and a group that is off gives 0.
        _audioSource.volume = _cachedVolume * (SoundManager.GetSoundGroupState(_cachedSoundGroup) ? 1f : 0f) * Mathf.Clamp01(volume);
    }

    public void ReleaseObject()
    {
        SoundManager.OnStopSound -= StopSoundHandler;
        SoundManager.OnStopAllSounds -= StopAllHandler;
        SoundManager.OnChangeSoundGroupState -= ChangeSoundGroupStateHandler;
        SoundManager.OnChangeSoundVolume -= ChangeSoundVolumeHandler;

        _callback = null;
        _audioSource.clip = null;

        // Stops the end-of-sound coroutine and the fades so a released object does not release
        // itself a second time.
        StopAllCoroutines();
        DOTween.Kill(this);

        // Called last, after every link this object holds to the sound has been cut.
        SoundManager.ReleaseSound(this);
    }

    public void FreeObj()
    {

    }
}
