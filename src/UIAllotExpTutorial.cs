/*
 * Runs an eight-step guided walkthrough (steps 0 to 7) that leads the player across several panels
 * to allot experience. PlayIt stores the finish callback and starts step 0, and each ShowTips call
 * sets up one step and registers the handler that calls the next step. Steps 0 and 1 advance when
 * the full-screen container is clicked, through the swappable clickContainer handler. Later steps
 * place the shared filter and finger over a button in another panel and ask that panel to call
 * back when the button is used. Step 7 passes tutorialEnd to Panel_Details, so the callback runs
 * when the last button is used.
 */
using UnityEngine;

public class UIAllotExpTutorial : UISingleton<UIAllotExpTutorial>
{
    [SerializeField]
    private GameObject filterPrefab;

    [SerializeField]
    private GameObject container;

    [SerializeField]
    private Transform finger;

    [SerializeField]
    private GameObject[] tips;

    /// <summary>
    /// Current handler for a click on the container; each step replaces it, so only the latest
    /// step's action runs.
    /// </summary>
    private System.Action clickContainer;

    private System.Action tutorialEnd;

    /// <summary>
    /// Created on the first ShowTips call from filterPrefab under root, then reused and toggled for
    /// every later step.
    /// </summary>
    private UIFilter filter;

    private void SetContainerEvent(System.Action onClick)
    {
        this.clickContainer = onClick;
    }

    /// <summary>
    /// The callback is kept until step 7, which hands it to Panel_Details as the final tutorial
    /// event.
    /// </summary>
    public void PlayIt(System.Action callback)
    {
        this.tutorialEnd = callback;
        this.ShowTips(0);
    }


    /// <summary>
    /// Calls SetActive only when the state changes; step 0 shows the container and step 2 hides it.
    /// </summary>
    private void ActiveContainer(bool state)
    {
        if (this.container.activeSelf != state)
        {
            this.container.SetActive(state);
        }
    }

    /// <summary>
    /// tips is indexed by steps before the switch, so tips needs an entry for each step number
    /// passed in. HideTips first clears whatever the previous step showed.
    /// </summary>
    private void ShowTips(int steps)
    {
        if (this.filter == null)
        {
            this.filter = NGUITools.AddChild(this.root, this.filterPrefab).GetComponent<UIFilter>();
        }
        this.HideTips();
        this.tips[steps].SetActive(true);
        switch (steps)
        {
            case 0:
                // Only step 0 checks Panel_Main.Instance for null; steps 2, 3 and the button
                // getters use it directly.
                if (Panel_Main.Instance != null)
                {
                    Panel_Main.Instance.ShowUI(true);
                    Panel_Main.Instance.TryFolding(true);
                }
                this.clickContainer = delegate ()
                {
                    ResourceMgr<AudioClip,AudioManager>.Instance.ClickPlay(SoundType.Click);
                    this.ShowTips(1);
                };
                this.ActiveContainer(true);
                return;
            case 1:
                this.clickContainer = delegate ()
                {
                    ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
                    this.ShowTips(2);
                };
                return;
            case 2:
                {
                    // From here on the container is hidden, so it no longer catches clicks and
                    // steps advance through panel events instead.
                    this.ActiveContainer(false);
                    UIWidget mainBtn = this.GetMainBtn();
                    this.filter.gameObject.SetActive(true);
                    this.filter.UpdatePanel(mainBtn, false);
                    this.finger.gameObject.SetActive(true);
                    this.finger.position = mainBtn.transform.position;
                    // A Y scale of -1 mirrors the finger vertically; steps 6 and 7 reset it to
                    // Vector3.one.
                    this.finger.localScale = new Vector3(1f, -1f, 1f);
                    Panel_Main.Instance.SetTutorialEvent(delegate
                    {
                        this.ShowTips(3);
                    });
                    return;
                }
            case 3:
                // The load mask stays up for the 0.2 second delay, and it is cleared inside the
                // delayed block after the next target is set up.
                GameUIControl.Instance.ShowLoadMask(true);
                LogicHelper.WaitForSeconds(delegate
                {
                    UIWidget pkmBtn = this.GetPkmBtn();
                    this.filter.gameObject.SetActive(true);
                    // Passing true makes UIFilter place its center at a fixed local position
                    // rather than on the widget, unless a Panel_tutorial_Copyboss instance exists.
                    this.filter.UpdatePanel(pkmBtn, true);
                    this.finger.gameObject.SetActive(true);
                    this.finger.position = pkmBtn.transform.position;
                    this.finger.localScale = new Vector3(1f, -1f, 1f);
                    Panel_Main.Instance.SetTutorialEvent(delegate
                    {
                        this.ShowTips(4);
                    });
                    GameUIControl.Instance.ShowLoadMask(false);
                }, 0.2f);
                return;
            case 4:
                {
                    UIWidget firstPkmBtn = this.GetFirstPkmBtn();
                    this.filter.gameObject.SetActive(true);
                    this.filter.UpdatePanel(firstPkmBtn, false);
                    this.finger.gameObject.SetActive(true);
                    this.finger.position = firstPkmBtn.transform.position;
                    this.finger.localScale = new Vector3(1f, -1f, 1f);
                    UIPokemonMenu.Instance.SetTutorialEvent(delegate
                    {
                        this.ShowTips(5);
                    });
                    return;
                }
            case 5:
                {
                    UIWidget allotExpBtn = this.GetAllotExpBtn();
                    this.filter.gameObject.SetActive(true);
                    this.filter.UpdatePanel(allotExpBtn, false);
                    this.finger.gameObject.SetActive(true);
                    this.finger.position = allotExpBtn.transform.position;
                    this.finger.localScale = new Vector3(1f, -1f, 1f);
                    // Registration waits until Panel_Details.Instance exists, because the details
                    // panel may not be up yet when this step starts.
                    LogicHelper.WaitUntil(() => Panel_Details.Instance != null, delegate
                    {
                        Panel_Details.Instance.SetTutorialEvent(delegate
                        {
                            this.ShowTips(6);
                        });
                    });
                    return;
                }
            case 6:
                GameUIControl.Instance.ShowLoadMask(true);
                // Waits one frame before looking up the button; the load mask covers the screen
                // until the details panel event has been registered.
                LogicHelper.WaitOneFrame(delegate
                {
                    UIWidget alotMaxExpBtn = this.GetAlotMaxExpBtn();
                    this.filter.gameObject.SetActive(true);
                    this.filter.UpdatePanel(alotMaxExpBtn, false);
                    this.finger.gameObject.SetActive(true);
                    this.finger.position = alotMaxExpBtn.transform.position;
                    this.finger.localScale = Vector3.one;
                    LogicHelper.WaitUntil(() => Panel_Details.Instance != null, delegate
                    {
                        Panel_Details.Instance.SetTutorialEvent(delegate
                        {
                            this.ShowTips(7);
                        });
                        GameUIControl.Instance.ShowLoadMask(false);
                    });
                });
                return;
            case 7:
                GameUIControl.Instance.ShowLoadMask(true);
                LogicHelper.WaitOneFrame(delegate
                {
                    UIWidget acceptAllotBtn = this.GetAcceptAllotBtn();
                    this.filter.gameObject.SetActive(true);
                    this.filter.UpdatePanel(acceptAllotBtn, false);
                    this.finger.gameObject.SetActive(true);
                    this.finger.position = acceptAllotBtn.transform.position;
                    this.finger.localScale = Vector3.one;
                    LogicHelper.WaitUntil(() => Panel_Details.Instance != null, delegate
                    {
                        // Last step: instead of advancing, the details panel is given the finish
                        // callback from PlayIt.
                        Panel_Details.Instance.SetTutorialEvent(this.tutorialEnd);
                        GameUIControl.Instance.ShowLoadMask(false);
                    });
                });
                return;
            default:
                Debug.LogWarning("233");
                return;
        }
    }

