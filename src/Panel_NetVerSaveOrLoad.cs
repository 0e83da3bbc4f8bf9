/*
 * Handles the cloud copy of the player's save by sending `DT_ULSAVE` game-logic messages whose
 * first int32 picks the request: 1 downloads, 0 uploads a compressed JSON save, 2 deletes, and 3
 * uploads the player's icon and name. Downloads fill `currData` and the shared `NetVerUtil` flags
 * and summary, which the info windows and load methods read afterwards, so a download or a local
 * copy must come before `ReadNetData`, `ReadLocalData` or `ComperaSaveData`. Summaries are built
 * into `SaveInfoModel` objects and shown in a one-slot or two-slot `NetSaveInfo` panel. Successful
 * save uploads are followed by a player-info upload before their callbacks run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;


/// <summary>
/// NetSaveInfo 用于显示2个游戏存档操作界面
/// </summary>
public class Panel_NetVerSaveOrLoad : UISingleton<Panel_NetVerSaveOrLoad>
{
    #region Const
    /// <summary>
    /// One-slot panel; `OpenInfoWin` with a single model initializes it and makes it the current
    /// panel.
    /// </summary>
    [SerializeField]
    private NetSaveInfo m_PnlforSaveInfo_One = null;
    /// <summary>
    /// Two-slot panel used to show the server and local summaries side by side.
    /// </summary>
    [SerializeField]
    private NetSaveInfo m_PnlforSaveInfo_Two = null;
    /// <summary>
    /// Name-entry panel, shown by `SaveGameData` for a new game and hidden once the named save has
    /// uploaded.
    /// </summary>
    [SerializeField]
    private GameObject m_Pnl_Input = null;
    [SerializeField]
    private UIInput m_InputLab = null;
    /// <summary>
    /// Wired to `NameConfirmClick` in `Awake`.
    /// </summary>
    [SerializeField]
    private GameObject m_btn_Confirm = null;

    /// <summary>
    /// Whichever info panel `OpenInfoWin` opened last. It is null until then, and `ClickClose`,
    /// `ReadNetData`, `ReadLocalData` and `UpLoadDataToServer` deactivate it without a null check,
    /// so an info window must be opened first.
    /// </summary>
    private GameObject m_CurrentPanel = null;
    /// <summary>
    /// Cached in `Awake`, as are the next three fields; every server request goes through this
    /// instance.
    /// </summary>
    private RemoteCommunicationMar rmMar;
    private NetVerUtil m_NetVerUtil;
    /// <summary>
    /// Starts as the `NetVerUtil` model, but `SetSaveInfoToModel` replaces it with a fresh instance
    /// on every call.
    /// </summary>
    private SaveInfoModel m_SaveInfoModel;
    /// <summary>
    /// Stays the `NetVerUtil` instance; `SetServerInfoToModel` overwrites it in place each time.
    /// </summary>
    private SaveInfoModel m_ServerInfoModel;
    /// <summary>
    /// Set by `GetSaveDataFromServer` and read later inside `DownLoadSaveData`'s reply handler to
    /// choose the failure branch, so a download started from `SaveGameData` uses whatever type was
    /// stored last.
    /// </summary>
    private OperaType m_BtnType;
    private string m_PlayerIcon;
    private string m_PlayerName;
    /// <summary>
    /// Invoked just before the Play scene is loaded in `ReadNetData` and `ReadLocalData`; cleared
    /// in `OnDestroy`.
    /// </summary>
    public Action loadOk;
    /// <summary>
    /// Save data last downloaded from the server, or taken from `DataManager` just before an
    /// upload.
    /// </summary>
    public GameData currData { get; private set; }
    /// <summary>
    /// Root of the confirmation box last shown by the tip helpers; `CalculationColdTime` hides it
    /// when its countdown runs out.
    /// </summary>
    private GameObject m_ConfirmationObject = null;
    /// <summary>
    /// Seconds counted by `CalculationTime` while an upload waits for its reply, compared against
    /// the limit the server returns.
    /// </summary>
    private int m_UpLoadTime = 0;
    /// <summary>
    /// Item ids checked by `GetDadgeNum`; each one the save holds at least one of adds 1, so the
    /// count ranges 0 to 8.
    /// </summary>
    private int[] mb_id = new int[] { 3029, 3030, 3031, 3032, 3100, 3102, 3103, 3162 };

    #endregion Const

    #region Base Methods
    private void Awake()
    {
        // Every request method below relies on these references, so they must be set before any of
        // them runs.
        rmMar = RemoteCommunicationMar.Instance;
        m_NetVerUtil = NetVerUtil.Instance;
        m_SaveInfoModel = NetVerUtil.Instance.saveInfoModel;
        m_ServerInfoModel = NetVerUtil.Instance.serverInfoModel;
        // Registers the confirm button click here rather than in the scene.
        UIEventListener.Get(m_btn_Confirm).onClick = NameConfirmClick;
    }
    private void Start()
    {
    }
    private void OnDestroy()
    {
        // Resets the singleton's stored instance and drops `loadOk` subscribers, so neither points
        // at the destroyed panel.
        _instance = null;
        loadOk = null;
    }
    #endregion Base Methods

    #region Modify Server Data(send /receive)
    /// <summary>
    /// 确认保存按钮
    /// </summary>
    /// <param name="go"></param>
    private void NameConfirmClick(GameObject go)
    {
        if (m_InputLab.value == string.Empty || m_InputLab.value.Length == 0)
        {
            // Empty name: shows the message with an empty OK handler and sends nothing.
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2134"), () => { });
            return;
        }
        // Scans the UTF-8 bytes for value 10, the line-feed byte; for example "ab\ncd" gives a
        // count of 1 and is rejected below.
        byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(m_InputLab.value);
        int newLineCount = 0;
        for (int i = 0; i < inputBytes.Length; i++)
        {
            if (inputBytes[i] == 10)
                newLineCount++;
        }
        if (newLineCount > 0)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2140"), () => { });
            return;
        }
        // The value is already known to be non-empty here.
        if (m_InputLab.value.Length > 0)
        {
            // The spinner is stopped by the success callback; on a null reply or an error result,
            // `UpLoadSaveDataToServer` stops it itself.
            Panel_NetWait.Instance.StartRotate(string.Empty);
            // The callback runs only after both the save upload and the player-info upload
            // succeed. Clearing `isNewGame` makes later `SaveGameData` calls take the
            // download-and-compare path instead of asking for a name.
            UpLoadSaveDataToServer(() =>
            {
                Panel_NetWait.Instance.StopRotate();
                m_NetVerUtil.isNewGame = false;
                m_Pnl_Input.SetActive(false);
                Close(true);
            }, m_InputLab.value);
        }
    }
    /// <summary>
    /// 关闭当前窗口
    /// </summary>
    public void ClickClose()
    {
        // In the Start, Logo and Loading scenes the panel is only hidden. Elsewhere `Close(false)`
        // hides it without folding the main panel.
        if (Application.loadedLevelName == GameScene.Start.ToString() || Application.loadedLevelName == GameScene.Logo.ToString() || Application.loadedLevelName == GameScene.Loading.ToString())
        {
            m_CurrentPanel.SetActive(false);
        }
        else
        {
            Close(false);
        }
    }

    /// <summary>
    /// 当玩家处于游戏中隐藏游戏存档界面
    /// </summary>
    /// <param name="foldMain"></param>
    private void Close(bool foldMain)
    {
        // Null-guarded here, unlike the direct `SetActive` calls elsewhere.
        if (m_CurrentPanel != null)
        {
            m_CurrentPanel.SetActive(false);
        }
        if (foldMain)
        {
            // Folding is skipped when no main panel exists, as in the start scenes.
            if (Panel_Main.Instance != null)
            {
                Panel_Main.Instance.TryFolding(true);
            }
        }
    }
    /// <summary>
    /// 打开单信息面板
    /// </summary>
    /// <param name="serverData"></param>
    /// <param name="otype"></param>
    private void OpenInfoWin(SaveInfoModel serverData, OperaType otype = OperaType.ContinueReq)
    {
        // `root` comes from the singleton base; it is activated before the slot panel is
        // initialized.
        root.SetActive(true);
        m_PnlforSaveInfo_One.Init(serverData, null, otype);
        m_CurrentPanel = m_PnlforSaveInfo_One.gameObject;
    }
    /// <summary>
    /// 打开双信息面板
    /// </summary>
    /// <param name="serverData"></param>
    /// <param name="localData"></param>
    private void OpenInfoWin(SaveInfoModel serverData, SaveInfoModel localData)
    {
        root.SetActive(true);
        // The two-slot view always uses `ContinueReq`, whatever request opened it.
        m_PnlforSaveInfo_Two.Init(serverData, localData, OperaType.ContinueReq);
        m_CurrentPanel = m_PnlforSaveInfo_Two.gameObject;
    }
    /// <summary>
    /// 检查服务器存档信息
    /// </summary>
    /// <param name="otype">开始游戏/继续游戏</param>
    /// <param name="action">开始游戏操作</param>
    public void GetSaveDataFromServer(OperaType otype, Action action)
    {
        // Stored for `DownLoadSaveData`'s reply handler, which runs later.
        m_BtnType = otype;
        //判断是否有游戏数据存在
        if (m_NetVerUtil.serverSaveModel != null)
        {
            // A cached server summary means a save exists, so the window opens without a request;
            // `StartReq` first asks for confirmation.
            m_NetVerUtil.isSendInfoToServer = true;
            if (m_BtnType == OperaType.StartReq)
            {
                ResultInfoTipsT(Localization.Get("k2096"), () =>
                {
                    OpenInfoWin(m_NetVerUtil.serverSaveModel, otype);
                });
            }
            else
            {
                OpenInfoWin(m_NetVerUtil.serverSaveModel, otype);
            }
        }
        else
        {
            // With no cached summary and no known save, `StartReq` starts a fresh game and
            // `ContinueReq` shows error code 19. `LoginReq` falls through to the download.
            if (!m_NetVerUtil.isHasGame)
            {
                m_NetVerUtil.isSendInfoToServer = false;
                if (m_BtnType == OperaType.StartReq)
                {
                    UISingleton<Panel_Start>.Instance.StartGame();
                    return;
                }
                else if (m_BtnType == OperaType.ContinueReq)
                {
                    ResultInfoTips(GetResultString(19), null);
                    return;
                }
            }
            // The callback does not run when `DownLoadSaveData` handles a failure itself for
            // `ContinueReq` or `StartReq`. For `LoginReq` it always runs the caller's action.
            DownLoadSaveData(() =>
            {
                if (m_BtnType == OperaType.LoginReq)
                {
                    if (action != null)
                    {
                        action();
                    }
                }
                else
                {
                    OpenInfoWin(m_NetVerUtil.serverSaveModel, otype);
                }
            });
        }
    }
    /// <summary>
    /// 下载存档数据
    /// </summary>
    /// <param name="action"></param>
    private void DownLoadSaveData(Action action = null)
    {
        // The download request is a single int32 of value 1 in a 4-byte buffer.
        int iType = 1;
        int iLen = 4;
        byte[] dataArr = new byte[iLen];
        iType = ByteTool.PushInt32ToByteArr(dataArr, 0, iType);
        Panel_NetWait.Instance.StartRotate("other");
        rmMar.SendGameLogicMsg(dataArr, GL_DAT_TYPE.DT_ULSAVE, (byte[] reply) =>
        {
            Panel_NetWait.Instance.StopRotate();
            // A null reply offers a retry. Confirming re-sends the same request with the same
            // callback, as many times as the user confirms.
            if (reply == null)
            {
                ResultInfoTips(Localization.Get("k2126"), () =>
                {
                    DownLoadSaveData(action);
                });
                return;
            }
            int result = 0;
            // The reply starts with the int32 result code; the player id block follows, then the
            // save block when the result is 0.
            int position = ByteTool.PullInt32FromByteArr(reply, 0, out result);
            if (result != 0)
            {
                // `ContinueReq` stops at the error message. `StartReq` clears the flags and starts
                // a new game. `LoginReq` clears the flags but carries on, so the player id is
                // still read and the callback still runs.
                if (m_BtnType == OperaType.ContinueReq)
                {
                    ResultInfoTips(GetResultString(result), null);
                    return;
                }
                else if (m_BtnType == OperaType.StartReq)
                {
                    m_NetVerUtil.isDataDel = false;
                    m_NetVerUtil.isSendInfoToServer = false;
                    UISingleton<Panel_Start>.Instance.StartGame();
                    return;
                }
                else if (m_BtnType == OperaType.LoginReq)
                {
                    m_NetVerUtil.isHasGame = false;
                    m_NetVerUtil.isDataDel = false;
                    m_NetVerUtil.isSendInfoToServer = false;
                }
            }
            if (result == 0 && m_BtnType == OperaType.LoginReq)
            {
                m_NetVerUtil.isHasGame = true;
            }
            byte[] arry;
            position = ByteTool.PullBytesFromByteArr(reply, position, out arry);
            // The id is parsed even after a failure result; `Convert.ToInt32` throws if the text
            // is not a number.
            string playerId = System.Text.Encoding.UTF8.GetString(arry, 0, arry.Length);
            NetVerUtil.Instance.playerId = Convert.ToInt32(playerId);
            if (result == 0)
            {
                ByteTool.PullBytesFromByteArr(reply, position, out arry);
                // The block is LZMA-decompressed, then read as UTF-8 JSON. An empty string leaves
                // `currData` and the cached summary unchanged.
                byte[] newArry = ProjFileManager.DecompressFileLZMAMemory(arry);
                string saveDatStr = Encoding.UTF8.GetString(newArry, 0, newArry.Length);
                if (saveDatStr.Length > 0)
                {
                    currData = JCUtils.DeserializeNotEncrypt<GameData>(saveDatStr);
                    m_NetVerUtil.serverSaveModel = null;
                    m_NetVerUtil.serverSaveModel = SetSaveInfoToModel(currData);
                    // A downloaded save marks the player as having server data, which
                    // `UpLoadDataToServer` and `UpLoadSaveDataToServer` also force on.
                    m_NetVerUtil.isSendInfoToServer = true;
                }
            }
            if (action != null)
            {
                action();
            }
        });
    }
    /// <summary>
    /// 从服务器读档
    /// </summary>
    /// <param name="action"></param>
    public void ReadNetData(Action action = null)
    {
        // Nothing happens until the player confirms. The loading uses `currData`, so a download
        // must have filled it first.
        ResultInfoTipsT(Localization.Get("k8281"), () =>
        {
            m_CurrentPanel.SetActive(false);
            GameUIControl.Instance.ShowTips(true, Localization.Get("k5031"));
            if (UISingleton<Panel_Start>.Instance != null)
            {
                UISingleton<Panel_Start>.Instance.root.SetActive(false);
            }
            Action enterPlay = () =>
            {
                // `bLoadSave` is set before the scene load so the Play scene knows it is starting
                // from loaded data.
                HandleLoadScene.bLoadSave = true;
                GameUIControl.Instance.ShowTips(false);
                if (loadOk != null)
                {
                    loadOk();
                }
                LoadSceneManager.Instance.LoadSceneByName("Play");
                Close(true);
            };
            Action loadData = () =>
            {
                // Outside the Play scene the data is loaded fresh. Inside it, the caller's action
                // runs first, then the running data is replaced.
                if (!IsInPlayScene())
                {
                    DataManager.I.LoadNetData(currData);
                }
                else
                {
                    if (action != null)
                    {
                        action();
                    }
                    DataManager.I.ReplaceNetData(currData);
                }
                LogicHelper.WaitOneFrame(enterPlay);
            };
            // The data load runs one frame after confirmation, and the scene load one frame after
            // the data load.
            LogicHelper.WaitOneFrame(loadData);
        });
    }
    /// <summary>
    /// 保存到netdata
    /// </summary>
    public void SaveGameData()
    {
        if (m_NetVerUtil.isNewGame)
        {
            // A new game needs a file name first: confirming clears and shows the name input, and
            // cancelling does nothing.
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2135"), () =>
            {
                m_InputLab.value = string.Empty;
                m_Pnl_Input.SetActive(true);

            }, () => { });
        }
        else
        {
            // Otherwise the server copy is refreshed, the current game is saved locally, and the
            // two are compared. The download's failure handling follows the stored `m_BtnType`.
            DownLoadSaveData(() =>
            {
                DataManager.I.SaveCurrentData();
                ComperaSaveData(currData, DataManager.I.currData);
            });
        }
    }
    /// <summary>
    /// 切换服游戏中存档判断
    /// </summary>
    public void ComperaSaveData(GameData serverData, GameData localData)
    {
        // With either side missing, no window is shown.
        if (serverData == null)
        {
            return;
        }
        if (localData == null)
        {
            return;
        }

        // Both saves are serialized the same way so that equal content gives equal strings.
        string serData = JCUtils.SerializeNotEncrypt(serverData);
        string locData = JCUtils.SerializeNotEncrypt(localData);

        // `string.CompareTo` compares the two JSON texts.
        int iresult = serData.CompareTo(locData);
        switch (iresult)
        {
            // Identical saves show one slot with the server summary. A difference shows both
            // slots, the local one built with flag "l" so max-level counting reads the `lv` field.
            case 0:
                OpenInfoWin(SetSaveInfoToModel(serverData), OperaType.ContinueReq);
                break;
            case -1:
                OpenInfoWin(SetServerInfoToModel(serverData), SetSaveInfoToModel(localData, "l"));
                break;
            case 1:
                OpenInfoWin(SetServerInfoToModel(serverData), SetSaveInfoToModel(localData, "l"));
                break;
        }
    }
    /// <summary>
    /// 保存到netdata
    /// </summary>
    public void UpLoadDataToServer(System.Action action = null)
    {
        // Works on `DataManager`'s live data object. The player id and the cached summary are
        // written before the user even confirms the upload.
        currData = DataManager.I.currData;
        if (!m_NetVerUtil.isSendInfoToServer)
        {
            m_NetVerUtil.isSendInfoToServer = true;
        }
        currData.playerId = NetVerUtil.Instance.playerId;
        m_NetVerUtil.serverSaveModel = SetSaveInfoToModel(currData);
        if (currData == null)
        {
            return;
        }
        // `BeforeSave` runs before serialization so the uploaded JSON includes whatever it
        // prepares.
        currData.BeforeSave();

        // Confirming hides the panel and sends the upload one frame later; cancelling does
        // nothing.
        ResultInfoTipsT(Localization.Get("k2110"), () =>
        {
            m_CurrentPanel.SetActive(false);
            Action closeTips = () =>
            {
                HandleLoadScene.bLoadSave = true;
                GameUIControl.Instance.ShowTips(false);
                Close(true);
            };
            Action upload = () =>
            {
                string saveDatStr = JCUtils.SerializeNotEncrypt(currData);
                byte[] arry = System.Text.Encoding.UTF8.GetBytes(saveDatStr);
                arry = ProjFileManager.CompressFileLZMAMemory(arry);
                int icType = 0;
                // Buffer holds the int32 type 0, then the compressed block written after it in the
                // remaining 4 + n bytes. For a 1000-byte compressed save that is 4 + 4 + 1000 =
                // 1008 bytes.
                int iLen = 4 + (4 + arry.Length);
                byte[] dataArr = new byte[iLen];
                icType = ByteTool.PushInt32ToByteArr(dataArr, 0, icType);
                #region save data
                ByteTool.PushBytesToByteArr(dataArr, icType, arry, arry.Length);
                // Counts seconds until the reply arrives; started and stopped by name.
                StartCoroutine("CalculationTime");
                rmMar.SendGameLogicMsg(dataArr, GL_DAT_TYPE.DT_ULSAVE, (byte[] reply) =>
                {
                    StopCoroutine("CalculationTime");
                    // A null reply only stops the spinner; no message is shown and the counter is
                    // not reset.
                    if (reply == null)
                    {
                        Panel_NetWait.Instance.StopRotate();
                    }
                    else
                    {
                        m_NetVerUtil.serverSaveModel = SetSaveInfoToModel(currData);
                        int result = 0;
                        int position = ByteTool.PullInt32FromByteArr(reply, 0, out result);
                        if (result != 0)
                        {
                            // A rejected upload carries a second int32 limit in seconds. If the
                            // limit is 30 and 4 seconds passed, a 26-second countdown starts; if
                            // the elapsed time already reached the limit, nothing is shown.
                            int ilimiteTime = 0;
                            position = ByteTool.PullInt32FromByteArr(reply, position, out ilimiteTime);
                            if (m_UpLoadTime < ilimiteTime)
                            {
                                StartCoroutine("CalculationColdTime", ilimiteTime - m_UpLoadTime);
                            }
                        }
                        else if (result == 0)
                        {
                            if (Panel_Main.Instance != null)
                            {
                                Panel_Main.Instance.TryFolding(true);
                            }
                            m_UpLoadTime = 0;
                            // On success the main panel is folded and the counter reset. Player
                            // info is sent next, and only its callback replaces the running data
                            // and closes the tips.
                            UpLoadPlayerInfoToServer(currData, () =>
                            {
                                DataManager.I.ReplaceNetData(currData);
                                LogicHelper.WaitOneFrame(closeTips);
                            });
                        }
                    }
                });
                #endregion
            };
            LogicHelper.WaitOneFrame(upload);

        });
        // Runs right away, before the user answers the confirmation and before any upload.
        if (action != null)
        {
            action();
        }
    }

    IEnumerator CalculationTime()
    {
        // Each pass waits a second, adds one, and starts a new pass. `StopCoroutine` with the name
        // stops the chain.
        yield return new WaitForSeconds(1f);
        m_UpLoadTime += 1;
        StartCoroutine("CalculationTime");
    }
    IEnumerator CalculationColdTime(int time)
    {
        // The dialog is re-shown every second with the remaining time. Its OK handler stops the
        // countdown and resets the counter when time is still above 0.
        ResultInfoTips(string.Format(Localization.Get("k2132"), time), () =>
        {
            if (time > 0)
            {
                StopCoroutine("CalculationColdTime");
                time = 0;
                m_UpLoadTime = 0;
            }
        });
        yield return new WaitForSeconds(1f);
        // The countdown decrements once per second and restarts itself while time is 0 or more.
        // Starting from 3 it shows 3, 2, 1 and 0, and at -1 it hides the dialog and resets the
        // counter.
        if (time >= 0)
        {
            time -= 1;
        }
        if (time >= 0)
        {
            StartCoroutine("CalculationColdTime", time);
        }
        else if (time < 0)
        {
            if (m_ConfirmationObject != null)
            {
                m_ConfirmationObject.SetActive(false);
            }
            StopCoroutine("CalculationColdTime");
            time = 0;
            m_UpLoadTime = 0;
        }
    }
    /// <summary>
    /// 从netdata读档
    /// </summary>
    public void ReadLocalData(System.Action action = null)
    {
        // Same flow as `ReadNetData`, but the start panel is left as it is and no caller action
        // runs; cancelling shows nothing further.
        ResultInfoTipsT(Localization.Get("k8281"), () =>
        {
            m_CurrentPanel.SetActive(false);
            GameUIControl.Instance.ShowTips(true, Localization.Get("k5031"));
            Action enterPlay = () =>
            {
                HandleLoadScene.bLoadSave = true;
                GameUIControl.Instance.ShowTips(false);
                if (loadOk != null)
                {
                    loadOk();
                }
                LoadSceneManager.Instance.LoadSceneByName("Play");
                Close(true);
            };
            Action loadData = () =>
            {
                if (!IsInPlayScene())
                {
                    DataManager.I.LoadNetData(currData);
                }
                else
                {
                    DataManager.I.ReplaceNetData(currData);
                }
                LogicHelper.WaitOneFrame(enterPlay);
            };
            LogicHelper.WaitOneFrame(loadData);
        }, null);
    }

    public void TestInfo(GameData gameDat)
    {
        // Sends only the player info, with no follow-up action.
        UpLoadPlayerInfoToServer(gameDat, null);
    }

    private void UpLoadPlayerInfoToServer(GameData gameData, Action action)
    {
        if (gameData.isFirstSetPokemonRentIcon)
        {
            // The icon comes from the first party member's database entry, or from the stored rent
            // icon, the same choice as in `SetSaveInfoToModel`.
            m_PlayerIcon = gameData.pokemons[0].GetDatabase().icon;
        }
        else
        {
            m_PlayerIcon = gameData.pokemonRentIcon;
        }
        // The last three characters are taken as the head icon number, so a name ending in "025"
        // gives 25. Shorter or non-numeric names make `Substring` or `Convert` throw.
        int headicon = Convert.ToInt32(m_PlayerIcon.Substring(m_PlayerIcon.Length - 3, 3));
        int commandType = 3;
        m_PlayerName = gameData.playerName;
        // Packs the command 3, the head icon and the name, matching the int, int, string format
        // letters.
        byte[] data = ByteTool.CombinData("iis", commandType, headicon, m_PlayerName);
        rmMar.SendGameLogicMsg(data, GL_DAT_TYPE.DT_ULSAVE, (byte[] reply) =>
        {
            if (reply == null)
            {
                Panel_NetWait.Instance.StopRotate();
                // A null reply stops the spinner and offers a retry with the same data and
                // callback.
                ResultInfoTips(Localization.Get("k2126"), () =>
                {
                    UpLoadPlayerInfoToServer(gameData, action);
                });
            }
            else
            {
                int iPosition = 0;
                // The reply is read as int, string, int, string; the first value is the result
                // code and the second the player id.
                List<object> info = ByteTool.SplitData(ref iPosition, "isis", reply);
                // The caller's action runs before the result is checked, so it runs on error too.
                if (action != null)
                {
                    action();
                }
                if ((int)info[0] != 0)
                {
                    int iResult = (int)info[0];
                    ResultInfoTips(ConnectTips.Instance.GetErrorInfo((uint)iResult));
                    return;
                }
                // The id is written into the passed save data, not into `NetVerUtil`.
                gameData.playerId = Convert.ToInt32(info[1]);

            }

        });
    }

    /// <summary>
    /// 保存玩家存档名
    /// </summary>
    /// <param name="action">此操作将会等到存档操作之后发生</param>
    /// <param name="fileName">玩家存档文件名</param>
    public void UpLoadSaveDataToServer(Action action = null, string fileName = "")
    {
        currData = DataManager.I.currData;
        if (!m_NetVerUtil.isSendInfoToServer)
        {
            m_NetVerUtil.isSendInfoToServer = true;
        }
        if (m_NetVerUtil.isNewGame)
        {
            // The file name is applied only to a new game; existing saves keep theirs.
            currData.fileName = fileName;
        }
        // `currData` is already dereferenced above when `isNewGame` is set.
        if (currData == null)
        {
            return;
        }

        currData.BeforeSave();
        string saveDatStr = JCUtils.SerializeNotEncrypt(currData);
        byte[] arry = System.Text.Encoding.UTF8.GetBytes(saveDatStr);
        // Same payload layout as in `UpLoadDataToServer`: int32 type 0 followed by the
        // LZMA-compressed JSON block.
        arry = ProjFileManager.CompressFileLZMAMemory(arry);
        int icType = 0;
        int iLen = 4 + (4 + arry.Length);
        byte[] dataArr = new byte[iLen];
        icType = ByteTool.PushInt32ToByteArr(dataArr, 0, icType);
        #region save data
        ByteTool.PushBytesToByteArr(dataArr, icType, arry, arry.Length);
        rmMar.SendGameLogicMsg(dataArr, GL_DAT_TYPE.DT_ULSAVE, (byte[] reply) =>
        {
            // A null reply only stops the spinner, and the callback is not run. An error result
            // shows its message through `ResultInfoTips`, which also stops the spinner.
            if (reply == null)
            {
                Panel_NetWait.Instance.StopRotate();
            }
            else
            {
                int result = 0;
                ByteTool.PullInt32FromByteArr(reply, 0, out result);
                if (result != 0)
                {
                    ResultInfoTips(GetResultString(result), null);
                }
                else
                {
                    // Success refreshes the cached summary, then chains the player-info upload;
                    // the caller's action runs inside that upload's callback.
                    m_NetVerUtil.serverSaveModel = SetSaveInfoToModel(currData);
                    UpLoadPlayerInfoToServer(currData, () =>
                    {
                        if (action != null)
                        {
                            action();
                        }
                    });
                }
            }
        });
        #endregion
    }

    /// <summary>
    /// 自动保存发送给服务器的存档
    /// </summary>
    /// <param name="saveStrArr">存档数据</param>
    /// <param name="dataInCurr">存档结构数据</param>
    public void AutoUpLoadSaveDataToServer(byte[] saveStrArr, GameData dataInCurr)
    {
        int icType = 0;
        // The bytes are inserted as given, with no serialization or compression here; `dataInCurr`
        // is used only to rebuild the summary on success.
        int iLen = 4 + (4 + saveStrArr.Length);
        byte[] dataArr = new byte[iLen];
        icType = ByteTool.PushInt32ToByteArr(dataArr, 0, icType);
        #region save data
        ByteTool.PushBytesToByteArr(dataArr, icType, saveStrArr, saveStrArr.Length);
        rmMar.SendGameLogicMsg(dataArr, GL_DAT_TYPE.DT_ULSAVE, (byte[] reply) =>
        {
            if (reply == null)
            {
                Panel_NetWait.Instance.StopRotate();
            }
            else
            {
                int result = 0;
                ByteTool.PullInt32FromByteArr(reply, 0, out result);
                if (result != 0)
                {
                    ResultInfoTips(GetResultString(result), null);
                }
                else
                {
                    m_NetVerUtil.serverSaveModel = SetSaveInfoToModel(dataInCurr);
                }
            }
        });
        #endregion save data
    }

    /// <summary>
    /// 发送玩家存档（不上传存档名字）
    /// </summary>
    public void UpDataToServer(Action action = null)
    {
        // Sends `currData` as it stands, without re-reading `DataManager` or calling `BeforeSave`.
        string saveDatStr = JCUtils.SerializeNotEncrypt(currData);
        byte[] arry = System.Text.Encoding.UTF8.GetBytes(saveDatStr);
        arry = ProjFileManager.CompressFileLZMAMemory(arry);
        int icType = 0;
        int iLen = 4 + (4 + arry.Length);
        byte[] dataArr = new byte[iLen];
        icType = ByteTool.PushInt32ToByteArr(dataArr, 0, icType);
        #region save data
        ByteTool.PushBytesToByteArr(dataArr, icType, arry, arry.Length);
        rmMar.SendGameLogicMsg(dataArr, GL_DAT_TYPE.DT_ULSAVE, (byte[] reply) =>
        {
            // A null reply returns without running the action. Otherwise the summary is refreshed
            // before the result is checked, and the action runs whatever the result.
            if (reply == null)
            {
                return;
            }
            else
            {
                m_NetVerUtil.serverSaveModel = SetSaveInfoToModel(currData);
                int result = 0;
                ByteTool.PullInt32FromByteArr(reply, 0, out result);
                if (result != 0)
                {
                    ResultInfoTips(GetResultString(result), null);
                }
            }
            if (action != null)
            {
                action();
            }
        });
        #endregion
    }
    /// <summary>
    /// 从服务器删除当前玩家存档
    /// </summary>
    public void DelSaveDataFormServer()
    {
        // Cancelling only closes the panel. Confirming sends a 4-byte request with type 2.
        ResultInfoTipsT(Localization.Get("k2133"), () =>
        {
            #region Add del info
            int iType = 2;
            int iLen = 4;
            byte[] dataArr = new byte[iLen];
            iType = ByteTool.PushInt32ToByteArr(dataArr, 0, iType);
            #endregion
            Panel_NetWait.Instance.StartRotate(string.Empty);
            rmMar.SendGameLogicMsg(dataArr, GL_DAT_TYPE.DT_ULSAVE, (byte[] reply) =>
            {
                Panel_NetWait.Instance.StopRotate();
                if (reply == null)
                {
                    // A null reply ends silently.
                    return;
                }
                else
                {
                    int result = 0;
                    ByteTool.PullInt32FromByteArr(reply, 0, out result);
                    if (result != 0)
                    {
                        ResultInfoTips(GetResultString(result), null);
                    }
                    else
                    {
                        // Success clears the cached summary and sets the deleted flag, then closes
                        // the panel and clears the has-game flag. It then deletes the related
                        // local file under `savePath` and clears friend mail and the player's chat
                        // messages.
                        m_NetVerUtil.serverSaveModel = null;
                        m_NetVerUtil.isDataDel = true;
                        ClickClose();
                        m_NetVerUtil.isHasGame = false;
                        FileUtils.DeleteFile(string.Format("{0}/Save/" + "giftshiti" + ".txt", Paths.savePath));
                        Giftshiti.I.CleanFriendEmail();
                        ChatSave.I.DeleteMyChatMessage();
                    }
                }
            });
        }, () =>
        {
            ClickClose();
        });
    }
    #endregion Modify Server Data(send /receive)

    #region tips fun
    /// <summary>
    /// 显示请求结果
    /// </summary>
    /// <param name="pos"></param>
    private string GetResultString(int pos)
    {
        // Maps a server result code to its display text; also used with the fixed code 19.
        return ConnectTips.Instance.GetErrorInfo((uint)pos);
    }
    /// <summary>
    /// 显示请求结果
    /// </summary>
    /// <param name="infoStr"></param>
    private void ResultInfoTips(string infoStr, System.Action action = null)
    {
        // Every error shown through here also stops the spinner.
        Panel_NetWait.Instance.StopRotate();
        if (UISingleton<UIConfirmationBox>.Instance != null)
        {
            // Uses the existing confirmation box, or loads it into the pool first and shows the
            // message once it is ready. The box root is recorded either way.
            m_ConfirmationObject = UISingleton<UIConfirmationBox>.Instance.root;
            UISingleton<UIConfirmationBox>.Instance.Show(infoStr, () =>
            {
                if (action != null)
                {
                    action();
                }
            });
        }
        else
        {
            GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_confirmation, (GameObject pnl) =>
            {
                m_ConfirmationObject = UISingleton<UIConfirmationBox>.Instance.root;
                UISingleton<UIConfirmationBox>.Instance.Show(infoStr, () =>
                {
                    if (action != null)
                    {
                        action();
                    }
                });
            });
        }
    }
    /// <summary>
    /// 显示请求结果（带取消按钮）
    /// </summary>
    /// <param name="infoStr"></param>
    private void ResultInfoTipsT(string infoStr, Action action, Action cAction = null)
    {
        // Like `ResultInfoTips`, but it passes both confirm and cancel actions and leaves the
        // spinner alone.
        if (UISingleton<UIConfirmationBox>.Instance != null)
        {
            m_ConfirmationObject = UISingleton<UIConfirmationBox>.Instance.root;
            UISingleton<UIConfirmationBox>.Instance.Show(infoStr, action, cAction);

        }
        else
        {

            GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_confirmation, (GameObject pnl) =>
            {
                m_ConfirmationObject = UISingleton<UIConfirmationBox>.Instance.root;
                UISingleton<UIConfirmationBox>.Instance.Show(infoStr, action, cAction);
            });
        }
    }
    #endregion tips fun

    #region functions

    /// <summary>
    /// 存档数据写入到model
    /// </summary>
    /// <param name="gameData"></param>
    /// <param name="flag">存档数据类型(服务器数据/本地数据)</param>
    /// <returns></returns>
    public SaveInfoModel SetSaveInfoToModel(GameData gameData, string flag = "s")
    {
        // Builds a new model on each call, so a model returned earlier is not changed by a later
        // call.
        m_SaveInfoModel = new SaveInfoModel();
        if (gameData.isFirstSetPokemonRentIcon)
        {
            m_SaveInfoModel.headIcon = gameData.pokemons[0].GetDatabase().icon;
        }
        else
        {
            m_SaveInfoModel.headIcon = gameData.pokemonRentIcon;
        }
        m_SaveInfoModel.fileName = gameData.fileName;
        m_SaveInfoModel.date = gameData.date;
        m_SaveInfoModel.areaType = gameData.areaType;
        m_SaveInfoModel.pokemonNum = gameData.GetPokemonSize();
        // The flag chooses which level field `GetPkmMaxLevel` reads.
        m_SaveInfoModel.maxLevelNum = GetPkmMaxLevel(gameData, flag);
        m_SaveInfoModel.badgeNum = GetDadgeNum(gameData);
        m_SaveInfoModel.celeAmountNum = GetCeleAmount(gameData);
        string _hourStr = "0";
        string _minStr = "0";
        // Single-digit values get a leading zero: 5 hours and 7 minutes give "05:07", while 123
        // hours gives "123:07".
        if (gameData.playHourCount < 10)
        {
            _hourStr = "0" + gameData.playHourCount;
        }
        else
        {
            _hourStr = gameData.playHourCount.ToString();
        }
        if (gameData.playMinuteCount < 10)
        {
            _minStr = "0" + gameData.playMinuteCount;
        }
        else
        {
            _minStr = gameData.playMinuteCount.ToString();
        }
        m_SaveInfoModel.gameTime = _hourStr + ":" + _minStr;
        m_SaveInfoModel.startTime = gameData.logBeginPlayGameTime;
        return m_SaveInfoModel;
    }
    /// <summary>
    /// 存档数据写入到Servder model
    /// </summary>
    /// <param name="gameData"></param>
    /// <param name="flag">存档数据类型(服务器数据/本地数据)</param>
    /// <returns></returns>
    public SaveInfoModel SetServerInfoToModel(GameData gameData, string flag = "s")
    {
        // Unlike `SetSaveInfoToModel`, this fills the shared `m_ServerInfoModel` in place, so
        // every call returns that same object with the newest values.
        if (gameData.isFirstSetPokemonRentIcon)
        {
            m_ServerInfoModel.headIcon = gameData.pokemons[0].GetDatabase().icon;
        }
        else
        {
            m_ServerInfoModel.headIcon = gameData.pokemonRentIcon;
        }
        m_ServerInfoModel.fileName = gameData.fileName;
        m_ServerInfoModel.date = gameData.date;
        m_ServerInfoModel.areaType = gameData.areaType;
        m_ServerInfoModel.pokemonNum = gameData.GetPokemonSize();
        m_ServerInfoModel.maxLevelNum = GetPkmMaxLevel(gameData, flag);
        m_ServerInfoModel.badgeNum = GetDadgeNum(gameData);
        m_ServerInfoModel.celeAmountNum = GetCeleAmount(gameData);
        string _hourStr = "0";
        string _minStr = "0";
        if (gameData.playHourCount < 10)
        {
            _hourStr = "0" + gameData.playHourCount;
        }
        else
        {
            _hourStr = gameData.playHourCount.ToString();
        }
        if (gameData.playMinuteCount < 10)
        {
            _minStr = "0" + gameData.playMinuteCount;
        }
        else
        {
            _minStr = gameData.playMinuteCount.ToString();
        }
        m_ServerInfoModel.gameTime = _hourStr + ":" + _minStr;
        m_ServerInfoModel.startTime = gameData.logBeginPlayGameTime;
        return m_ServerInfoModel;
    }

    /// <summary>
    /// 获取存档中满级宝可梦数量
    /// </summary>
    /// <returns></returns>
    private int GetPkmMaxLevel(GameData currentData, string flag = "s")
    {
        // Counts entries at exactly level 100 in both storage and the party. With flag "s" it
        // reads `level`, with "l" it reads `lv`, and with any other flag it counts 0.
        int iNum = 0;
        for (int i = 0; i < currentData.store.Count; i++)
        {
            if (flag == "s")
            {
                if (currentData.store[i].level == 100)
                {
                    iNum += 1;
                }
            }
            else if (flag == "l")
            {
                if (currentData.store[i].lv == 100)
                {
                    iNum += 1;
                }
            }
        }
        for (int i = 0; i < currentData.pokemons.Count; i++)
        {
            if (flag == "s")
            {
                if (currentData.pokemons[i].level == 100)
                {
                    iNum += 1;
                }
            }
            else if (flag == "l")
            {
                if (currentData.pokemons[i].lv == 100)
                {
                    iNum += 1;
                }
            }
        }
        return iNum;
    }
    /// <summary>
    /// 判断游戏是否处于进行中
    /// </summary>
    /// <returns></returns>
    private bool IsInPlayScene()
    {
        // True only in the Play scene; Start, Logo, Loading and any other scene give false.
        bool result = false;
        if (Application.loadedLevelName == GameScene.Start.ToString() || Application.loadedLevelName == GameScene.Logo.ToString())
        {
            result = false;
        }
        else if (Application.loadedLevelName == GameScene.Play.ToString())
        {
            result = true;
        }
        return result;
    }

    /// <summary>
    /// Counts how many of the eight `isChallange` flags are set, giving 0 to 8.
    /// </summary>
    private int GetCeleAmount(GameData currentData)
    {
        int iNum = 0;
        if (currentData.isChallangeWoodCelestialMonster)
        {
            iNum += 1;
        }
        if (currentData.isChallangeWaterCelestialMonster)
        {
            iNum += 1;
        }
        if (currentData.isChallangeWindCelestialMonster)
        {
            iNum += 1;
        }
        if (currentData.isChallangeFireCelestialMonster)
        {
            iNum += 1;
        }
        if (currentData.isChallangeMachineCelestialMonster)
        {
            iNum += 1;
        }
        if (currentData.isChallangeThunderCelestialMonster)
        {
            iNum += 1;
        }
        if (currentData.isChallangeSoilCelestialMonster)
        {
            iNum += 1;
        }
        if (currentData.isChallangeWrestleCelestialMonster)
        {
            iNum += 1;
        }
        return iNum;
    }
    /// <summary>
    /// 徽章数
    /// </summary>
    /// <returns>徽章数量</returns>
    private int GetDadgeNum(GameData data)
    {
        // Counts the ids in `mb_id` whose amount is above 0; `false` is passed through to
        // `GetItemAmount` unchanged.
        int _num = 0;
        for (int i = 0; i < mb_id.Length; i++)
        {
            if (data.GetItemAmount(mb_id[i], false) > 0)
            {
                _num += 1;
            }
        }
        return _num;
    }

    /// <summary>
    /// Picks the icon and name the same way `UpLoadPlayerInfoToServer` does, but only stores them
    /// in the fields.
    /// </summary>
    private void GetPlayerInfo(GameData data)
    {
        if (data.isFirstSetPokemonRentIcon)
        {
            m_PlayerIcon = data.pokemons[0].GetDatabase().icon;
        }
        else
        {
            m_PlayerIcon = data.pokemonRentIcon;
        }
        m_PlayerName = data.playerName;
    }
    #endregion functions

}
