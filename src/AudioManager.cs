/*
 * Plays sound effects by spawning a temporary GameObject with its own AudioSource for each
 * request, and keeps every such source in a list so they can be paused, resumed and re-volumed
 * together. Every public overload goes through the private Play, which configures the source,
 * applies the master SFX volume and schedules destruction of non-looping sounds, and then
 * reparents the result either under a shared holder object or under a caller's transform. Update
 * prunes entries whose GameObject has been destroyed, but only while time is running. The master
 * volume is read from SaveData in Awake and changed through GuiManagerMainMenu's SFX toggle event.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : UnitySingleton<AudioManager>
{
    /// <summary>
    /// Each entry keeps the unscaled request volume next to its source; entries are removed only by
    /// UpdateActiveAudio once the source reads as destroyed, not when the destroy is scheduled.
    /// </summary>
    private List<ClipInfo> _activeSfx;
    private Transform _audioClipHolder;
    /// <summary>
    /// Used together with _lastPlayedTime and _sameClipPlayThreshold by Play to hold back the same
    /// clip when it is requested again within 0.05 seconds.
    /// </summary>
    private AudioSource _lastPlayedSource = null;
    private float _lastPlayedTime = 0;
    private float _sameClipPlayThreshold = 0.05f;
    /// <summary>
    /// Multiplier applied on top of every request volume; ToggleSfx only ever sets it to 1 or 0.
    /// </summary>
    public float _masterSfxVolume;

    private class ClipInfo
    {
        public AudioSource source { get; set; }
        public float defaultVolume { get; set; }
    }

    private void Awake()
    {
        ParentToSelectedObject.ParentToObjectWithTag(transform, "Managers");

        GameObject sfxHolderGameObject = GameObject.FindGameObjectWithTag("SfxHolder");
        // Reuses a holder that already carries the tag, otherwise creates one; the tag is then set
        // so later FindGameObjectWithTag calls find this holder.
        _audioClipHolder = (sfxHolderGameObject != null) ? sfxHolderGameObject.transform : new GameObject("_SfxHolder").transform;
        _audioClipHolder.gameObject.tag = "SfxHolder";

        _activeSfx = new List<ClipInfo>();
        _lastPlayedSource = null;
        _masterSfxVolume = SaveData.GetFloat("MasterSfxVolume", 1f);
    }

    private void OnEnable()
    {
        GuiManagerMainMenu.OnToggleSfx += ToggleSfx;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnToggleSfx -= ToggleSfx;
    }

    private void Update()
    {
        // At timeScale 0 no cleanup happens, so destroyed sources stay in the list until time runs
        // again.
        if (Time.timeScale > 0)
        {
            UpdateActiveAudio();
        }
    }

    public AudioSource PlayClipAtPoint(AudioClip clip, Vector3 position, float volume, bool loop = false)
    {
        AudioSource source = Play(clip, position, volume, loop);
        source.transform.parent = _audioClipHolder;

        return source;
    }

    public AudioSource PlayOneShot(AudioClip clip, Vector3 position, float volume)
    {
        AudioSource source = Play(clip, position, volume);
        source.transform.parent = _audioClipHolder;

        return source;
    }

    public AudioSource PlayOneShot(AudioClip clip, float volume)
    {
        AudioSource source = Play(clip, Vector3.zero, volume);
        source.transform.parent = _audioClipHolder;

        return source;
    }

    public AudioSource PlayOneShot(AudioClip clip, float volume, float pitch)
    {
        AudioSource source = Play(clip, Vector3.zero, volume, false, pitch);
        source.transform.parent = _audioClipHolder;

        return source;
    }

    public AudioSource Play(AudioClip clip, Transform sourceTransform, float volume, bool loop = false)
    {
        AudioSource source = Play(clip, sourceTransform.position, volume, loop);
        // The source is first placed at sourceTransform's current position and then parented to
        // it, so it follows that transform while playing.
        source.transform.parent = sourceTransform;

        return source;
    }

    public AudioSource Play(AudioClip clip, float volume = 1f, bool loop = false)
    {
        AudioSource source = Play(clip, Vector3.zero, volume, loop);
        source.transform.parent = _audioClipHolder;

        return source;
    }

    public void Stop(AudioSource toStop)
    {
        // Only the GameObject is destroyed here; the list entry disappears later when
        // UpdateActiveAudio sees the destroyed source.
        ClipInfo clip = _activeSfx.Find(s => s.source == toStop);
        Destroy(clip.source.gameObject);
    }

    public void PauseSfx()
    {
        for (int i = 0; i < _activeSfx.Count; ++i)
        {
            _activeSfx[i].source.Pause();
        }
    }

    public void UnPauseSfx()
    {
        for (int i = 0; i < _activeSfx.Count; ++i)
        {
            // Any source not currently playing is started, including one that Play held back by
            // its repeat check.
            if (!_activeSfx[i].source.isPlaying)
                _activeSfx[i].source.Play();
            
        }
    }

    private AudioSource Play(AudioClip clip, Vector3 position, float volume, bool loop = false, float pitch = 1f)
    {
        GameObject tempGO = new GameObject("Audio: " + clip.name);
        tempGO.transform.position = position;
        AudioSource source = tempGO.AddComponent<AudioSource>();

        // The master multiplier is applied here while ClipInfo stores the unscaled volume, e.g.
        // volume 0.5 with master 0.8 plays at 0.4 but 0.5 is recorded for later rescaling.
        SetSource(ref source, clip, volume * _masterSfxVolume);
        // Must come after SetSource, which always resets loop to false.
        source.loop = loop;
        source.pitch = pitch;

        // Example: the same clip requested at Time.time 2.00 and again at 2.03 gives 0.03, not
        // above 0.05, so the second source is created but not started. While timeScale is 0 the
        // check is skipped and the clip always plays.
        if (_lastPlayedSource == null || Time.timeScale == 0 || (_lastPlayedSource != null && (source.clip != _lastPlayedSource.clip || Time.time - _lastPlayedTime > _sameClipPlayThreshold)))
            source.Play();

        // The held-back source still becomes the reference, so a rapid burst of one clip keeps
        // restarting the 0.05 second window.
        _lastPlayedSource = source;
        _lastPlayedTime = Time.time;

        // Looping sources are never destroyed here; they live until Stop destroys them.
        if (!loop)
            Destroy(tempGO, clip.length);

        _activeSfx.Add(new ClipInfo() { source = source, defaultVolume = volume });

        return source;
    }

    private void SetSfxVolume(float masterVolume)
    {
        for (int i = 0; i < _activeSfx.Count; ++i)
        {
            // Rescales from the stored unscaled volume, e.g. defaultVolume 0.5 becomes 0 with
            // master 0 and 0.5 again with master 1.
            _activeSfx[i].source.volume = _activeSfx[i].defaultVolume * masterVolume;
        }

        _masterSfxVolume = masterVolume;
        SaveData.SetFloat("MasterSfxVolume", masterVolume, true);
    }

    private void UpdateActiveAudio()
    {
        // Collected first and removed in a second pass so the list is not changed while it is
        // walked by index.
        List<ClipInfo> toRemove = new List<ClipInfo>();

        for (int i = 0; i < _activeSfx.Count; ++i)
        {
            // Unity's bool conversion on a destroyed AudioSource gives false, which is how
            // finished or stopped sounds are detected.
            if (!_activeSfx[i].source)
                toRemove.Add(_activeSfx[i]);
        }

        for (int i = 0; i < toRemove.Count; ++i)
        {
            _activeSfx.Remove(toRemove[i]);
        }
    }

    private void SetSource(ref AudioSource source, AudioClip clip, float volume)
    {
        // Linear rolloff between 13 and 15 units, so the sound fades from full to silent over the
        // last 2 units of distance.
        source.rolloffMode = AudioRolloffMode.Linear;
        source.playOnAwake = false;
        source.dopplerLevel = 0.2f;
        source.minDistance = 13f;
        source.maxDistance = 15f;
        source.clip = clip;
        source.volume = volume;
        source.loop = false;
    }

    private void ToggleSfx(bool isOn)
    {
        float masterVolume = (isOn) ? 1f : 0f;
        SetSfxVolume(masterVolume);

        SaveData.SetBool("MuteSfx", isOn, false);
    }
}
