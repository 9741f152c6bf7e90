/*
 * Loads one clip per AUDIO_SFX named in Config/audio_config, then plays one-shots through a single
 * shared source and loops through a new child object per call. Loops are kept per sound so they
 * can be paused together. Init must run before PlaySFX, since both kinds of source hang off its
 * root. Mute and vibrate live in the save's player data; each toggle flips between 0 and 1 and
 * saves at once, and IsMute is read again on every play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 音效管理: plays the clips named by Config/audio_config; mute and vibrate are kept in the save.
/// </summary>
public class AudioManager
{
    private GameObject root;
    private AudioSource oneShotSource;
    private Dictionary<AUDIO_SFX, AudioClip> clips = new Dictionary<AUDIO_SFX, AudioClip>();
    private Dictionary<AUDIO_SFX, List<AudioSource>> loopSources = new Dictionary<AUDIO_SFX, List<AudioSource>>();

    public void Init()
    {
        // A second Init returns here, so the clips are loaded only once.
        if (root != null)
        {
            return;
        }
        root = new GameObject("AudioManager");
        UnityEngine.Object.DontDestroyOnLoad(root);
        oneShotSource = root.AddComponent<AudioSource>();

        AudioJson config = TSingleton<Global>.Singleton.m_ConfigManager.audioConfig;
        for (int i = 0; i < config.sfx.Length; i++)
        {
            // Enum.Parse throws on a name that is not an AUDIO_SFX member. clip[i] must pair with
            // sfx[i], and clip needs at least as many entries as sfx; a clip that Resources cannot
            // find is stored as null.
            AUDIO_SFX sfx = (AUDIO_SFX)Enum.Parse(typeof(AUDIO_SFX), config.sfx[i]);
            clips[sfx] = Resources.Load<AudioClip>("Audio/" + config.clip[i]);
        }
    }

    /// <summary>
    /// A looping sound gets its own object (the caller may destroy it); one-shots share one source.
    /// While muted nothing is played, but the source is still returned.
    /// </summary>
    public AudioSource PlaySFX(AUDIO_SFX sfx, bool loop = false)
    {
        AudioClip clip;
        clips.TryGetValue(sfx, out clip);
        if (!loop)
        {
            // A null clip or a mute skips playback only; the shared source is still returned.
            if (!IsMute() && clip != null)
            {
                oneShotSource.PlayOneShot(clip);
            }
            return oneShotSource;
        }

        GameObject go = new GameObject(sfx.ToString());
        go.transform.SetParent(root.transform);
        AudioSource source = go.AddComponent<AudioSource>();
        source.clip = clip;
        source.loop = true;
        if (!loopSources.ContainsKey(sfx))
        {
            loopSources.Add(sfx, new List<AudioSource>());
        }
        loopSources[sfx].Add(source);
        // A muted loop is still created and registered, so PauseLoopAudio reaches it too.
        if (!IsMute())
        {
            source.Play();
        }
        return source;
    }

    public void PauseLoopAudio(AUDIO_SFX sfx)
    {
        List<AudioSource> sources;
        if (!loopSources.TryGetValue(sfx, out sources))
        {
            return;
        }
        // Sources whose objects were destroyed are dropped.
        sources.RemoveAll(s => s == null);
        foreach (AudioSource source in sources)
        {
            source.Pause();
        }
    }

    public void ToggleMute()
    {
        PlayerData data = TSingleton<Global>.Singleton.m_SaveManager.playerData;
        // 0 becomes 1 and any nonzero value becomes 0.
        data.mute = data.mute == 0 ? 1 : 0;
        // 静音时背景音乐也不播放
        data.isplay = data.mute == 0;
        TSingleton<Global>.Singleton.m_SaveManager.SaveData();
    }

    public bool IsMute()
    {
        return TSingleton<Global>.Singleton.m_SaveManager.playerData.mute != 0;
    }

    public void ToggleVibrate()
    {
        PlayerData data = TSingleton<Global>.Singleton.m_SaveManager.playerData;
        data.vibrate = data.vibrate == 0 ? 1 : 0;
        TSingleton<Global>.Singleton.m_SaveManager.SaveData();
    }

    public bool IsVibrate()
    {
        return TSingleton<Global>.Singleton.m_SaveManager.playerData.vibrate != 0;
    }
}