    /// <summary>
    /// Turns off every tip, the filter if it has been created, and the finger, so only the next
    /// step's items are shown.
    /// </summary>
    private void HideTips()
    {
        for (int i = 0, length = this.tips.Length; i < length; i++)
        {
            this.tips[i].SetActive(false);
        }
        if (this.filter != null)
        {
            this.filter.gameObject.SetActive(false);
        }
        this.finger.gameObject.SetActive(false);
    }

    private UIWidget GetMainBtn()
    { 
        return Panel_Main.Instance.btnShow.GetComponent<UIWidget>();
    }

    private UIWidget GetPkmBtn()
    {
        // The second entry in horList is used as the target for step 3.
        return Panel_Main.Instance.horList[1].GetComponent<UIWidget>();
    }

    private UIWidget GetFirstPkmBtn()
    {
        return UIPokemonMenu.Instance.GetFirstPkmBtn();
    }

    private UIWidget GetAllotExpBtn()
    {
        return FindObjectOfType<Panel_Details>().GetAllotExpBtn();
    }

    private UIWidget GetAlotMaxExpBtn()
    {
        return FindObjectOfType<Panel_Details>().GetAllotMaxExpBtn();
    }

    private UIWidget GetAcceptAllotBtn()
    {
        return FindObjectOfType<Panel_Details>().GetAcceptAllotExpBtn();
    }

    /// <summary>
    /// Routes every click on the container through ClickContainer, so each step can swap the action
    /// without rewiring the listener.
    /// </summary>
    private void Awake()
    {
        UIEventListener.Get(this.container).onClick = new UIEventListener.VoidDelegate(this.ClickContainer);
    }

    private void ClickContainer(GameObject go)
    {
        if (this.clickContainer != null)
        {
            this.clickContainer();
        }
    }

    /// <summary>
    /// Clears the singleton reference and held delegates so the destroyed instance is not reused.
    /// </summary>
    private void OnDestroy()
    {
        this.root = null;
        UIAllotExpTutorial._instance = null;
        this.filter = null;
        this.clickContainer = null;
        this.tutorialEnd = null;
    }
}
