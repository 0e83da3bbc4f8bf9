/*
 * Plays sound effects one-shot and background music looped on two AudioSources added in Awake.
 * Awake also restores the volumes and on/off switches from PlayerPrefs. The setters change the
 * live sources directly.
 */
using UnityEngine;

/// <summary>
/// 声音管理：背景音乐与音效，音量与开关
/// </summary>
public class AudioManager : ResourceMgr<AudioClip, AudioManager>
{
    /// <summary>
    /// Both effects and music clips are fetched through Get2 with this group.
    /// </summary>
    private const int SoundGroup = 1;

    private float m_MusicVolume = 0.5f;

    private float m_SoundVolume = 0.5f;

    private bool m_MusicOn = true;

    private bool m_SoundOn = true;

    /// <summary>
    /// 放背景音乐的声源（循环）
    /// </summary>
    private AudioSource m_BgmSource;

    /// <summary>
    /// 放音效的声源
    /// </summary>
    private AudioSource m_Source;

    void Awake()
    {
        m_Source = gameObject.AddComponent<AudioSource>();
        // 系统设置（Panel_SystemSetting）上次保存的音量与开关
        m_MusicVolume = PlayerPrefs.GetFloat("BackGround_Music", 0.5f);
        m_SoundVolume = PlayerPrefs.GetFloat("BackGround_Sound", 0.5f);
        m_Source.volume = m_SoundVolume;
        // Each switch is stored as an int where 1 means on. Missing keys give on, at volume 0.5.
        m_MusicOn = PlayerPrefs.GetInt("BackGround_Music_Switch", 1) == 1;
        m_SoundOn = PlayerPrefs.GetInt("BackGround_Sound_Switch", 1) == 1;
        m_BgmSource = gameObject.AddComponent<AudioSource>();
        m_BgmSource.loop = true;
        m_BgmSource.volume = m_MusicVolume;
    }

    public void ClickPlay(SoundType type)
    {
        PlaySound(type);
    }

    public void BicycleBellPlay(SoundType type)
    {
        PlaySound(type);
    }

    public void PlaySound(SoundType type)
    {
        // While sound is off or at zero volume, no clip is fetched at all.
        if (m_SoundOn && m_SoundVolume > 0f)
        {
            m_Source.PlayOneShot(Get2(type.ToString(), SoundGroup));
        }
    }

    /// <summary>
    /// 按区域放背景音乐
    /// </summary>
    public void BGMAudioPlay(GameAreaType area)
    {
        // The clip is set even while music is off, so a later SetMusicSwitch(true) plays this
        // area's music.
        m_BgmSource.clip = Get2("bgm_" + area, SoundGroup);
        if (m_MusicOn)
        {
            m_BgmSource.Play();
        }
    }

    public void SetMusicVolume(float volume)
    {
        // Only the live source changes here; nothing is written back to PlayerPrefs.
        m_MusicVolume = volume;
        m_BgmSource.volume = volume;
    }

    public void SetSoundVolume(float volume)
    {
        m_SoundVolume = volume;
        m_Source.volume = volume;
    }

    public void SetMusicSwitch(bool on)
    {
        m_MusicOn = on;
        if (on)
        {
            m_BgmSource.Play();
        }
        else
        {
            m_BgmSource.Stop();
        }
    }

    public void SetSoundSwitch(bool on)
    {
        m_SoundOn = on;
    }
}
