/*
 * Handles overworld input: a free drag pad and an optional cross key choose one of four facing
 * directions, and three buttons toggle running shoes, toggle the bicycle, or act on the tile in
 * front of the player. The press callbacks record an anchor point, and Update compares the touch
 * position against it to turn the arrow and pick a direction. HandleMovePlayer then turns or steps
 * the player using a short hold timer. Only one of the pad or the cross key can be active at a
 * time, because each press callback ignores input while the other is held. Running and cycling are
 * kept mutually exclusive by the two button callbacks calling each other.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Panel_Control : MonoBehaviour
{
    public static Panel_Control Instance { get; private set; }

    public GameObject btnY;//自转车
    public GameObject btnB;//跑鞋
    public GameObject btnA;//行动
    public UITexture arrows;//箭头
    public GameObject btnMove;//移动
    public GameObject crosskey;

    public CrossKey btnUp;
    public CrossKey btnLeft;
    public CrossKey btnDown;
    public CrossKey btnRight;

    /// <summary>
    /// Rotated toward the touch while the cross key is held.
    /// </summary>
    public Transform arrowsCK;//箭头十字

    private RoleDir recordDir;
    private PlayerControl playerCtrl;
    private MapManager mapMar;

    private bool bBicycle;//自行车
    private bool bRun;//跑鞋

    /// <summary>
    /// True while the drag pad is pressed.
    /// </summary>
    private bool bCtrlPass;
    /// <summary>
    /// Hold time for the current press. Below 0.12 seconds HandleMovePlayer only turns or takes one
    /// step.
    /// </summary>
    private float timeCount;
    /// <summary>
    /// Stops the initial turn or step from repeating on every frame of the opening 0.12 seconds.
    /// </summary>
    private bool bHandle;

    /// <summary>
    /// True while the cross key is pressed.
    /// </summary>
    private bool bCrossPass;

    private bool runAction;
    private bool bicycleAction;

    /// <summary>
    /// Anchor the touch is measured from: the first touch point for the pad, or the cross key's
    /// centre.
    /// </summary>
    private Vector3 fixedPoint;
    private float ignoreRadius;
    private float maxRadius;

    private AudioManager audioMgr;

    public bool isInstanceFishingRod = false;
    public bool isInstanceSeed = false;
    /// <summary>
    /// True until a step onto a fishing spot has shown the rod automatically.
    /// </summary>
    public bool isFirstInstanceFishingRod = true;//在岸边首次钓鱼不会显示

    void Awake()
    {
        Instance = this;
        audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;
        // Every player step checks whether the fishing rod item should be shown or hidden.
        EventManager.AddEventListener("MOE_PLAYER_STEP", ShowFishingRod);

    }

    void OnDestroy()
    {
        Instance = null;
        EventManager.RemoveEventListener("MOE_PLAYER_STEP", ShowFishingRod);

    }

    void Start ()
    {
        playerCtrl = PlayerControl.Instance;
        mapMar = MapManager.Instance;

        recordDir = RoleDir.nullDir;

        UIEventListener.Get(btnY).onClick = BtnYCB;
        UIEventListener.Get(btnB).onClick = BtnBCB;
        UIEventListener.Get(btnA).onClick = BtnACB;
        UIEventListener.Get(btnMove).onPress = BtnMoveCB;
        UIEventListener.Get(crosskey).onPress = BtnCrossCB;
        arrows.gameObject.SetActive(false);
     
        // Drags shorter than 15 units are ignored, and the arrow's length is capped at 230.
        ignoreRadius = 15;
        maxRadius = 230;

        CheckButtonAction();
        SetGray(btnB, true);
        SetGray(btnY, true);
        UseCrossKey(Panel_SystemSetting.GetIsOldOperate());
        StartCoroutine(CheckShow());
    }

    /// <summary>
    /// Shows the running-shoes and bicycle buttons only when the player holds items 3037 and 3038.
    /// </summary>
    public void CheckButtonAction()
    {
        GameData data = DataManager.I.currData;

        ActionRunShoes(data.HasItem(3037));
        ActionBicycle(data.HasItem(3038));
    }

    /// <summary>
    /// Waits for scene loading to finish, then matches the buttons to the player's restored state.
    /// </summary>
    IEnumerator CheckShow()
    {
        while (HandleLoadScene.bLoading)
        {
            yield return null;
        }

        if (playerCtrl.playState == PlayState.bicycle_idle || 
            playerCtrl.playState == PlayState.bicycle)
        {
            bBicycle = true;
            SetGray(btnY, false);
        }
        else
        {
            bRun = playerCtrl.bRun;
            SetGray(btnB, !playerCtrl.bRun);
        }
    }

    public void ResetBicycleBtn(bool bAct)
    {
        // Returns early when the state is unchanged, so the button colour is not rewritten.
        if (bBicycle == bAct)
        {
            return;
        }
        bBicycle = bAct;
        SetGray(btnY, !bAct);
    }

    public void ResetRunBtn(bool bAct)
    {
        if (bRun == bAct)
        {
            return;
        }
        
		// Without a player the stored flag is left unchanged, so a later call will try again.
		if (PlayerControl.Instance == null)
		{
			return;
		}
        bRun = bAct;
        PlayerControl.Instance.bRun = bAct;
        SetGray(btnB, !bAct);
    }

    public void UseCrossKey(bool bUse)
    {
        crosskey.SetActive(bUse);
    }

    void BtnMoveCB(GameObject go, bool state)
    {
        // Ignored while the cross key is held.
        if (bCrossPass)
        {
            return;
        }
        bCtrlPass = state;
        timeCount = 0;
        bHandle = false;

        if (state)
        {
            // The arrow is placed at the press point but stays hidden until the drag passes
            // ignoreRadius.
            fixedPoint = UICamera.lastWorldPosition;
            arrows.transform.position = fixedPoint;
        }
        else
        {
            arrows.gameObject.SetActive(false);
        }
    }

    void BtnCrossCB(GameObject go, bool state)
    {
        // Ignored while the drag pad is held.
        if (bCtrlPass)
        {
            return;
        }
        bCrossPass = state;
        timeCount = 0;
        bHandle = false;

        if (state)
        {
            fixedPoint = crosskey.transform.position;
        }
        else
        {
            ResetCrossKey();
            recordDir = RoleDir.nullDir;
        }
    }

    void Update()
    {
        // No input is handled on maps without an event map, or during battle.
        if (mapMar.currMap.eventMap == null)
        {
            return;
        }

        if (MonoSingleton<BattleMgr>.Instance.battling)
        {
            return;
        }


        Vector3 realTouchPos = GetNearTouchPos();
        float touchDist = 0;
        if (bCtrlPass || bCrossPass)
        {
            realTouchPos = GameUIControl.Instance.mCamera.ScreenToWorldPoint(realTouchPos);
            Vector3 touchDiff = transform.InverseTransformPoint(realTouchPos);
            Vector3 fixedDiff = transform.InverseTransformPoint(fixedPoint);
            // The distance is measured in this panel's local space, so the radii are in panel
            // units.
            touchDist = (touchDiff - fixedDiff).magnitude;
            if (touchDist >= ignoreRadius)
            {
                float radian = Mathf.Atan2((realTouchPos.y - fixedPoint.y), (realTouchPos.x - fixedPoint.x));
                // Converts the atan2 angle to degrees. For example, a touch straight above the
                // anchor gives 90.
                float val = (radian / Mathf.PI) * 180;
                if (bCtrlPass)
                {
                    // The 90-degree offset means a touch straight above leaves the arrow
                    // unrotated.
                    arrows.transform.rotation = Quaternion.AngleAxis(val - 90, Vector3.forward);
                    if (touchDist > maxRadius)
                    {
                        touchDist = maxRadius;
                    }
                    arrows.height = (int)touchDist;
                }
                else if (bCrossPass)
                {
                    arrowsCK.transform.rotation = Quaternion.AngleAxis(val, Vector3.forward);
                }
            }
            else
            {
                if (bCtrlPass)
                {
                    if (arrows.gameObject.activeSelf)
                    {
                        arrows.gameObject.SetActive(false);
                    }
                }
                else
                {
                    ResetCrossKey();
                    recordDir = RoleDir.nullDir;
                }
            }
        }

        // This comes after the visual update so the arrow still follows the finger while the
        // player is busy.
        if (playerCtrl.bMove ||
            playerCtrl.bTransfer ||
            playerCtrl.bPushing ||
            playerCtrl.bFishing)
        {
            return;
        }

        if (bCtrlPass || bCrossPass)
        {
            Vector3 lastDiff = (realTouchPos - fixedPoint);
            if (touchDist < ignoreRadius)
            {
                return;
            }
            else if (bCtrlPass && !arrows.gameObject.activeSelf)
            {
                arrows.gameObject.SetActive(true);
            }

            // Picks the dominant axis within each quadrant. For example, a difference of (30, -50)
            // chooses down because 50 > 30. Ties go to right or left.
            if (lastDiff.y >= 0 && lastDiff.x >= 0)
            {
                if (lastDiff.y > lastDiff.x)
                {
                    HandleMovePlayer(RoleDir.up);
                }
                else
                {
                    HandleMovePlayer(RoleDir.right);
                }
            }
            else if (lastDiff.y >= 0 && lastDiff.x < 0)
            {
                if (lastDiff.y > Mathf.Abs(lastDiff.x))
                {
                    HandleMovePlayer(RoleDir.up);
                }
                else
                {
                    HandleMovePlayer(RoleDir.left);
                }
            }
            else if (lastDiff.y < 0 && lastDiff.x >= 0)
            {
                if (Mathf.Abs(lastDiff.y) > lastDiff.x)
                {
                    HandleMovePlayer(RoleDir.down);
                }
                else
                {
                    HandleMovePlayer(RoleDir.right);
                }
            }
            else
            {
                if (lastDiff.y < lastDiff.x)
                {
                    HandleMovePlayer(RoleDir.down);
                }
                else
                {
                    HandleMovePlayer(RoleDir.left);
                }
            }
        }
    }

    /// <summary>
    /// While the hold is under 0.12 seconds it reacts once: it turns the player if the facing
    /// differs, or steps if the player already faces that way. After that it steps every frame.
    /// </summary>
    void HandleMovePlayer(RoleDir dir)
    {
        if (bCrossPass)
        {
            if (recordDir != dir)
            {
                SetCrossKey(dir);
            }
            recordDir = dir;
        }

        // A short tap on a new direction only turns the player, and holding past 0.12 seconds
        // starts walking.
        if (timeCount > 0.12f)
        {
            playerCtrl.MoveRole(dir);
        }
        else
        {
            timeCount += Time.deltaTime;
            if (!bHandle)
            {
                if (playerCtrl.roleDir != dir)
                {
                    playerCtrl.SetDirection(dir);
                }
                else
                {
                    playerCtrl.MoveRole(dir);
                    // Pushes the timer past 0.12 so that, after an immediate step, later frames
                    // move continuously.
                    timeCount ++;
                }
                bHandle = true;
            }
        }
    }

    void SetCrossKey(RoleDir dir)
    {
        ResetCrossKey();
        switch (dir)
        {
            case RoleDir.up:
                btnUp.Pass(true);
                break;
            case RoleDir.left:
                btnLeft.Pass(true);
                break;
            case RoleDir.down:
                btnDown.Pass(true);
                break;
            case RoleDir.right:
                btnRight.Pass(true);
                break;
        }
    }

    void ResetCrossKey()
    {
        btnUp.Pass(false);
        btnLeft.Pass(false);
        btnDown.Pass(false);
        btnRight.Pass(false);
    }

    /// <summary>
    /// Chooses the touch with the smallest screen-position magnitude, which is the one closest to
    /// the bottom-left origin. With no touches it returns the default position (0, 0).
    /// </summary>
    Vector3 GetNearTouchPos()
    {
        Touch touch = new Touch();
        float minSqr = Mathf.Infinity;
        float tempSqr = 0;
        foreach (Touch tempTouch in Input.touches)
        {
            tempSqr = tempTouch.position.sqrMagnitude;
            if (tempSqr < minSqr)
            {
                minSqr = tempSqr;
                touch = tempTouch;
            }
        }
        return touch.position;
    }

    /// <summary>
    /// 自行车按钮回调
    /// </summary>
    /// <param name="go"></param>
    void BtnYCB(GameObject go)
    {
        // Does nothing unless the bicycle item is owned. Cycling is refused with a henchman or
        // while swimming, and on areas where TransferManager forbids it.
        if (!bicycleAction)
        {
            return;
        }
        if ((playerCtrl.henchman != null) || playerCtrl.bSwim)
        {
            GetAwardsManager.Instance.SetMallTips(Localization.Get("k130017"));
            return;
        }

        if (!TransferManager.Instance.IsAllowBicycle())
        {
            GetAwardsManager.Instance.SetMallTips(Localization.Get("k130018"));

            return;
        }

        if (playerCtrl.playState != PlayState.bicycle && 
            playerCtrl.playState != PlayState.bicycle_idle)
        {
            ResourceMgr<AudioClip, AudioManager>.Instance.BicycleBellPlay(SoundType.BicycleBell);
            playerCtrl.ChangePlayState(PlayState.bicycle_idle);
            SetGray(btnY, false);
            bBicycle = true;

            // Turning off running here does not call back into this method, because the player is
            // no longer running after the toggle.
            if (playerCtrl.bRun)
            {
                BtnBCB(null);
            }
        }
        else
        {
            playerCtrl.ChangePlayState(PlayState.idle);
            SetGray(btnY, true);
            bBicycle = false;
        }
    }

    /// <summary>
    /// 跑鞋按钮回调
    /// </summary>
    /// <param name="go"></param>
    void BtnBCB(GameObject go)
    {
        if (!runAction)
        {
            return;
        }
        if ((playerCtrl.henchman != null) || playerCtrl.bSwim)
        {
            GetAwardsManager.Instance.SetMallTips(Localization.Get("k130017"));
            return;
        }
        // Toggles running. If this turns it on while cycling, BtnYCB gets off the bicycle, and
        // that branch does not call back here.
        playerCtrl.bRun = !playerCtrl.bRun;
        bRun = playerCtrl.bRun;
        SetGray(btnB, !playerCtrl.bRun);

        if (playerCtrl.bRun && bBicycle)
        {
            BtnYCB(null);
        }
    }

    /// <summary>
    /// 行动按钮回调
    /// </summary>
    /// <param name="go"></param>
    void BtnACB(GameObject go)
    {
        audioMgr.ClickPlay(SoundType.Click);
        int x, y;
        // Every interaction below targets the tile in front of the player, adjusted by
        // CheckOffset.
        playerCtrl.GetForwardPoint(out x, out y);
        mapMar.CheckOffset(ref x, ref y);

        // These handlers are all called in turn, each checking the same tile.
        mapMar.OpenZhiliaoyiqi(x, y);//仪器操作
        mapMar.LanSysOpen(x, y);//牧场
        mapMar.GameCenterPlay(x, y);//竞技场
        mapMar.OpenPokeStore(x, y);//精灵商店
        mapMar.CelestialMonsterChallange(x, y);//完成神明任务后与雅典娜交鞅进入
        mapMar.OpenPokemonChoasBattle(x, y);//跳转圣殿战
        mapMar.OpenCompositionPokemonPanel(x, y);//精灵融合
        if (DataManager.I.currData.isCanClickTiaoheJiqi) {

            mapMar.OpenItemComposition(x, y);//物品调合
        }
        mapMar.OpenSuperEvolutionPanel(x, y);//超进化
        mapMar.ClickFruitTreeOrLand(x, y);//结果子地
        if (mapMar.AllowFishingAction())
        {
            // Uses the rod on this button press only after a step has already shown it once and it
            // is not currently shown.
            if (isInstanceFishingRod == false && isFirstInstanceFishingRod == false)
            {
                if (Panel_UseItems.Instance != null)
                {
                    Panel_UseItems.Instance.UseFishingRod();
                }
            }
        }

        // From here, the first handler that reports success ends the press.
        if (mapMar.TryTriggerTimeSpaceGateEvent(x, y))
        {
            return;
        }
        if (mapMar.TryOpenTSUIMenu(x, y))
        {
            return;
        }
        if (MonoSingleton<TileMapTipsMgr>.Instance.CheckTips(x, y, TransferManager.Instance.currGameArea, TransferManager.Instance.currMapArea))
        {
            return;
        }

		if (mapMar.AskMutualObject(x, y))
		{
            return;
		}

        // NPC dialog is only reached when inLayer equals 9 and no dialog menu is already open.
        if (playerCtrl.inLayer != 9)
        {
            return;
        }

        if (MonoSingleton<UIDialogMenu>.Instance.opening)
        {
            return;
        }

        //check role in grid
        NPCBase npc = RoleManager.Instance.GetRoleInPoint(x, y) as NPCBase;
        if (npc != null)
        {
            System.Action OpenNPCSendInfo =
                () =>
                {
                    npc.IsStopMove = true;
                    npc.TowardToRole(playerCtrl);
                    npc.moveFinish = null;
                };
            // A moving NPC stops and faces the player only once its current move finishes.
            if (!npc.bMove)
            {
                OpenNPCSendInfo();
            }
            else
            {
                npc.moveFinish = OpenNPCSendInfo;
            }
            ShowUI(false);
            // The controls stay hidden for the dialog and return only when the callback reports
            // true.
            MonoSingleton<UIDialogMenu>.Instance.Open(npc, (isDef) =>
            {
                npc.IsStopMove = false;
                if (isDef)
                {
                    ShowUI(true);
                }
            });
		}
    }


    public void ShowUI(bool bShow)
    {
        gameObject.SetActive(bShow);
        // Clears both press states and their visuals, so the next show starts with nothing held.
        if (!bShow)
        {
            bCtrlPass = false;
            bCrossPass = false;
            ResetCrossKey();
            arrows.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 显示左下角的跑鞋按钮
    /// </summary>
    /// <param name="bAct"></param>
    public void ActionRunShoes(bool bAct)
    {
        runAction = bAct;
        btnB.SetActive(bAct);
    }

    /// <summary>
    /// 显示左下角的自行车按钮
    /// </summary>
    /// <param name="bAct"></param>
    public void ActionBicycle(bool bAct)
    {
        bicycleAction = bAct;
        btnY.SetActive(bAct);
    }

    /// <summary>
    /// 把按钮变灰
    /// </summary>
    /// <param name="go"></param>
    /// <param name="bUse"></param>
    void SetGray(GameObject go, bool bUse)
    {
        UISprite sp = go.GetComponent<UISprite>();
        Color c = sp.color;
        // Only the red channel changes: 0 when bUse is true, which callers pass for the off state,
        // and 1 otherwise.
        c.r = bUse ? 0 : 1;
        sp.color = c;
    }

    /// <summary>
    /// Runs on each player step. The first step onto a fishing spot shows the rod. Stepping off
    /// resets the flags and hides Panel_UseItems, unless a seed is shown there.
    /// </summary>
    void ShowFishingRod(object sender, InfoEventArgs info)
    {
        if (playerCtrl.inLayer != 9)
        {
            return;
        }

        if (mapMar.AllowFishingAction() && !isInstanceFishingRod && isFirstInstanceFishingRod)
        {
            if (Panel_UseItems.Instance != null)
            {
                isInstanceFishingRod = true;
                isFirstInstanceFishingRod = false;
                Panel_UseItems.Instance.UseFishingRod();

            }
        }
        else if (!mapMar.AllowFishingAction() && !isInstanceSeed)
        {
            isInstanceFishingRod = false;
            isFirstInstanceFishingRod = true;
            if (Panel_UseItems.Instance != null)
            {
                Panel_UseItems.Instance.UnShow();
            }
        }
    }
}
