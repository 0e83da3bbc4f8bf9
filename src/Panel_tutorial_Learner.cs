/*
 * Runs a one-time shop walkthrough: show the main menu, open the mall, switch to its
 * selected-goods tab and point at one boutique item. Check is the static entry point. It returns
 * at once if the saved flag is already set; otherwise it loads this panel and chains two
 * LogicHelper.WaitUntil waits, first for Awake to set Instance and then for battle to end, before
 * PlayTutorial starts. Each step arms a one-shot ClickPanel handler that triggers the real button
 * and then waits for a condition or a delay before drawing the next step. Close deletes the panel
 * and runs the callback, which records that the tutorial has played.
 */
using System;
using UnityEngine;

public class Panel_tutorial_Learner : MonoBehaviour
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
    private Action CallBack;//调用这个界面后的回调函数

    /// <summary>
    /// Created in FirstStep and reused by every later step.
    /// </summary>
    private UIFilter uiFilter;



    public static Panel_tutorial_Learner Instance { get; private set; }
    private void Awake()
    {
        // gameObject, bg and root all start hidden. findUIEnd shows root again, and PlayTutorial
        // shows both root and gameObject.
        Instance = this;
        gameObject.SetActive(false);
        bg.SetActive(false);
        root.SetActive(false);
    }

    /// <summary>
    /// Every lambda here reads Instance when it runs, not when Check is called, so each one sees
    /// the panel only after it has loaded and woken.
    /// </summary>
    public static void Check()
    {
        if (DataManager.I.currData.IsFirstPlayTutorial_Learner)
            return;

        // The played flag is set only through Close, after the panel is deleted. If the flow stops
        // before Close, the flag stays false and Check starts the tutorial again next time.
        Action tutorialEnd = () =>
        {
            DataManager.I.currData.IsFirstPlayTutorial_Learner = true;
        };
        Action playTutorial = () => // 如果当前没在战斗中，执行
        {
            Instance.PlayTutorial(tutorialEnd);
        };
        Func<bool> battleEnd = () =>
        {
            return !MonoSingleton<BattleMgr>.Instance.battling;
        };
        Action findUIEnd = () => // UI已经找到
        {
            Instance.root.SetActive(true);
            LogicHelper.WaitUntil(battleEnd, playTutorial); // 等待非战斗状态，然后执行
        };
        Func<bool> findUI = () => // 判断UI是否存在
        {
            return Instance != null;
        };
        Action<GameObject> FoundPanel = (GameObject go) => // 已经找到UI
        {
            LogicHelper.WaitUntil(findUI, findUIEnd); // 等待到UI的单例被初始化
        };
        // The load is asynchronous. FoundPanel only begins polling until Instance is non-null.
        GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_tutorial_Learner, FoundPanel);
    }

    /// <summary>
    /// Private, so it is reached only through Check's playTutorial callback.
    /// </summary>
    private void PlayTutorial(Action CallBack = null)
    {
        root.SetActive(true);
        gameObject.SetActive(true);
        this.CallBack = CallBack;

        Panel_Main.Instance.TryFolding(true);
        FirstStep();
    }

    private void FirstStep()
    {
        uiFilter = NGUITools.AddChild(root, ui_filter).GetComponent<UIFilter>();
        uiFilter.gameObject.SetActive(true);
        Vector3 pos = sp_teachers_head.transform.localPosition;
        pos.y = 86;
        sp_teachers_head.transform.localPosition = pos;
        ClickPanel.SetActive(true);

        uiFilter.UpdatePanel(Panel_Main.Instance.btnShow.GetComponent<UIWidget>());
        sp_teachers_head.SetActive(true);
        labTips.text = Localization.Get("k8361");
        // sp_finger's y of 198 set here is kept by SecondStep, which changes only x.
        sp_finger.transform.localPosition = new Vector3(470, 198, 0);

        UIEventListener.Get(ClickPanel).onClick = (GameObject go) =>
        {
            Panel_Main.Instance.OnClickBtnShow();
            uiFilter.gameObject.SetActive(false);

            sp_teachers_head.SetActive(false);
            bg.SetActive(true);

            UIEventListener.Get(ClickPanel).onClick = null;
            ClickPanel.SetActive(false);
            // SecondStep waits until the folding animation has stopped, so the highlight on
            // verList[0] is measured after the menu has finished moving.
            LogicHelper.WaitUntil(() => { return !Panel_Main.Instance.PlayingFoldingAnim(); }, SecondStep);
        };
    }

    private void SecondStep()
    {
        ClickPanel.SetActive(true);

        bg.SetActive(false);
        uiFilter.gameObject.SetActive(true);
        sp_teachers_head.SetActive(true);
        labTips.text = Localization.Get("k8362");

        // Only x changes: the finger moves from (470, 198) to (370, 198).
        Vector3 pos = sp_finger.transform.localPosition;
        pos.x = 370;
        sp_finger.transform.localPosition = pos;
        uiFilter.UpdatePanel(Panel_Main.Instance.verList[0].GetComponent<UIWidget>());
        UIEventListener.Get(ClickPanel).onClick = (GameObject go) =>
        {
            UIEventListener.Get(ClickPanel).onClick = null;
            uiFilter.gameObject.SetActive(false);
            sp_finger.SetActive(false);
            bg.SetActive(true);
            sp_teachers_head.SetActive(false);
            ClickPanel.SetActive(false);
            Panel_Main.Instance.OnClickBtnMall();

            // ThirdStep reads btn_SelectedExquisiteGoods from Panel_Mall.Instance, so it waits
            // until the mall singleton exists.
            LogicHelper.WaitUntil(() => { return Panel_Mall.Instance != null; }, ThirdStep);
        };
    }

    /// <summary>
    /// Scrolls sv so that target sits at the clip view's center, moved by offset. The clip center
    /// in panel space gives delta = target - center + offset, with any axis the view cannot scroll
    /// set to zero. The panel moves by -delta while clipOffset moves by +delta, so the visible
    /// window stays in place and the content shifts. Example: center (0,0), target (0,300),
    /// vertical-only view, offset (0,-125) gives delta (0,175). The new clip center is y = 175, so
    /// the target ends 125 units above it.
    /// </summary>
    private void AlignTarget(Transform target, UIScrollView sv, Vector3 offset)
    {
        Vector3[] corners = sv.panel.worldCorners;
        Vector3 viewCenterWorld = (corners[2] + corners[0]) * 0.5f;

        Transform svPanelTrans = sv.panel.cachedTransform;
        Vector3 viewCenter = svPanelTrans.InverseTransformPoint(viewCenterWorld);
        Vector3 localPos = svPanelTrans.InverseTransformPoint(target.position);
        Vector3 delta = localPos - viewCenter;

        if (!sv.canMoveHorizontally) delta.x = 0;
        if (!sv.canMoveVertically) delta.y = 0;
        delta.z = 0;
        delta += offset;

        svPanelTrans.localPosition -= delta;

        Vector4 clipOffset = sv.panel.clipOffset;
        clipOffset.x += delta.x;
        clipOffset.y += delta.y;
        sv.panel.clipOffset = clipOffset;
    }
    private void ThirdStep()
    {
        sp_finger.SetActive(true);
        sp_finger.transform.localPosition = new Vector3(178, 81, 0);
        ClickPanel.SetActive(true);
        sp_teachers_head.SetActive(true);
        var pos = sp_teachers_head.transform.localPosition;
        // The teacher head moves down to y = -205 for the mall steps.
        pos.y = -205;
        sp_teachers_head.transform.localPosition = pos;
        labTips.text = Localization.Get("k8363");
        GameObject btn = Panel_Mall.Instance.btn_SelectedExquisiteGoods;
        uiFilter.UpdatePanel(btn.GetComponent<UIWidget>());
        bg.SetActive(false);
        uiFilter.gameObject.SetActive(true);

        UIEventListener.Get(ClickPanel).onClick = (GameObject go) =>
        {
            Panel_Mall.Instance.OnClickBtnSelectedExquisiteGoods();
            uiFilter.gameObject.SetActive(false);
            sp_finger.SetActive(false);
            bg.SetActive(true);
            ClickPanel.SetActive(false);
            sp_teachers_head.SetActive(false);
            UIEventListener.Get(ClickPanel).onClick = null;
            // Gives the tab switch 0.3 s before FourthStep highlights an item inside it.
            LogicHelper.WaitForSeconds(FourthStep , 0.3f);
        };
    }
    private void FourthStep()
    {
        uiFilter.gameObject.SetActive(true);
        sp_finger.SetActive(true);
        
        bg.SetActive(false);
        
        sp_teachers_head.SetActive(true);
        labTips.text = Localization.Get("k8364");

        sp_finger.transform.localPosition = new Vector3(-405, -28, 0);


        // If the item is not found in the Boutique group, GetMallItem's null sends the flow to the
        // else branch, which ends the tutorial at once.
        UIMallItem mallItem = Panel_Mall.Instance.GetMallItem(3033, Mall.GroupType.Boutique);//数据中表里礼盒Id
        if (mallItem != null)
        {
            // The item is scrolled into view before the filter is fitted, so the highlight uses
            // its scrolled position.
            AlignTarget(mallItem.transform, Panel_Mall.Instance.scrollView, new Vector3(0f, -125, 0f));
           uiFilter.UpdatePanel(mallItem.GetComponent<UIWidget>());

            Vector3 pos = uiFilter.transform.localPosition;
            uiFilter.transform.localPosition = pos;
            ClickPanel.SetActive(true);
            // A tap on the overlay or on the tip background ends the tutorial. Each handler clears
            // only itself, and neither one presses the mall item.
            UIEventListener.Get(ClickPanel).onClick = go =>
            {
                UIEventListener.Get(ClickPanel).onClick = null;

                Close();
            };
            UIEventListener.Get(sp_tipsBG).onClick = go =>
            {
                UIEventListener.Get(sp_tipsBG).onClick = null;

                Close();
            };
        }
        else
        {
            Debug.LogWarning("找不到正确的ITem");
            Close();
        }

    }
    private void Close()
    {
        // Instance is cleared before the callback runs, so tutorialEnd runs with Instance already
        // null.
        Instance = null;
        GameUIControl.Instance.DeletePanel(gameObject);
        if (CallBack != null)
            CallBack();
    }
}
