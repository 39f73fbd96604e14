/*
 * Plays sound effects through a pool of AudioSource components on its own GameObject, reusing an
 * idle source and adding a new one when all are busy. Delayed requests are held in two parallel
 * lists, a clip and its due time at the same index. Update hands each due clip back to
 * PlayAudioClip once Time.time reaches its time. Mute blocks new playback and mutes every pooled
 * source.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the sound effects: by name from Resources/Audio, or a clip, now or after a delay; nothing while muted.
/// </summary>
public class AudioManager : MonoBehaviour
{
    private bool m_bMute = false;
    private List<AudioSource> m_Sources = new List<AudioSource>();
    /// <summary>
    /// Parallel to m_DelayedTimes: index i of both lists describes one pending sound, so entries
    /// are added, removed and cleared together.
    /// </summary>
    private List<AudioClip> m_DelayedClips = new List<AudioClip>();
    private List<float> m_DelayedTimes = new List<float>();

    private static AudioManager _instance = null;
    public static AudioManager Instance
    {
        get
        {
            if (!_instance)
            {
                // Reuses a manager already in the scene; only when none exists is one created, on
                // a new GameObject that is kept across scene loads.
                _instance = (AudioManager)FindObjectOfType(typeof(AudioManager));
                if (!_instance)
                {
                    GameObject audioManager = new GameObject("AudioManager");
                    DontDestroyOnLoad(audioManager);
                    _instance = audioManager.AddComponent<AudioManager>();
                }
            }
            return _instance;
        }
    }

    public bool Mute
    {
        get { return m_bMute; }
        set
        {
            m_bMute = value;
            foreach (AudioSource source in m_Sources)
                source.mute = value;
        }
    }

    public void PlayOneShot(string name, float delay = 0.0f)
    {
        // Loads the clip by name from the Audio folder under Resources; an unknown name yields
        // null, which PlayAudioClip ignores.
        if (!m_bMute)
            PlayAudioClip(Resources.Load("Audio/" + name, typeof(AudioClip)) as AudioClip, delay);
    }

    public void PlayAudioClip(AudioClip clip, float delay = 0.0f)
    {
        if (m_bMute || clip == null)
            return;

        if (delay > 0.0f)
        {
            m_DelayedClips.Add(clip);
            // Stores an absolute due time: a call at Time.time 4.0 with delay 0.5 plays on the
            // first frame at or after 4.5.
            m_DelayedTimes.Add(Time.time + delay);
            return;
        }

        AudioSource freeSource = null;
        // Keeps the last idle source found, so a source that is still playing is never
        // interrupted.
        foreach (AudioSource source in m_Sources)
        {
            if (!source.isPlaying)
                freeSource = source;
        }
        if (freeSource == null)
        {
            freeSource = gameObject.AddComponent<AudioSource>();
            m_Sources.Add(freeSource);
        }
        freeSource.clip = clip;
        freeSource.Play();
    }

    public void StopAllSounds()
    {
        m_DelayedClips.Clear();
        m_DelayedTimes.Clear();
        foreach (AudioSource source in m_Sources)
            source.Stop();
    }

    void Update()
    {
        // Walks backwards so that RemoveAt does not shift entries still to be checked; each due
        // clip is replayed with no delay, so it plays at once unless mute was turned on in the
        // meantime.
        for (int i = m_DelayedClips.Count - 1; i >= 0; i--)
        {
            if (Time.time >= m_DelayedTimes[i])
            {
                AudioClip clip = m_DelayedClips[i];
                m_DelayedClips.RemoveAt(i);
                m_DelayedTimes.RemoveAt(i);
                PlayAudioClip(clip);
            }
        }
    }
}
