/*
 * Walks the player from the main screen's show button to the save-or-load panel and highlights its
 * save control. The steps chain through one-shot ClickPanel handlers and SetMethodPause delays:
 * 0.7 s after opening the menu and 0.3 s after opening save or load. Each handler triggers the
 * real main-screen button before it schedules the next step. Close clears Instance, deletes the
 * panel and invokes the optional callback.
 */
using System.Collections;
using System;
using UnityEngine;

public class Panel_tutorial_Save : MonoBehaviour
{
    [SerializeField]
    private GameObject root;
    [SerializeField]
    private GameObject ui_filter;

    [SerializeField]
    private GameObject ClickPanel;

    [SerializeField]
    private GameObject sp_finger;

    [SerializeField]
    private GameObject bg;

    [SerializeField]
    private GameObject sp_teachers_head;

    [SerializeField]
    private UILabel labTips;

    [SerializeField]
    private GameObject sp_tipsBG;

    [SerializeField]
    private Action CallBack;

    /// <summary>
    /// Created in FirstStep. SecondStep and ThirdStep only retarget it and show or hide it.
    /// </summary>
    private UIFilter uiFilter;

    public static Panel_tutorial_Save Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
        bg.SetActive(false);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Unlike the other tutorials here, this one does not call TryFolding before the first step.
    /// </summary>
    public void PlayTutorial(Action CallBack = null)
    {
        this.CallBack = CallBack;
        gameObject.SetActive(true);
        FirstStep();
    }

    private void FirstStep()
    {
        // If the main panel is missing, the tutorial goes straight to Close, so the caller's
        // callback still runs.
        if (Panel_Main.Instance != null)
        {
            uiFilter = NGUITools.AddChild(root, ui_filter).GetComponent<UIFilter>();
            uiFilter.UpdatePanel(Panel_Main.Instance.btnShow.GetComponent<UIWidget>());

            sp_finger.SetActive(true);
            sp_finger.transform.localPosition = new Vector3(470, 198, 0);

            ClickPanel.SetActive(true);

            Vector3 pos = sp_teachers_head.transform.localPosition;
            pos.y = 86;
            sp_teachers_head.transform.localPosition = pos;
            sp_teachers_head.SetActive(true);
            labTips.text = Localization.Get("k8365");

            UIEventListener.Get(ClickPanel).onClick = (GameObject go) =>
            {
                UIEventListener.Get(ClickPanel).onClick = null;

                uiFilter.gameObject.SetActive(false);
                bg.SetActive(true);

                sp_teachers_head.SetActive(false);
                sp_finger.SetActive(false);

                Panel_Main.Instance.OnClickBtnShow();
                StartCoroutine(SetMethodPause(0.7f, () => { SecondStep(); }));
        };
        }
        else
        {
            Debug.LogWarning("主界面UI并不存在");
            Close();
        }
    }

    private void SecondStep()
    {
        sp_finger.SetActive(true);
        sp_finger.transform.localPosition = new Vector3(120, 198, 0);
        // Moves the highlight onto main-screen entry 3, which this step presses through
        // OnClickBtnSaveOrLoad.
        uiFilter.UpdatePanel(Panel_Main.Instance.verList[3].GetComponent<UIWidget>());

        bg.SetActive(false);
        uiFilter.gameObject.SetActive(true);

        sp_teachers_head.SetActive(true);
        labTips.text = Localization.Get("k8366");

        ClickPanel.SetActive(true);
        UIEventListener.Get(ClickPanel).onClick = (GameObject go) =>
        {
            UIEventListener.Get(ClickPanel).onClick = null;

            bg.SetActive(true);
            uiFilter.gameObject.SetActive(false);
            sp_teachers_head.SetActive(false);
            sp_finger.SetActive(false);
            // ClickPanel stays hidden during the 0.3 s wait and is shown again in ThirdStep.
            ClickPanel.SetActive(false);

            Panel_Main.Instance.OnClickBtnSaveOrLoad();
            StartCoroutine(SetMethodPause(0.3f, () => { ThirdStep(); }));
        };
    }

    private void ThirdStep()
    {
        sp_finger.SetActive(true);
        sp_finger.transform.localPosition = new Vector3(-227, 156, 0);

        // If the save-or-load panel has not appeared within the 0.3 s delay, the tutorial ends
        // without highlighting anything.
        if (UISingleton<Panel_SaveOrLoad>.Instance == null)
        {
            Close();
            return;
        }

        uiFilter.UpdatePanel(UISingleton<Panel_SaveOrLoad>.Instance.GetSaveWidget());

        bg.SetActive(false);
        uiFilter.gameObject.SetActive(true);

        Vector3 pos = sp_teachers_head.transform.localPosition;
        // The teacher head moves down to y = -84 so it sits clear of the highlighted save control.
        pos.y = -84;
        sp_teachers_head.transform.localPosition = pos;
        sp_teachers_head.SetActive(true);
        labTips.text = Localization.Get("k8367");

        ClickPanel.SetActive(true);
        // This last tap only closes the tutorial and does not press the save control.
        UIEventListener.Get(ClickPanel).onClick = (GameObject go) =>
        {
            Close();
        };
    }

    /// <summary>
    /// Waits t seconds of scaled time and then invokes method. It stops if this panel is disabled
    /// or destroyed first.
    /// </summary>
    private IEnumerator SetMethodPause(float t, Action method)
    {
        yield return new WaitForSeconds(t);
        method();
    }
    private void Close()
    {
        // Instance is cleared before the callback, so the callback sees
        // Panel_tutorial_Save.Instance as null.
        Instance = null;
        GameUIControl.Instance.DeletePanel(gameObject);
        if (CallBack != null)
            CallBack();
    }
}
