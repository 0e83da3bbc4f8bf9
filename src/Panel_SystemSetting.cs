/*
 * Runs a settings panel with music and sound volume sliders and three toggles: music on, sound on,
 * and cross-key control. Start first loads saved values from PlayerPrefs, then wires the click
 * handlers and builds one scale tween per check mark, disabled until a click plays it. Each toggle
 * flips its flag, replays its tween, shows or hides its mark and passes the new state to the audio
 * manager or Panel_Control. Slider moves reach the audio manager at once, but nothing is stored
 * until the return button saves all five values and removes the panel.
 */
using UnityEngine;

public class Panel_SystemSetting : MonoBehaviour {

    [SerializeField]
    private GameObject btn_Music;
    [SerializeField]
    private GameObject btn_Sound;
    [SerializeField]
    private GameObject btn_Operate;
    [SerializeField]
    private GameObject sp_Operate;
    [SerializeField]
    private GameObject sp_Confirm_M;
    [SerializeField]
    private GameObject sp_Confirm_S;
    [SerializeField]
    private GameObject btn_Return;

    [SerializeField]
    private UISlider slider_Music;
    [SerializeField]
    private UISlider slider_Sound;

    /// <summary>
    /// Built in Start from the check-mark objects; each click restarts one so its mark grows from
    /// scale zero to one over 0.05 seconds.
    /// </summary>
    private TweenScale scale_M;
    private TweenScale scale_S;
    private TweenScale scale_Operate;

    private Vector3 originV = new Vector3(0, 0, 0);
    private Vector3 lastV = new Vector3(1, 1, 1);

    /// <summary>
    /// Defaults that apply when no switch has been saved; InitializationSetting overwrites them
    /// when a key exists.
    /// </summary>
    private bool isMusicOn = true;
    private bool isSoundOn = true;
    private bool useCrossKey = true;

    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it refers to the most recently awakened panel
    /// while that panel exists.
    /// </summary>
    public static Panel_SystemSetting Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }
	// Use this for initialization
	void Start () {
        // Has to run before the SetActive calls below, so the check marks show the saved flags
        // rather than the field defaults.
        InitializationSetting();
        UIEventListener.Get(btn_Music).onClick = ClickBtn_Music;
        UIEventListener.Get(btn_Sound).onClick = ClickBtn_Sound;
        UIEventListener.Get(btn_Return).onClick = ClickBtn_Return;
        UIEventListener.Get(btn_Operate).onClick = ClickBtn_Operate;
        // Begin starts the tween at once, so it is disabled right after setup to keep the marks
        // from animating when the panel opens.
        scale_M = UITweener.Begin<TweenScale>(sp_Confirm_M, 0.05f);
        scale_M.from = originV;
        scale_M.to = lastV;
        scale_M.enabled = false;
        scale_S = UITweener.Begin<TweenScale>(sp_Confirm_S, 0.05f);
        scale_S.from = originV;
        scale_S.to = lastV;
        scale_S.enabled = false;
        scale_Operate = UITweener.Begin<TweenScale>(sp_Operate, 0.05f);
        scale_Operate.from = originV;
        scale_Operate.to = lastV;
        scale_Operate.enabled = false;
        sp_Confirm_M.SetActive(isMusicOn);
        sp_Confirm_S.SetActive(isSoundOn);
        sp_Operate.SetActive(useCrossKey);

	}

    /// <summary>
    /// The null check lets the slider change while no audio manager exists, with no volume sent.
    /// </summary>
    public void OnSliderChangeForMusic()
    {
        if (ResourceMgr<AudioClip, AudioManager>.Instance != null)
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.SetMusicVolume(slider_Music.value);
        }
    }

    public void OnSliderChangForSound()
    {
        if (ResourceMgr<AudioClip, AudioManager>.Instance != null)
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.SetSoundVolume(slider_Sound.value);
        }
    }


    private void ClickBtn_Return(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // Settings are written to storage only here; volume and switch changes already reached the
        // audio manager live.
        PlayerPrefs.SetFloat("BackGround_Music", slider_Music.value);
        PlayerPrefs.SetFloat("BackGround_Sound", slider_Sound.value);
        // Switches are stored as 1 for on and 0 for off; on load, any value other than 1 counts as
        // off.
        if (isSoundOn)
            PlayerPrefs.SetInt("BackGround_Sound_Switch", 1);
        else
            PlayerPrefs.SetInt("BackGround_Sound_Switch", 0);
        if (isMusicOn)
            PlayerPrefs.SetInt("BackGround_Music_Switch", 1);
        else
            PlayerPrefs.SetInt("BackGround_Music_Switch", 0);

        // A stored 1 means cross-key mode, the same meaning GetIsOldOperate reads back.
        if (useCrossKey)
            PlayerPrefs.SetInt("oldOperation", 1);
        else
            PlayerPrefs.SetInt("oldOperation", 0);
       
        GameUIControl.Instance.DeletePanel(gameObject);
    }

    private void ClickBtn_Operate(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        useCrossKey = useCrossKey ? false : true;
        // Resetting before playing replays the grow animation from zero even if the previous one
        // is still running.
        scale_Operate.ResetToBeginning();
        scale_Operate.PlayForward();
        // Turning a toggle off hides its mark at once, so the tween is only seen when a toggle
        // turns on.
        sp_Operate.SetActive(useCrossKey);
        Panel_Control.Instance.UseCrossKey(useCrossKey);
    }

    private void ClickBtn_Music(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        isMusicOn = isMusicOn ? false : true;
        scale_M.ResetToBeginning();
        scale_M.PlayForward();
        sp_Confirm_M.SetActive(isMusicOn);
        ResourceMgr<AudioClip, AudioManager>.Instance.SetMusicSwitch(isMusicOn);
    }

    private void ClickBtn_Sound(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        isSoundOn = isSoundOn ? false : true;
        scale_S.ResetToBeginning();
        scale_S.PlayForward();
        sp_Confirm_S.SetActive(isSoundOn);
        ResourceMgr<AudioClip, AudioManager>.Instance.SetSoundSwitch(isSoundOn);
    }

    /// <summary>
    /// Missing volume keys give half volume (0.5), and missing switch keys keep the field defaults.
    /// </summary>
    private void InitializationSetting()
    {
        if (PlayerPrefs.HasKey("BackGround_Music"))
        {
            slider_Music.value = PlayerPrefs.GetFloat("BackGround_Music");
        }
        else
        {
            slider_Music.value = 0.5f;
        }

        if (PlayerPrefs.HasKey("BackGround_Sound"))
        {
            slider_Sound.value = PlayerPrefs.GetFloat("BackGround_Sound");
        }
        else
        {
            slider_Sound.value = 0.5f;
        }

        if (PlayerPrefs.HasKey("BackGround_Sound_Switch"))
        {
            if (PlayerPrefs.GetInt("BackGround_Sound_Switch") == 1)
                isSoundOn = true;
            else
                isSoundOn = false;
        }
        if (PlayerPrefs.HasKey("BackGround_Music_Switch"))
        {
            if (PlayerPrefs.GetInt("BackGround_Music_Switch") == 1)
                isMusicOn = true;
            else
                isMusicOn = false;
        }

        if (PlayerPrefs.HasKey("oldOperation"))
        {
            if (PlayerPrefs.GetInt("oldOperation") == 1)
                useCrossKey = true;
            else
                useCrossKey = false;

            if (Panel_Control.Instance != null)
            {
                Panel_Control.Instance.UseCrossKey(useCrossKey);
            }
        }
        else
        {
            // With no saved choice, cross-key mode is used, and the control panel, if present, is
            // told the resolved mode in both branches.
            useCrossKey = true;
            if (Panel_Control.Instance != null)
            {
                Panel_Control.Instance.UseCrossKey(useCrossKey);
            }
        }

    }

    /// <summary>
    /// Static so the saved mode can be read without an open panel. A stored 0 or 2 returns false,
    /// and a missing key returns true, the same default InitializationSetting uses.
    /// </summary>
    public static bool GetIsOldOperate()
    {
        if (PlayerPrefs.HasKey("oldOperation"))
        {
            if (PlayerPrefs.GetInt("oldOperation") == 1)
                return true;
            else
                return false;
        }
        else
            return true;
    }


}
