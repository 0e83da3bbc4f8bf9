/*
 * Runs the account screens of a Unity UI: login, registration, activation, password retrieval and
 * password change. Input on each screen is checked locally, then sent either as gprotocol requests
 * through NetworkManager or through RemoteCommunicationMar calls, and the replies arrive in
 * callbacks that Start registers and OnDestroy unregisters. After a successful login, a cache
 * check runs, and a chain of confirmation dialogs decides whether local save data is downloaded,
 * uploaded or deleted before the game panel is shown. Verification-code buttons share one
 * 60-second countdown, kept by Update and ChangeLabTxt. Static helpers and DataInit encrypt,
 * persist and reload chat and system-mail data, and route incoming chat, friend-request and mail
 * messages into the shared friend UI state.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using gprotocol;
using Newtonsoft.Json;


public class Panel_Login : MonoBehaviour
{
    #region UI

    /// <summary>
    /// encryptStr keeps the last plaintext built by EncryptAccAndPwd, either "account" or
    /// "account,encryptedPassword". decryptStr keeps the last string built by DecryptAccAndPwd and
    /// stays empty when no remembered-login file exists.
    /// </summary>
    string encryptStr = string.Empty;
    string decryptStr = string.Empty;
    /// <summary>
    /// Account captured when a registration is submitted and after a retrieval code is sent.
    /// ChangeLabTxt writes it back into accRet on every countdown tick.
    /// </summary>
    string m_RetriveAccStr = string.Empty;

    [HideInInspector]
    public string title1;
    [HideInInspector]

    public string conten1;
    [HideInInspector]

    public string gift1;

    /// <summary>
    /// Scratch buffers that email() fills for each incoming mail's title, body and gift; every
    /// message overwrites them.
    /// </summary>
    byte[] title;
    byte[] conten;
    byte[] gift;

    #region   登录界面
    public GameObject btnLogup;
    public GameObject offset;
    public GameObject panelLogin;
    public GameObject btnToLogin;
    public GameObject btnToActiveAccPanel;
    public UIInput loginID;
    public UIInput loginPWD;
    public GameObject btnRetPwd;//找回密码
    public GameObject btnRemPwd;//记住帐号密码
    public UILabel loginTipsLab;
    public UILabel logPwdTipsLab;
    #endregion
    #region 注册界面
    public GameObject panelLogup;
    public GameObject btnToLogup;
    public GameObject btnSendRegAct;

    public GameObject btnLogupReturn;
    public UIInput logupID;
    public UIInput logupPWD;
    public UIInput logupConfrimPWD;
    public UIInput logupAct;
    public UILabel usertipsLab;
    public UILabel pwdtipsLabf;
    public UILabel pwdtipsLabs;
    public UILabel ActtipsLabs;
    #endregion
    #region 激活界面
    public GameObject panelActivate;
    public GameObject btnToActivate;
    //激活界面返回按钮
    public GameObject btnActivateReturn;
    //发送激活码按钮
    public GameObject btnSendAct;
    public UIInput actID;
    public UIInput activateCode;
    public UILabel activeAcctipsLab;
    public UILabel codetipsLab;
    #endregion
    #region 修改密码界面
    public GameObject panelRetrivePwd;
    public GameObject resetPwd; //第二面板
    public GameObject btnConfirm;//确定按钮
    public GameObject btnResetCancel;//取消按钮按钮
    public GameObject btnResetBack;//回退按钮按钮
    public UIInput pwdfRes;
    public UIInput pwdsRes;
    public UIInput pwdConfirmRes;
    public UILabel pwdRestipsLabf;
    public UILabel pwdRestipsLabs;
    public GameObject retrievePwd;//第一面板
    public GameObject btnRetrieveCon;
    public GameObject btnGetCode;
    public GameObject btnRetCanel;
    public UIInput accRet;
    public UIInput codeRet;
    public UILabel mailRetrievetipsLab;
    public UILabel codeRetrievetipsLab;
    #endregion


    public GameObject panelModify;
    public GameObject btnDetermine;
    public GameObject btnSendModAct;
    public GameObject btnModReturn;
    public UIInput ModID;
    public UIInput ModOldPWD;
    public UIInput ModPWD;
    public UIInput ModConfrimPWD;
    public UIInput ModAct;
    public UILabel ModUsertipsLab;
    public UILabel ModPwdtipsLabf;
    public UILabel ModPwdtipsLabs;
    public UILabel ModActtipsLabs;
    public GameObject btnErrorCanel;

    [SerializeField]
    ErrorTipspanel m_ErrorTipspanel = null;
    public GameObject panelError;
    public UILabel showText;
    #endregion

    #region 通讯组件
    /// <summary>
    /// Cached from singletons in Awake, so Show and Start can use them without further lookups.
    /// </summary>
    RemoteCommunicationMar rmMar;
    Panel_NetWait m_NetWait;
    #endregion

    #region 帐号密码加密逻辑

    /// <summary>
    /// Key and IV bytes for the remembered-login file, passed to DataHandle.EncryptString and
    /// DecryptString. Start sets them before DecryptAccAndPwd reads the file.
    /// </summary>
    byte[] key;
    byte[] iv;
    string encryptFilePath;   //加密文件路径
    string encryptFileName;   //加密文件名字
    /// <summary>
    /// Plaintext password waiting to be encrypted into the remembered-login file. An empty value
    /// means only the account is stored.
    /// </summary>
    string rememberPwd;       //记录的密码

    #endregion
    #region  激活码逻辑
    /// <summary>
    /// Countdown state. m_bCodeSend lets Update run. m_LastTime is the whole-second Time.time at
    /// which a code was sent. m_Second is the number of seconds left, derived from m_StartTime.
    /// </summary>
    bool m_bCodeSend = false;
    int m_StartTime = 60;
    int m_Second;
    int m_LastTime;
    /// <summary>
    /// Set by SendActBtnClick or GetCodeBtnClick to refresh that screen's button. Because both
    /// assign it, only the button whose code was sent most recently counts down. The two flags
    /// record which of the two screens is open.
    /// </summary>
    Action btnTextChange;
    bool isPanelRetShow = false;
    bool islActPanelShow = false;
    /// <summary>
    /// Copied from LoginRes.isHadCache in SignInRes. onCheckCacheRes reads it later, after the
    /// CheckCacheRes reply arrives.
    /// </summary>
    bool hadCache = false;
    #endregion


    void Awake()
    {
        rmMar = RemoteCommunicationMar.Instance;
        m_NetWait = Panel_NetWait.Instance;
    }
    #region 生命周期事件

    /// <summary>
    /// Activates the panel and starts the wait spinner. SendRequestFlag's callback always stops the
    /// spinner, then connects on state 0. Any other state opens the error panel, whose retry
    /// callback calls Show again and repeats the whole sequence.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        m_NetWait.StartRotate();
        if (m_ErrorTipspanel.gameObject.activeSelf)
        {
            m_ErrorTipspanel.gameObject.SetActive(false);
        }
        rmMar.SendRequestFlag((state) =>
        {
            Panel_NetWait.Instance.StopRotate();
            if (state == 0)
            {
                rmMar.ConnectToServer();
            }
            else
            {
                ErrorPanelShow(state, () =>
                {
                    Show();
                });
            }
        });
    }
    /// <summary>
    /// Order matters here. Key, IV and paths must exist before DecryptAccAndPwd runs. ReadAccAndPwd
    /// fills the login inputs. rememberPwd is then taken from the loaded password, so a later
    /// RememberAccAndPwd call can re-save it. NetworkManager.Instance is taken from the scene
    /// object named "ConnectMgr" before any callback is registered. Each registration is matched by
    /// an unregister in OnDestroy.
    /// </summary>
    void Start()
    {
        m_StartTime = 60;
        m_Second = 60;
        key = DataHandle.Instance.StrKeyToByte("REPLACE_KEY_0001");
        iv = DataHandle.Instance.StrKeyToByte("REPLACE_IV__0001");
        encryptFilePath = Paths.savePath + "Save/";
        encryptFileName = encryptFilePath + "EncryptFile.txt";
        ReadAccAndPwd(DecryptAccAndPwd());
        rememberPwd = loginPWD.value;
        EventClick();
        GameObject connect = GameObject.Find("ConnectMgr");
        NetworkManager.Instance = connect.GetComponent<NetworkManager>();
        NetworkManager.Instance.registerCallback<LoginRes>((int)ENUM_CMD.LOGIN_RES, SignInRes);
        NetworkManager.Instance.registerCallback<GetVerCodeRes>((int)ENUM_CMD.GET_VER_CODE_RES, SendRegActRes);
        NetworkManager.Instance.registerCallback<RegisterNoVerCodeRes>((int)ENUM_CMD.REGISTER_NO_VER_CODE_RES, LogupRes);
        NetworkManager.Instance.registerCallback<ModifyPwdNoVerCodeRes>((int)ENUM_CMD.MODIFY_PWD_NO_VER_CODE_RES, ModifyRes);
        NetworkManager.Instance.registerCallback<CheckCacheRes>((int)ENUM_CMD.CHECK_CACHE_RES, onCheckCacheRes);
        NetworkManager.Instance.registerCallback<GetCacheRes>((int)ENUM_CMD.GET_CACHE_RES, onGetCacheRes);
        NetworkManager.Instance.registerCallback<UploadCacheRes>((int)ENUM_CMD.UPLOAD_VER_CACHE_RES, onUploadCacheRes);
    }

    //小宠的交易系统对应2个服务器协议的回调函数
    void HandleChatModReq(byte[] byteData)
    {
        //处理请求小宠数据的协议
        PokemonRentMgr.Instance.RogerThatServerReqMessage(byteData);
    }
    void HandleRecvChatMsg(byte[] byteData)
    {
        // Raw chat bytes are only queued on NetVerUtil.Instance.dataArr; nothing here parses them.
        NetVerUtil.Instance.dataArr.Add(byteData);
    }
    /// <summary>
    /// 倒计时
    /// </summary>
    void Update()
    {
        // Does nothing until a code has been sent. While m_Second is non-negative it is recomputed
        // each frame. Once it goes negative, recomputation stops, but the refresh callback still
        // runs. ChangeLabTxt clears m_bCodeSend when m_Second reaches zero or below, which ends
        // the loop. The callback fires only while the activation or retrieval screen is open.
        if (m_bCodeSend)
        {
            if (m_Second >= 0)
            {
                // Seconds left equals 60 minus whole elapsed seconds. For example, with a send at
                // 100 s and Time.time at 145.7, the result is 60 - 145 + 100 = 15.
                m_Second = m_StartTime - (int)(Time.time) + m_LastTime;
                if (isPanelRetShow || islActPanelShow)
                {
                    if (btnTextChange != null)
                    {
                        btnTextChange();
                    }
                }
            }
            else
            {
                if (isPanelRetShow || islActPanelShow)
                {
                    if (btnTextChange != null)
                    {
                        btnTextChange();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unregisters the same handler and command-id pairs that Start registered. It then stops the
    /// button-lock coroutines so they no longer run against this component's buttons.
    /// </summary>
    void OnDestroy()
    {
        NetworkManager.Instance.unRegisterCallback<gprotocol.LoginRes>((int)ENUM_CMD.LOGIN_RES, SignInRes);
        NetworkManager.Instance.unRegisterCallback<gprotocol.GetVerCodeRes>((int)ENUM_CMD.GET_VER_CODE_RES, SendRegActRes);
        NetworkManager.Instance.unRegisterCallback<gprotocol.RegisterNoVerCodeRes>((int)ENUM_CMD.REGISTER_NO_VER_CODE_RES, LogupRes);
        NetworkManager.Instance.unRegisterCallback<gprotocol.ModifyPwdNoVerCodeRes>((int)ENUM_CMD.MODIFY_PWD_NO_VER_CODE_RES, ModifyRes);
        NetworkManager.Instance.unRegisterCallback<gprotocol.CheckCacheRes>((int)ENUM_CMD.CHECK_CACHE_RES, onCheckCacheRes);
        NetworkManager.Instance.unRegisterCallback<gprotocol.GetCacheRes>((int)ENUM_CMD.GET_CACHE_RES, onGetCacheRes);
        NetworkManager.Instance.unRegisterCallback<gprotocol.UploadCacheRes>((int)ENUM_CMD.UPLOAD_VER_CACHE_RES, onUploadCacheRes);
        rmMar = null;
        StopAllCoroutines();
    }


    #endregion
    #region 按钮点击事件

    /// <summary>
    /// Binds every button and input click. Each line assigns onClick rather than adding to it, so
    /// calling this again replaces the handlers instead of stacking them. Clicking an input field
    /// hides the tip label that belongs to it.
    /// </summary>
    void EventClick()
    {
        UIEventListener.Get(btnToLogin).onClick = LoginBtnClickEvent;                          //登陆界面发送登录请求事件
        UIEventListener.Get(btnSendRegAct).onClick = SendRegActReq;                            //发送激活码之前判断用户与密码是否合法
        UIEventListener.Get(btnToActiveAccPanel).onClick = ActiveAccPanelClick;                //激活账户显示面板
        UIEventListener.Get(btnRemPwd).onClick = RemPwdClick;                                     //记住密码点击
        UIEventListener.Get(btnRetPwd).onClick = RetPwdClick;
        UIEventListener.Get(btnConfirm).onClick = ConfirmBtnClick;                                //修改密码提交按钮
        UIEventListener.Get(btnResetCancel).onClick = ResetCancelBtnClick;                        //修改密码取消按钮
        // Returns from the new-password subpanel to the account/code subpanel and clears both
        // password inputs.
        UIEventListener.Get(btnResetBack).onClick = (go) =>
        {
            PanelShowOrHide(retrievePwd, resetPwd);
            pwdfRes.value = string.Empty;
            pwdConfirmRes.value = string.Empty;
        };//第二面板“回退”按钮被点击
        UIEventListener.Get(btnLogup).onClick = (go) =>
        {
            PanelShowOrHide(panelLogup, panelLogin);
        };//登陆界面
        UIEventListener.Get(btnToLogup).onClick = LogupBtnCLick;                                          //注册界面的注册
        UIEventListener.Get(btnLogupReturn).onClick = (go) =>
        {
            PanelShowOrHide(panelLogin, panelLogup);
            logupID.value = string.Empty;
            logupPWD.value = string.Empty;
            logupConfrimPWD.value = string.Empty;
            // false is passed straight to SetActive, so the three registration tips are hidden.
            GameObjectTipsShowOrHide(new UILabel[]{ usertipsLab,pwdtipsLabf,pwdtipsLabs },false);
        };
        //登陆界面的两个输入框获取焦点时去掉提示
        UIEventListener.Get(loginID.gameObject).onClick = (go) => { loginTipsLab.gameObject.SetActive(false); };
        UIEventListener.Get(loginPWD.gameObject).onClick = (go) => { logPwdTipsLab.gameObject.SetActive(false); };
        //激活界面的输入框获取焦点时去掉提示
        UIEventListener.Get(actID.gameObject).onClick = (go) => { activeAcctipsLab.gameObject.SetActive(false); };

        //注册界面的输入框获取焦点时去掉提示
        UIEventListener.Get(logupID.gameObject).onClick = (go) => { usertipsLab.gameObject.SetActive(false); };
        UIEventListener.Get(logupPWD.gameObject).onClick = (go) => { pwdtipsLabf.gameObject.SetActive(false); };
        UIEventListener.Get(logupConfrimPWD.gameObject).onClick = (go) => { pwdtipsLabs.gameObject.SetActive(false); };
        // 修改密码界面的输入框获取焦点时去掉提示
        UIEventListener.Get(accRet.gameObject).onClick = (go) => { mailRetrievetipsLab.gameObject.SetActive(false); };
        UIEventListener.Get(codeRet.gameObject).onClick = (go) => { codeRetrievetipsLab.gameObject.SetActive(false); };
        UIEventListener.Get(pwdfRes.gameObject).onClick = (go) => { pwdRestipsLabf.gameObject.SetActive(false); };
        UIEventListener.Get(pwdsRes.gameObject).onClick = (go) => { pwdRestipsLabs.gameObject.SetActive(false); };
        UIEventListener.Get(activateCode.gameObject).onClick = (go) => { codetipsLab.gameObject.SetActive(false); };

        UIEventListener.Get(btnToActivate).onClick = ActivateBtnClick;                          //激活界面 激活按钮
        UIEventListener.Get(btnActivateReturn).onClick = ActivateReturnBtnClick;                //激活界面 返回按钮
        UIEventListener.Get(btnSendAct).onClick = SendActBtnClick;                              //发送激活码按钮
        UIEventListener.Get(btnRetCanel).onClick = RetCanelBtnClick;
        UIEventListener.Get(btnGetCode).onClick = GetCodeBtnClick;
        UIEventListener.Get(btnRetrieveCon).onClick = RetrieveBtnClick;

        UIEventListener.Get(btnDetermine).onClick = ModifyReq;
        UIEventListener.Get(btnSendModAct).onClick = SendModActReq;
        UIEventListener.Get(btnModReturn).onClick = (go) =>
        {
            PanelShowOrHide(panelLogin, panelModify);
            ModID.value = string.Empty;
            ModOldPWD.value = string.Empty;
            ModPWD.value = string.Empty;
            ModConfrimPWD.value = string.Empty;
        };
        UIEventListener.Get(btnErrorCanel).onClick = (go) =>
        {
            PanelShowOrHide(panelLogin, panelError);
        };
    }
    //登录事件
    void LoginBtnClickEvent(GameObject go)
    {
        // Checks run in this order: empty account, account format, empty password, password
        // format. Each failure shows a box, renames the button's first child to "Label" and stops.
        // On success, a LoginReq carries the hash FileUtils.GetMD5HashString gives for the UTF-8
        // password. The tip shown is hidden by SignInRes, or after 5 seconds through Invoke if no
        // reply comes.
        if (loginID.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2002"), () =>
            {
            });
            btnToLogin.transform.GetChild(0).name = "Label";
            return;
        }
        // ChecKAccount also writes its own reason into loginTipsLab before the box appears.
        if (!ChecKAccount(loginID.value, loginTipsLab))
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2025"), () =>
            {
            });
            btnToLogin.transform.GetChild(0).name = "Label";
            return;
        }
        if (loginPWD.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2008"), () =>
            {
            });
            btnToLogin.transform.GetChild(0).name = "Label";
            return;
        }
        if (!CheckPwd(loginPWD.value, loginTipsLab))
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2027"), () =>
            {
            });
            btnToLogin.transform.GetChild(0).name = "Label";
            return;
        }
        string account = loginID.value;
        string pwd = loginPWD.value;
        gprotocol.LoginReq req = new gprotocol.LoginReq();
        string md5String = string.Empty;
        md5String = FileUtils.GetMD5HashString(Encoding.UTF8, pwd);
        req.email = account;
        req.passWord = md5String;
        NetBundle nb = new NetBundle();
        nb.protocol = req;
        nb.protocolId = (int)ENUM_CMD.LOGIN_REQ;
        NetworkManager.Instance.SendMessage(nb);
        GameUIControl.Instance.ShowTips(true, Localization.Get("k2236"));
        Invoke("HideTips", 5);
    }
    void HideTips()
    {
        GameUIControl.Instance.ShowTips(false, string.Empty);
    }
    #region 登陆界面帐号选项密码选项
    /// <summary>
    /// Handles the reply to LOGIN_REQ. hadCache is recorded first, for onCheckCacheRes. On ret 0 it
    /// stores the account, saves the remember-me state and sends a CheckCacheReq describing every
    /// local save. Codes 1 to 4 each show their own message, any other code shows nothing, and the
    /// login tip is always hidden at the end.
    /// </summary>
    void SignInRes(gprotocol.LoginRes res)
    {
        // Save slots are numbered from 1, so the loop passes i + 1. With a count of 3, the infos
        // for slots 1, 2 and 3 are added.
        int saveCount = DataManager.I.Size();
        if (res.isHadCache)
        {
            hadCache = true;
        }
        else
        {
            hadCache = false;
        }
        if (res.ret == 0)
        {
            GameData.currentAcc = loginID.value;
            logPwdTipsLab.gameObject.SetActive(false);
            // The remember-me toggle counts as on when its first child, the checkmark, is active.
            RememberAccAndPwd(btnRemPwd.transform.GetChild(0).gameObject.activeSelf);
            CheckCacheReq req = new gprotocol.CheckCacheReq();
            for (int i = 0; i < saveCount; i++)
            {
                req.cacheInfos.Add(DataManager.I.GetAllCacheInfo(i + 1));
            }
            NetBundle nb = new NetBundle();
            nb.protocol = req;
            nb.protocolId = (int)ENUM_CMD.CHECK_CACHE_REQ;
            NetworkManager.Instance.SendMessage(nb);
        }
        else if (res.ret == 1)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2025"), () =>
            {
            });
        }
        else if (res.ret == 2)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2027"), () =>
            {
            });
        }
        else if (res.ret == 3)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2001"), () =>
            {
            });
        }
        else if (res.ret == 4)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2024"), () =>
            {
            });
        }
        HideTips();
    }

    /// <summary>
    /// Branches on hadCache and res.isUse. With both true, it downloads the server cache. With
    /// hadCache and not isUse, it asks twice (k2222, then BeforeClick) before downloading. Without
    /// hadCache but with isUse, it deletes all local saves. With neither, it proceeds and offers an
    /// upload. closeOnClick is set false first, and every branch sets it back to true once the
    /// user's choice is made, so the box stays open between chained dialogs.
    /// </summary>
    private void onCheckCacheRes(CheckCacheRes res)
    {
        int saveCount = DataManager.I.Size();
        var panel = UISingleton<UIConfirmationBox>.Instance;
        panel.closeOnClick = false;
        if (hadCache)
        {
            if (res.isUse)
            {
                GameUIControl.Instance.ShowTips(true, Localization.Get("k2239"));
                Invoke("HideTips", 5);
                GetCacheReq req = new gprotocol.GetCacheReq();
                req.email = GameData.currentAcc;
                NetBundle nb = new NetBundle();
                nb.protocol = req;
                nb.protocolId = (int)ENUM_CMD.GET_CACHE_REQ;
                NetworkManager.Instance.SendMessage(nb);
                panel.closeOnClick = true;
            }
            else
            {
                panel.Show(Localization.Get("k2222"), () =>
                {
                    BeforeClick(panel);
                }, () =>
                {
                    PanelShowOrHide(offset, panelLogin);
                    panel.closeOnClick = true;
                });
            }
        }
        else
        {
            if (res.isUse)
            {
                // The save count is captured once, so the loop still runs that many times while
                // the list shrinks. With 3 saves, DeleteData(0) is called three times, removing
                // each entry from the front.
                for (int i = DataManager.I.Size(), count = 0; count < i; count++)
                {
                    DataManager.I.DeleteData(0);
                }
                PanelShowOrHide(offset, panelLogin);
                panel.closeOnClick = true;
            }
            else
            {
                panel.closeOnClick = true;
                panel.Show(Localization.Get("k2237"), () =>
                {
                    GameUIControl.Instance.ShowTips(true, Localization.Get("k2238"));
                    Invoke("HideTips", 5);
                    var req = new UploadCacheReq();
                    req.email = GameData.currentAcc;
                    for (int i = 0; i < saveCount; i++)
                    {
                        // The upload carries each slot's info built with the extra true argument,
                        // plus one entry from GetIndexInfo. With 2 saves, 3 entries are sent.
                        req.cacheInfos.Add(DataManager.I.GetAllCacheInfo(i + 1, true));
                    }
                    req.cacheInfos.Add(DataManager.I.GetIndexInfo());
                    NetBundle nb = new NetBundle();
                    nb.protocol = req;
                    nb.protocolId = (int)ENUM_CMD.UPLOAD_VER_CACHE_REQ;
                    NetworkManager.Instance.SendMessage(nb);
                }, () =>
                {
                });
                // The game panel is switched to at once; the upload dialog stays visible on top of
                // it.
                PanelShowOrHide(offset, panelLogin);
            }
        }
    }

    private void onGetCacheRes(GetCacheRes res)
    {
        // Entries are written only on ret 0, each under Save/ using the name the server sent.
        // "index.unity3d" is written as text; every other entry's content is turned into bytes by
        // DataManager.strToToHexByte. Whatever the ret, the tip is hidden and the game panel
        // shown.
        if (res.ret == 0)
        {
            for (int i = 0; i < res.cacheInfos.Count; i++)
            {
                if (res.cacheInfos[i].name.Equals("index.unity3d"))
                {
                    FileUtils.WriteAllText(Paths.savePath + "Save/" + res.cacheInfos[i].name, res.cacheInfos[i].content);
                }
                else
                {
                    FileUtils.WriteFileByte(Paths.savePath + "Save/" + res.cacheInfos[i].name, DataManager.strToToHexByte(res.cacheInfos[i].content));

                }
            }
        }
        HideTips();
        PanelShowOrHide(offset, panelLogin);
    }

    private void onUploadCacheRes(UploadCacheRes res)
    {
    }

    /// <summary>
    /// The second confirmation in the download path. Confirming shows a tip and calls AfterClick;
    /// cancelling enters the game with local data untouched. Both paths restore closeOnClick.
    /// </summary>
    private void BeforeClick(UIConfirmationBox panel)
    {
        panel.Show(Localization.Get("k2223"), () =>
        {
            GameUIControl.Instance.ShowTips(true, Localization.Get("k2238"));
            Invoke("HideTips", 5);
            AfterClick();
            panel.closeOnClick = true;
        }, () =>
        {
            panel.closeOnClick = true;
            PanelShowOrHide(offset, panelLogin);
        });
    }

    private void AfterClick()
    {
        // Sends GetCacheReq and switches to the game panel straight away. The k8082 tip is shown
        // and hidden at once. onGetCacheRes writes the files when the reply arrives and switches
        // panels again, which changes nothing because the same panel is already shown.
        GetCacheReq req = new gprotocol.GetCacheReq();
        req.email = GameData.currentAcc;
        NetBundle nb = new NetBundle();
        nb.protocol = req;
        nb.protocolId = (int)ENUM_CMD.GET_CACHE_REQ;
        NetworkManager.Instance.SendMessage(nb);
        GameUIControl.Instance.ShowTips(true, Localization.Get("k8082"));
        GameUIControl.Instance.ShowTips(false, string.Empty);
        PanelShowOrHide(offset, panelLogin);
    }

    #endregion
    //注册界面发送验证码之前的判断
    void SendRegActReq(GameObject go)
    {
        //进入兵种回注册界面的时候，把localization改为主界面状态下的
        Action action = () =>
        {
            btnLogup.transform.GetChild(0).name = "Label";
        };
        // Uses the same checks, in the same order, as the registration submit. Once they pass, the
        // send button is locked for 2 seconds through ShowBtnClick, then GetVerCodeReq is sent. A
        // success reply in SendRegActRes replaces that short lock with the 60-second labelled
        // countdown.
        if (logupID.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2002"), () =>
            {
            });
            return;
        }
        if (!ChecKAccount(logupID.value, usertipsLab))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2004"), () =>
            {
            });
            return;
        }
        if (logupPWD.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2008"), () =>
            {
            });
            return;
        }
        if (!CheckPwd(logupPWD.value, pwdtipsLabf))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2212"), () =>
            {
            });
            return;
        }
        if (logupConfrimPWD.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2011"), () =>
            {
            });
            return;
        }
        if (!CheckPwd(logupConfrimPWD.value, pwdtipsLabs))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2014"), () =>
            {

            });
            return;
        }
        if (logupPWD.value != logupConfrimPWD.value)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2014"), () =>
            {
            });
            return;
        }
        // The collider is disabled at once; ShowBtnClick enables it again after two one-second
        // waits.
        ActCountDown(btnSendRegAct, 2, true);
        string logupAccEmail = logupID.value;
        if (logupAccEmail == string.Empty)
        {
            TipsUtilShow(usertipsLab, "k2025");
            return;
        }
        GetVerCodeReq req = new GetVerCodeReq();
        req.email = logupAccEmail;
        req.country = 1;
        req.country = 3;
        NetBundle nb = new NetBundle();
        nb.protocol = req;
        nb.protocolId = (int)ENUM_CMD.GET_VER_CODE_REQ;
        NetworkManager.Instance.SendMessage(nb);
    }
    /// <summary>
    /// Same flow as SendRegActReq, but it reads the password-change inputs and locks btnSendModAct.
    /// The shared GET_VER_CODE reply handler tells the two apart by which panel is active.
    /// </summary>
    void SendModActReq(GameObject go)
    {
        //进入兵种回注册界面的时候，把localization改为主界面状态下的
        Action action = () =>
        {
            btnLogup.transform.GetChild(0).name = "Label";
        };
        if (ModID.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2002"), () =>
            {
            });
            return;
        }
        if (!ChecKAccount(ModID.value, ModUsertipsLab))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2004"), () =>
            {
            });
            return;
        }
        if (ModPWD.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2008"), () =>
            {
            });
            return;
        }
        if (!CheckPwd(ModPWD.value, ModPwdtipsLabf))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2212"), () =>
            {
            });
            return;
        }
        if (ModConfrimPWD.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2011"), () =>
            {
            });
            return;
        }
        if (!CheckPwd(ModConfrimPWD.value, ModPwdtipsLabs))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2212"), () =>
            {

            });
            return;
        }
        if (ModPWD.value != ModConfrimPWD.value)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2014"), () =>
            {
            });
            return;
        }
        ActCountDown(btnSendModAct, 2, true);
        string logupAccEmail = ModID.value;
        if (logupAccEmail == string.Empty)
        {
            TipsUtilShow(usertipsLab, "k2025");
            return;
        }
        GetVerCodeReq req = new GetVerCodeReq();
        req.email = logupAccEmail;
        req.country = 1;
        req.country = 3;
        NetBundle nb = new NetBundle();
        nb.protocol = req;
        nb.protocolId = (int)ENUM_CMD.GET_VER_CODE_REQ;
        NetworkManager.Instance.SendMessage(nb);
    }
    //注册界面发送验证码之后的返回
    void SendRegActRes(gprotocol.GetVerCodeRes res)
    {
        // Requests the confirmation panel to load when no instance exists yet, since every branch
        // below shows it.
        if (UISingleton<UIConfirmationBox>.Instance == null)
        {
            GameUIControl.Instance.LoadUINP(GameUIType.pnl_confirmation, (g) =>
             {
             });
        }

        if (res.ret == 0)
        {
            // Stopping all coroutines ends the 2-second lock started by the send handler before
            // the 60-second ChangeTime begins. The password-change panel is checked before the
            // registration panel, so if both were active, only btnSendModAct would count down.
            StopAllCoroutines();
            if (panelModify.activeSelf == true)
            {
                ActCountDown(btnSendModAct, 60, false);
                ModUsertipsLab.gameObject.SetActive(false);
                ModPwdtipsLabf.gameObject.SetActive(false);
                ModActtipsLabs.gameObject.SetActive(false);
            }
            else if (panelLogup.activeSelf == true)
            {
                ActCountDown(btnSendRegAct, 60, false);
                usertipsLab.gameObject.SetActive(false);
                pwdtipsLabf.gameObject.SetActive(false);
                ActtipsLabs.gameObject.SetActive(false);
            }
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2231"), () =>
            {
            });
        }
        else if (res.ret == 1)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2232"), () =>
            {
            });
        }
        else if (res.ret == 2)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2233"), () =>
            {
            });
        }
        else if (res.ret == 3)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2234"), () =>
            {
            });
        }
        else if (res.ret == 4)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2235"), () =>
            {
            });
        }
    }
    /// <summary>
    /// Disables the button's collider immediately. bol picks the silent ShowBtnClick when true, or
    /// the labelled ChangeTime when false. Either way, the collider comes back after `time`
    /// seconds.
    /// </summary>
    void ActCountDown(GameObject go, int time, bool bol)
    {
        go.GetComponent<BoxCollider>().enabled = false;
        if (bol)
        {
            StartCoroutine(ShowBtnClick(go, time));
        }
        else
        {
            StartCoroutine(ChangeTime(go, time));
        }
    }
    /// <summary>
    /// Needs a child named "Label". After each one-second wait the label shows the new value: from
    /// 60 it shows 59, 58 and so on down to 1. At 0 it enables the button again and puts the k2210
    /// text back.
    /// </summary>
    IEnumerator ChangeTime(GameObject go, int t)
    {
        UILabel lab = go.transform.FindChild("Label").GetComponent<UILabel>();
        while (t > 0)
        {
            yield return new WaitForSeconds(1);
            t = t - 1;
            lab.text = t.ToString();
            if (t == 0)
            {
                go.GetComponent<BoxCollider>().enabled = true;
                lab.text = Localization.Get("k2210");
                break;
            }
        }
    }
    /// <summary>
    /// Same timing as ChangeTime, but the label is left alone; t = 2 keeps the button locked for
    /// about two seconds.
    /// </summary>
    IEnumerator ShowBtnClick(GameObject go, int t)
    {
        while (t > 0)
        {
            yield return new WaitForSeconds(1);
            t = t - 1;
            if (t == 0)
            {
                go.GetComponent<BoxCollider>().enabled = true;
                break;
            }
        }
    }
    #region 激活界面的事件
    void ActiveAccPanelClick(GameObject go)
    {
        // The flag lets the shared countdown refresh btnSendAct while this screen is open. Loading
        // the confirmation panel here means it exists before the activation replies need it.
        PanelShowOrHide(panelActivate, panelLogin);
        islActPanelShow = true;
        GameUIControl.Instance.LoadUINP(GameUIType.pnl_confirmation, (h) =>
        {
        });
    }
    #endregion
    #region 修改密码界面的事件

    void RetPwdClick(GameObject go)
    {
        PanelShowOrHide(panelRetrivePwd, panelLogin);
        isPanelRetShow = true;
    }
    void RemPwdClick(GameObject go)
    {
        // Flips the checkmark and rewrites the remembered-login file at once, so the file follows
        // every click, not just logins.
        btnRemPwd.transform.GetChild(0).gameObject.SetActive(!btnRemPwd.transform.GetChild(0).gameObject.activeSelf);
        RememberAccAndPwd(btnRemPwd.transform.GetChild(0).gameObject.activeSelf);
    }
    void ConfirmBtnClick(GameObject go)
    {
        // Closes the retrieval screen and puts its first subpanel back for next time. Clearing
        // isPanelRetShow stops countdown refreshes on btnGetCode.
        panelRetrivePwd.SetActive(false);
        panelLogin.SetActive(true);
        retrievePwd.SetActive(true);
        resetPwd.SetActive(false);
        pwdfRes.value = string.Empty;
        pwdConfirmRes.value = string.Empty;
        isPanelRetShow = false;
    }
    void ResetCancelBtnClick(GameObject go)
    {
        panelLogin.SetActive(true);
        panelRetrivePwd.SetActive(false);
        retrievePwd.SetActive(true);
        resetPwd.SetActive(false);
        pwdfRes.value = string.Empty;
        pwdConfirmRes.value = string.Empty;
        isPanelRetShow = false;
    }
    #endregion
    #region 注册界面的事件

    /// <summary>
    /// Checks run in this order: account, password, confirmation, then that both passwords match.
    /// The submit then marks the button's child "false", stores the account in m_RetriveAccStr, and
    /// sends RegisterNoVerCodeReq with the hashed password. The reply comes back in LogupRes.
    /// </summary>
    void LogupBtnCLick(GameObject go)
    {
        Action a = () =>
        {
            btnLogup.transform.GetChild(0).name = "Label";
        };
        if (logupID.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2002"), () =>
            {
            });
            return;
        }
        if (!ChecKAccount(logupID.value, usertipsLab))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2004"), () =>
            {
            });
            return;
        }
        if (logupPWD.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2008"), () =>
            {
            });
            return;
        }
        if (!CheckPwd(logupPWD.value, pwdtipsLabf))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2212"), () =>
            {
            });
            return;
        }
        if (logupConfrimPWD.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2011"), () =>
            {
            });
            return;
        }
        if (!CheckPwd(logupConfrimPWD.value, pwdtipsLabs))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2014"), () =>
            {

            });
            return;
        }
        if (logupPWD.value != logupConfrimPWD.value)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2014"), () =>
            {
            });
            return;
        }
        btnLogup.transform.GetChild(0).name = "false";
        string logupAccEmail = logupID.value;
        string logupAccPwd = logupPWD.value;
        m_RetriveAccStr = logupID.value;
        gprotocol.RegisterNoVerCodeReq req = new gprotocol.RegisterNoVerCodeReq();
        string md5String = string.Empty;
        md5String = FileUtils.GetMD5HashString(Encoding.UTF8, logupAccPwd);
        req.email = logupAccEmail;
        req.passWord = md5String;
        NetBundle nb = new NetBundle();
        nb.protocol = req;
        nb.protocolId = (int)ENUM_CMD.REGISTER_NO_VER_CODE_REQ;
        NetworkManager.Instance.SendMessage(nb);
    }
    /// <summary>
    /// On 0 the inputs are cleared at once, but the switch back to login waits until the box is
    /// confirmed. Codes 1 to 3 show messages, and any other code shows nothing.
    /// </summary>
    void LogupRes(gprotocol.RegisterNoVerCodeRes res)
    {
        Debug.Log("注册" + res.ret);
        switch (res.ret)
        {
            case 0:
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2248"), () =>
                {
                    PanelShowOrHide(panelLogin, panelLogup);
                });
                logupID.value = string.Empty;
                logupPWD.value = string.Empty;
                logupConfrimPWD.value = string.Empty;
                break;
            case 1:
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2027"), () =>
                {
                });
                break;
            case 2:
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2219"), () =>
                {

                });
                break;
            case 3:
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2029"), () =>
                {
                });
                break;
        }
    }
    /// <summary>
    /// Adds two checks to the registration rules: the old password must be present and well formed,
    /// and the new password must differ from it. Both passwords are hashed the same way before
    /// ModifyPwdNoVerCodeReq is sent.
    /// </summary>
    void ModifyReq(GameObject go)
    {
        Action a = () =>
        {
            btnLogup.transform.GetChild(0).name = "Label";
        };
        if (ModID.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2002"), () =>
            {
            });
            return;
        }
        if (!ChecKAccount(ModID.value, ModUsertipsLab))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2004"), () =>
            {
            });
            return;
        }
        if (ModOldPWD.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2246"), () =>
            {
            });
            return;
        }
        if (!CheckPwd(ModOldPWD.value, ModPwdtipsLabf))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2247"), () =>
            {
            });
            return;
        }
        if (ModPWD.value == string.Empty)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2008"), () =>
            {
            });
            return;
        }
        if (!CheckPwd(ModPWD.value, ModPwdtipsLabf))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2212"), () =>
            {
            });
            return;
        }
        if (ModPWD.value == ModOldPWD.value)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2250"), () =>
            {

            });
            return;
        }
        if (ModConfrimPWD.value == string.Empty)
        {
            // Shows the inline tip for the missing confirmation as well as the box.
            TipsUtilShow(ModPwdtipsLabs, "k2011", a);
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2011"), () =>
            {

            });
            return;
        }
        if (!CheckPwd(ModConfrimPWD.value, ModPwdtipsLabs))
        {
            btnLogup.transform.GetChild(0).name = "Label";
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2212"), () =>
            {

            });
            return;
        }
        if (ModPWD.value != ModConfrimPWD.value)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2014"), () =>
            {
            });
            return;
        }
        string ModAccEmail = ModID.value;
        string ModAccPwd = ModPWD.value;
        string ModAccOldPWD = ModOldPWD.value;
        gprotocol.ModifyPwdNoVerCodeReq req = new gprotocol.ModifyPwdNoVerCodeReq();
        string md5String = string.Empty;
        string oldMd5String = string.Empty;
        md5String = FileUtils.GetMD5HashString(Encoding.UTF8, ModAccPwd);
        oldMd5String = FileUtils.GetMD5HashString(Encoding.UTF8, ModAccOldPWD);
        req.email = ModAccEmail;
        req.oldPassWord = oldMd5String;
        req.newPassWord = md5String;
        NetBundle nb = new NetBundle();
        nb.protocol = req;
        nb.protocolId = (int)ENUM_CMD.MODIFY_PWD_NO_VER_CODE_REQ;
        NetworkManager.Instance.SendMessage(nb);
    }
    /// <summary>
    /// On 0 the four inputs are cleared, and the return to login waits for the box to be confirmed.
    /// Codes 1 and 2 show messages; others show nothing.
    /// </summary>
    void ModifyRes(gprotocol.ModifyPwdNoVerCodeRes res)
    {
        Debug.Log("修改密码" + res.ret);
        switch (res.ret)
        {
            case 0:
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2249"), () =>
                {
                    PanelShowOrHide(panelLogin, panelModify);
                });
                ModID.value = string.Empty;
                ModOldPWD.value = string.Empty;
                ModPWD.value = string.Empty;
                ModConfrimPWD.value = string.Empty;
                break;
            case 1:
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2001"), () =>
                {
                });
                break;
            case 2:
                UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2220"), () =>
                {
                });
                break;
        }
    }
    #endregion

    #region 激活界面的事件
    /// <summary>
    /// The button's first child name works as a busy marker: "false" while a request is in flight,
    /// "true" otherwise. Every validation failure resets it to "true", so the check further down
    /// only blocks clicks made while a request is pending.
    /// </summary>
    void ActivateBtnClick(GameObject go)
    {
        Action a = () =>
        {
            btnToActivate.transform.GetChild(0).name = "true";
        };
        if (actID.value == string.Empty)
        {
            TipsUtilShow(activeAcctipsLab, "k2002", a);
            return;
        }
        if (!ChecKAccount(actID.value, activeAcctipsLab))
        {
            btnToActivate.transform.GetChild(0).name = "true";
            return;
        }
        if (activateCode.value == string.Empty)
        {
            TipsUtilShow(codetipsLab, "k2005", a);
            return;
        }
        // With isCode set, CheckPwd accepts up to four digits; the empty case was already rejected
        // above.
        if (!CheckPwd(activateCode.value, codetipsLab, true))
        {
            btnToActivate.transform.GetChild(0).name = "true";
            return;
        }
        // A second click while the first request is still pending returns here, so no duplicate
        // activation is sent.
        if (btnToActivate.transform.GetChild(0).name == "false")
            return;
        btnToActivate.transform.GetChild(0).name = "false";
        string accStr = actID.value;
        string actCodeStr = activateCode.value;
        btnToActivate.GetComponent<BoxCollider>().enabled = false;
        m_NetWait.StartRotate();
        GameButtonEnable(btnToActivate, false);
        rmMar.SendRequestActivate(accStr, actCodeStr, (state) =>
        {
            m_NetWait.StopRotate();
            btnToActivate.transform.GetChild(0).name = "true";
            // On success, the activated account is copied into the login field, the password and
            // remember checkmark are cleared, and the countdown is reset and stopped. btnSendAct
            // is enabled again with its default text before the screen returns to login. Either
            // way the collider and button come back on after the reply.
            if (state == 0)
            {
                GetAwardsManager.Instance.SetMallTips(Localization.Get("k2062") + Localization.Get("k2023"));
                loginID.value = actID.value;
                loginPWD.value = string.Empty;
                btnRemPwd.transform.GetChild(0).gameObject.SetActive(false);
                actID.value = string.Empty;
                activateCode.value = string.Empty;
                islActPanelShow = false;
                m_StartTime = 60;
                m_Second = 60;
                m_bCodeSend = false;
                if (btnSendAct.GetComponent<BoxCollider>().enabled == false)
                {
                    btnSendAct.GetComponent<BoxCollider>().enabled = true;
                }
                btnSendAct.GetComponentInChildren<UILabel>().text = string.Format(Localization.Get("k2022"));
                btnToActivate.GetComponent<BoxCollider>().enabled = true;
                PanelShowOrHide(panelLogin, panelActivate);
            }
            else
            {
                btnToActivate.GetComponent<BoxCollider>().enabled = true;
                ErrorPanelShow(state);
            }
            GameButtonEnable(btnToActivate, true);
        });
    }
    void ActivateReturnBtnClick(GameObject go)
    {
        // Clears islActPanelShow so the countdown stops updating btnSendAct while this screen is
        // hidden.
        PanelShowOrHide(panelLogin, panelActivate);
        islActPanelShow = false;
        activateCode.value = string.Empty;
        activateCode.value = string.Empty;
    }
    void SendActBtnClick(GameObject go)
    {
        // Only the account is checked, with the same busy marker as ActivateBtnClick.
        if (actID.value == string.Empty)
        {
            TipsUtilShow(activeAcctipsLab, "k2002", () =>
            {
                btnSendAct.transform.GetChild(0).name = "true";
            });
            return;
        }
        if (!ChecKAccount(actID.value, activeAcctipsLab))
        {
            btnSendAct.transform.GetChild(0).name = "true";
            return;
        }
        if (btnSendAct.transform.GetChild(0).name == "false")
            return;
        btnSendAct.transform.GetChild(0).name = "false";
        string accStr = actID.value;
        m_NetWait.StartRotate();
        GameButtonEnable(btnSendAct, false);
        rmMar.SendRequestToSendACT(accStr, (state) =>
        {
            btnSendAct.transform.GetChild(0).name = "true";
            m_NetWait.StopRotate();
            // Success starts the frame-driven countdown: m_LastTime records whole seconds, and
            // btnTextChange is pointed at ChangeLabTxt for this screen. Update then keeps the
            // collider off until the countdown reaches zero.
            if (state == 0)
            {
                btnSendAct.GetComponent<BoxCollider>().enabled = false;
                m_bCodeSend = true;
                m_StartTime = 60;
                m_Second = 60;
                m_LastTime = (int)Time.time;
                btnTextChange = () =>
                {
                    if (btnSendAct != null && islActPanelShow)
                    {
                        ChangeLabTxt();
                    }
                };
                GetAwardsManager.Instance.SetMallTips(Localization.Get("k2021"));
            }
            else
            {
                ErrorPanelShow(state);
            }
            GameButtonEnable(btnSendAct, true);
        });
    }

    #endregion
    #region 修改密码界面的事件相关函数
    void RetCanelBtnClick(GameObject go)
    {
        // With the default false, GameObjectTipsShowOrHide hides all four retrieval tips.
        PanelShowOrHide(panelLogin, panelRetrivePwd);
        UILabel[] tm = new UILabel[] { mailRetrievetipsLab, codeRetrievetipsLab, pwdRestipsLabs, pwdRestipsLabf };
        GameObjectTipsShowOrHide(tm);
        accRet.value = string.Empty;
        codeRet.value = string.Empty;
        isPanelRetShow = false;
    }
    void GetCodeBtnClick(GameObject go)
    {
        // Only emptiness of the account is checked, not its format. The child-name marker blocks
        // repeat clicks while a request is pending.
        showText.text = string.Empty;
        if (accRet.value == string.Empty)
        {
            TipsUtilShow(mailRetrievetipsLab, "k2015", () =>
            {
                btnGetCode.transform.GetChild(0).name = "true";
            });
            return;
        }
        else if (btnGetCode.transform.GetChild(0).name == "false")
        {
            return;
        }
        else if (btnGetCode.transform.GetChild(0).name == "false")
        {
            return;
        }
        btnGetCode.transform.GetChild(0).name = "false";
        m_NetWait.StartRotate();
        GameButtonEnable(btnGetCode, false);
        this.rmMar.SendRequestToSendCAPTCHA(this.accRet.value, (state) =>
        {
            btnGetCode.transform.GetChild(0).name = "true";
            m_NetWait.StopRotate();
            GameButtonEnable(btnGetCode, true);
            // On success the shared 60-second countdown starts for btnGetCode. If the confirmation
            // box is missing it is loaded first, and the message is shown from the load callback;
            // otherwise it is shown directly. Confirming the box hides the four retrieval tips.
            if (state == 0)
            {
                m_bCodeSend = true;
                m_StartTime = 60;
                m_Second = 60;
                m_LastTime = (int)Time.time;
                btnGetCode.GetComponent<BoxCollider>().enabled = false;
                if (UISingleton<UIConfirmationBox>.Instance == null)
                {
                    GameUIControl.Instance.LoadUINP(GameUIType.pnl_confirmation, (g) =>
                    {
                        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2016"), () =>
                        {
                            UILabel[] tm = new UILabel[] { mailRetrievetipsLab, codeRetrievetipsLab, pwdRestipsLabs, pwdRestipsLabf };
                            GameObjectTipsShowOrHide(tm);
                        });
                    });
                }
                else
                {
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2016"), () =>
                    {
                        UILabel[] tm = new UILabel[] { mailRetrievetipsLab, codeRetrievetipsLab, pwdRestipsLabs, pwdRestipsLabf };
                        GameObjectTipsShowOrHide(tm);
                    });
                }
                m_RetriveAccStr = accRet.value;
                btnTextChange = () =>
                {
                    if (btnGetCode != null && isPanelRetShow)
                    {
                        ChangeLabTxt();
                    }
                };
            }
            else
            {
                ErrorPanelShow(state);
            }
        });
    }
    void RetrieveBtnClick(GameObject go)
    {
        Action a = () =>
        {
            btnRetrieveCon.transform.GetChild(0).name = "true";
        };
        // Checks run in this order: account, new password, confirmation, that the two match, then
        // the code (empty, then at most four digits). Each failure either shows a tip and resets
        // the busy marker through `a`, or resets the marker directly.
        if (accRet.value == string.Empty)
        {
            TipsUtilShow(mailRetrievetipsLab, "k2015", a);
            return;
        }
        if (!ChecKAccount(accRet.value, mailRetrievetipsLab))
        {
            btnRetrieveCon.transform.GetChild(0).name = "true";
            return;
        }
        if (pwdfRes.value == string.Empty)
        {
            TipsUtilShow(pwdRestipsLabf, "k2008", a);
            return;
        }
        if (!CheckPwd(pwdfRes.value, pwdRestipsLabf))
        {
            btnRetrieveCon.transform.GetChild(0).name = "true";
            return;
        }
        if (pwdsRes.value == string.Empty)
        {
            TipsUtilShow(pwdRestipsLabs, "k2011", a);
            return;
        }
        if (!CheckPwd(pwdsRes.value, pwdRestipsLabs))
        {
            btnRetrieveCon.transform.GetChild(0).name = "true";
            return;
        }
        if (pwdfRes.value != pwdsRes.value)
        {
            TipsUtilShow(pwdRestipsLabs, "k2014", a);
            return;
        }
        if (codeRet.value == string.Empty)
        {
            TipsUtilShow(codeRetrievetipsLab, "k2131", a);
            return;
        }
        if (!CheckPwd(codeRet.value, codeRetrievetipsLab, true, true))
        {
            btnRetrieveCon.transform.GetChild(0).name = "true";
            return;
        }
        if (btnRetrieveCon.transform.GetChild(0).name == "false")
            return;
        btnRetrieveCon.transform.GetChild(0).name = "false";
        m_NetWait.StartRotate();
        GameButtonEnable(btnRetrieveCon, false);
        this.rmMar.SendRequestChangePWD(this.accRet.value, this.pwdfRes.value, this.codeRet.value, delegate (uint state)
        {
            btnRetrieveCon.transform.GetChild(0).name = "true";
            GameButtonEnable(btnRetrieveCon, true);
            m_NetWait.StopRotate();
            // The success message joins a fixed prefix with the ConnectTips text for state 0. The
            // password input on the login screen is cleared too, so an old value is not submitted
            // after the change.
            if (state == 0)
            {
                GetAwardsManager.Instance.SetMallTips("密碼修改" + GetError(state));
                PanelShowOrHide(panelLogin, panelRetrivePwd);
                isPanelRetShow = false;
                codeRet.value = string.Empty;
                accRet.value = string.Empty;
                pwdsRes.value = string.Empty;
                pwdfRes.value = string.Empty;
                loginPWD.value = string.Empty;
            }
            else
            {
                ErrorPanelShow(state);
            }
        });
    }
    #endregion
    #region tips胶囊初始化
    void TipsWinInit()
    {
        // Loads the rewards panel only once; later calls find GetAwardsManager.Instance.pg set and
        // do nothing.
        if (GetAwardsManager.Instance.pg == null)
        {
            GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_GetAwards, (g) =>
            {
                GetAwardsManager.Instance.pg = g.GetComponent<Panel_GetAwards>();
            });
        }
    }
    #endregion
    void ChangeLabTxt()
    {
        // When both screens' flags are set, the activation screen wins. Each tick shows the
        // seconds left through the k2017 format. Once m_Second is 0 or less, it clears
        // m_bCodeSend, enables the button and shows k2018. For example, m_Second = 0 gives one
        // last "0" label, immediately replaced by k2018.
        if (btnSendAct != null && islActPanelShow == true)
        {
            // Each tick also copies the stored retrieval account into accRet, even on the
            // activation screen.
            accRet.value = m_RetriveAccStr;
            btnSendAct.GetComponentInChildren<UILabel>().text = (string.Format(Localization.Get("k2017"), m_Second));
            if (m_Second <= 0)
            {
                m_bCodeSend = false;
                btnSendAct.GetComponent<BoxCollider>().enabled = true;
                btnSendAct.GetComponentInChildren<UILabel>().text = (string.Format(Localization.Get("k2018")));
            }
        }
        else if (btnGetCode != null && isPanelRetShow == true)
        {
            btnGetCode.GetComponentInChildren<UILabel>().text = (string.Format(Localization.Get("k2017"), m_Second));
            if (m_Second <= 0)
            {
                m_bCodeSend = false;
                btnGetCode.GetComponent<BoxCollider>().enabled = true;
                btnGetCode.GetComponentInChildren<UILabel>().text = (string.Format(Localization.Get("k2018")));
            }
        }

    }
    /// <summary>
    /// 避免太多的ifelse，统一判断
    /// </summary>
    void CheckAccAndPwd(UIInput input, UILabel lab, string errorInfo, int flag = -1)
    {
        // flag 0 runs the account check, 1 the password check and 2 the code check; the default -1
        // checks only emptiness. It returns nothing, so its only effect is the tip label.
        if (input.value == string.Empty)
        {
            TipsUtilShow(lab, errorInfo);
            return;
        }
        if (flag == 0)
        {
            if (!ChecKAccount(input.value, lab))
                return;
        }
        else if (flag == 1)
        {
            if (!CheckPwd(input.value, lab))
                return;
        }
        else if (flag == 2)
        {
            if (!CheckPwd(input.value, lab, true))
                return;
        }
    }

    #region 记住密码加密逻辑
    /// <summary>
    /// 根据是否记住密码，把帐号(及密码)加密后写入文件
    /// </summary>
    /// <param name="isRem"></param>
    void RememberAccAndPwd(bool isRem)
    {
        // With isRem, the file holds "account,encryptedPassword", taking the current password
        // input when it is non-empty. Without it, rememberPwd is cleared and the file holds only
        // the account, so the next Start restores the account but leaves the password blank. The
        // file is overwritten on every call.
        string acc = EncryptAccAndPwd(isRem);
        if (isRem)
        {
            if (loginPWD.value != string.Empty)
            {
                rememberPwd = loginPWD.value;
            }
            acc = EncryptAccAndPwd(isRem);
            DataHandle.Instance.CreateFile(acc, encryptFileName);
        }
        else
        {
            rememberPwd = string.Empty;
            acc = EncryptAccAndPwd(isRem);
            DataHandle.Instance.CreateFile(acc, encryptFileName);
        }
    }

    /// <summary>
    /// If rememberPwd is empty, no encryption happens and the result is "account,".
    /// DecryptAccAndPwd later splits that with empty entries removed, which gives one element, so
    /// only the account comes back.
    /// </summary>
    string EncryptAccAndPwd(bool isPwd = true)
    {
        string pwdEn = string.Empty;
        if (rememberPwd != string.Empty)
        {
            pwdEn = DataHandle.Instance.EncryptString(rememberPwd, key, iv);
        }
        if (isPwd)
        {
            encryptStr = loginID.value + "," + pwdEn;
        }
        else
        {
            encryptStr = loginID.value;
        }
        return encryptStr;
    }

    /// <summary>
    /// Creates the Save directory before checking the file. Two or more comma-separated parts turn
    /// the checkmark on and decrypt the second part; a single part restores only the account. If
    /// the file is missing, the decryptStr field is returned unchanged, which on first use is
    /// empty.
    /// </summary>
    string DecryptAccAndPwd()
    {
        string acc = string.Empty;
        string pwd = string.Empty;
        FileUtils.CreateDirectory(encryptFilePath);
        if (File.Exists(encryptFileName))
        {
            string[] array = DataHandle.Instance.LoadFile(encryptFileName).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (array.Length > 1)
            {
                btnRemPwd.transform.GetChild(0).gameObject.SetActive(true);
                acc = array[0];
                pwd = DataHandle.Instance.DecryptString(array[1], key, iv);
                decryptStr = acc + "," + pwd;
            }
            else if (array.Length == 1)
            {
                acc = array[0];
                decryptStr = acc;
            }
        }
        return decryptStr;
    }
    #endregion

    /// <summary>
    /// Handles objects with no BoxCollider by doing nothing.
    /// </summary>
    void GameButtonEnable(GameObject go, bool isEnabled = false)
    {
        if (go.GetComponent<BoxCollider>() != null)
        {
            go.GetComponent<BoxCollider>().enabled = isEnabled;
        }
    }
    /// <summary>
    /// 把字符串转化为相应的帐户密码内容
    /// </summary>
    /// <param name="str"></param>
    void ReadAccAndPwd(string str)
    {
        // Splits into at most two parts, so a decrypted password that contains commas is kept
        // whole. An empty string leaves both inputs untouched.
        if (str != string.Empty)
        {
            string[] array = str.Split(new char[] { ',' }, 2);
            if (array.Length > 1)
            {
                loginID.value = array[0];
                loginPWD.value = array[1];
            }
            else
            {
                if (array.Length > 0)
                {
                    loginID.value = array[0];
                }
            }
        }
    }
    //检查账号
    bool ChecKAccount(string account, UILabel lab)
    {
        // Length is counted in UTF-8 bytes and must be between 4 and 30. The regex then requires 4
        // to 30 characters after trimming. For example, "ab" is 2 bytes and fails with k2003. A
        // two-character Chinese name is 6 bytes, so it passes the byte check, but at 2 characters
        // it fails the regex with k2004.
        byte[] accountBytes = System.Text.Encoding.UTF8.GetBytes(account);
        if (accountBytes.Length > 30 || accountBytes.Length < 4)
        {
            TipsUtilShow(lab, "k2003");
            return false;
        }
        // The class combines \w and \W, so it matches any character; only the trimmed length
        // limits it.
        string pattern = @"^[\w+\W+]{4,30}$";
        if (!Regex.IsMatch(account.Trim(), pattern))
        {
            TipsUtilShow(lab, "k2004");
            return false;
        }
        return true;
    }
    //检查密码
    bool CheckPwd(string pwd, UILabel lab, bool isCode = false, bool isActiveCode = false)
    {
        // The result depends only on pwd and isCode; unlike ChecKAccount, no tip label is written.
        // Codes must be 0 to 4 digits after trimming, so an empty string also matches. Passwords
        // must be 6 to 20 characters of any kind after trimming.
        if (isCode)
        {
            string pattern = @"^[\d+]{0,4}$";
            return Regex.IsMatch(pwd.Trim(), pattern);
        }
        else
        {
            string pattern = @"^[\w+\W+]{6,20}$";
            return Regex.IsMatch(pwd.Trim(), pattern);
        }
    }
    void TipsUtilShow(UILabel lab, string key, Action action = null)
    {
        // The label is activated before its text is set; the optional action runs afterwards and
        // usually resets a button's busy marker.
        lab.gameObject.SetActive(true);
        lab.text = string.Format(Localization.Get(key));
        if (action != null)
        {
            action();
        }
    }
    string GetError(uint state)
    {
        return ConnectTips.Instance.GetErrorInfo(state);
    }
    #region 面板
    public void PanelShowOrHide(GameObject showObject, GameObject hideObject)
    {
        // Hides first, then shows, so passing the same object as both arguments leaves it visible.
        hideObject.SetActive(false);
        showObject.SetActive(true);
    }
    /// <summary>
    /// 隐藏面板下名字以“tips_”开头的子物体
    /// </summary>
    void TipsLabHide(GameObject go)
    {
        // Looks only at direct children, not deeper descendants.
        for (int i = 0; i < go.transform.childCount; i++)
        {
            if (go.transform.GetChild(i).name.StartsWith("tips_"))
            {
                go.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }
    #endregion
    void ErrorPanelShow(uint state, ErrorEventDelegate AfterClick = null)
    {
        // Inside this method the parameter AfterClick shadows the AfterClick method; the delegate
        // goes to the error panel as the retry or close callback.
        m_ErrorTipspanel.ErrorInfoShow(state, AfterClick);
    }

    void GameObjectTipsShowOrHide(UILabel[] obj, bool isHide = false)
    {

        // isHide is passed straight to SetActive, so false hides the labels and true shows them.
        for (int i = 0; i < obj.Length; i++)
        {
            obj[i].gameObject.SetActive(isHide);
        }
    }
    #endregion
    public void DataInit()
    {
        // Mail is loaded from disk before the mail receivers are set, so email() appends to the
        // saved Giftshiti.I instead of a fresh one. Line numbers are copied from rmMar first, and
        // then the receivers for mail, chat and friend messages are registered.
        NetVerUtil.Instance.GetFriendData(true);

        loadEmail();


        NetVerUtil.Instance.currLineNum = rmMar.GetCurrLineNum();
        NetVerUtil.Instance.maxLineNum = rmMar.GetMaxLineNum();

        //获取并清除服务器上发送的系统邮件
        rmMar.SendMsgToGetSystemMail(emailData);
        //接收发送来的系统邮件
        rmMar.SetRecvSystemMailFun(email);

        requestOffLineChat.I.requestOFFline();

        //小宠的交易系统对应2个服务器协议的回调函数
        //设置小宠的交易系统处理的函数
        rmMar.SetRecvChatModReqFun(HandleChatModReq);

        //接收发送来的聊天消息
        rmMar.SetRecvNormalChatMsgFun(HandleRecvChatMsg);

        //添加邮件以及聊天的侦听
        rmMar.SetRecvFriendReqMailFun((byte[] a) =>
        {

            Debug.Log("a = " + a);
            if (a != null)
            {
                int startIndex = 0;
                // The header is read as two ints. A second value of 99 goes to GetOtherFriendInfo,
                // and 88 or 77 reload the friend data. Anything else is parsed again from the
                // start as an int and a string, and the string chooses the chat or friend-request
                // layout.
                List<object> codeFields = ByteTool.SplitData(ref startIndex, "ii", a);

                if ((int)codeFields[1] == 99)
                {
                    NetVerUtil.Instance.GetOtherFriendInfo(a);
                }
                else if ((int)codeFields[1] == 88 || (int)codeFields[1] == 77)
                {
                    NetVerUtil.Instance.GetFriendData(false);
                }
                else
                {
                    //0,message, 1,friendrequest, 2, userId, 3, requestId, 4, actuion, 5, name, 6, isin, 7, recommendid
                    int kindStartIndex = 0;
                    List<object> kindFields = ByteTool.SplitData(ref kindStartIndex, "is", a);
                    if ((string)kindFields[1] == "chatlogic")
                    {
                        //0,int  1,chat   2,userid  3,requestid  4,content 5,usericon 6,username
                        int chatStartIndex = 0;
                        // Messages from ids in shieldNotFriendChatIDList are dropped before
                        // anything is saved or shown.
                        List<object> chatFields = ByteTool.SplitData(ref chatStartIndex, "issssis", a);

                        if (NetVerUtil.Instance.shieldNotFriendChatIDList.Contains((string)chatFields[3]))
                        {
                            return;
                        }

                        // The message is stored and saved before any UI update, so it persists
                        // even when no chat window is open.
                        ChatSave.I.chatContentAdd((string)chatFields[2], (string)chatFields[3], (string)chatFields[4]);
                        NetVerUtil.Instance.SaveChatMessage(false,string.Empty,string.Empty,string.Empty);
                        bool refreshItem = false;
                        bool isFriend = true;
                        // A sender in the friend list sets tip slot 1, and refreshItem is set only
                        // when their icon or name changed. A sender in notFriendIDUI sets slot 0
                        // and always counts as refreshed. A sender in neither list sets no slot
                        // and is treated as a friend.
                        if (friendshiti.friendId.Contains((string)chatFields[3]))
                        {
                            NetVerUtil.Instance.tipsCircleShowList[1] = true;
                            isFriend = true;
                            //在联系人里面
                            for (int i = 0; i < friendshiti.friendId.Count; i++)
                            {
                                if ((string)chatFields[3] == friendshiti.friendId[i])
                                {
                                    if (friendshiti.friendIcon[i] != (int)chatFields[5] || friendshiti.friendName[i] != (string)chatFields[6])
                                    {
                                        friendshiti.friendIcon[i] = (int)chatFields[5];
                                        friendshiti.friendName[i] = (string)chatFields[6];
                                        refreshItem = true;
                                    }
                                }
                            }

                        }
                        else if (ChatSave.I.notFriendIDUI.Contains((string)chatFields[3]))
                        {
                            NetVerUtil.Instance.tipsCircleShowList[0] = true;
                            isFriend = false;
                            refreshItem = true;
                            //在陌生人消息里面
                        }

                        // The main-screen friend badge is shown only while the friend panel itself
                        // is not open.
                        if (Panel_Main.Instance != null && Panel_FriendSys.Instance == null)
                        {
                            Panel_Main.Instance.ShowFriendInfo(true);
                        }
                        // Only with an open chat window. Without a refresh, it reloads the chat
                        // and updates whichever list is in view. With a refresh, it rebinds the
                        // selected item to the sender's new name and icon, then clears the tip
                        // slot for the list in view.
                        if (FriendChat.Instance != null && FriendChat.Instance.chatParent != null)
                        {
                            if (!refreshItem)
                            {
                                FriendChat.Instance.LoadChatContent();
                                if (!isFriend && Panel_FriendSys.Instance.recentBool == true)
                                {
                                    Panel_FriendSys.Instance.AfterClickRecentlyBtn();
                                }
                                else if (isFriend && Panel_FriendSys.Instance.contactsBool == true)
                                {
                                    friendUIdata fru = Panel_FriendSys.Instance.friendUIData;
                                    if (fru != null)
                                    {
                                        fru.UpdataTips();
                                    }
                                    else
                                    {
                                        Panel_FriendSys.Instance.GetFriendData();
                                    }
                                }
                            }
                            else
                            {
                                if (Panel_FriendSys.Instance.recentBool == true || Panel_FriendSys.Instance.contactsBool == true)
                                {
                                    friendUIdata fru = Panel_FriendSys.Instance.friendUIData;
                                    if (fru != null)
                                    {
                                        // The icon sprite name is "icon_moster" followed by the
                                        // icon number; icon 5 gives "icon_moster5".
                                        fru.SetUserNameAndUserId((string)chatFields[3], (string)chatFields[6], "icon_moster" + (int)chatFields[5], isFriend, false);
                                        fru.ClickBgGo(fru.gameObject);
                                        if (Panel_FriendSys.Instance.recentBool == true)
                                        {
                                            NetVerUtil.Instance.tipsCircleShowList[0] = false;
                                        }
                                        else if (Panel_FriendSys.Instance.contactsBool == true)
                                        {
                                            NetVerUtil.Instance.tipsCircleShowList[1] = false;
                                        }
                                    }
                                    else
                                    {
                                        if (Panel_FriendSys.Instance.recentBool)
                                        {
                                            Panel_FriendSys.Instance.AfterClickRecentlyBtn();
                                        }
                                        else if (Panel_FriendSys.Instance.contactsBool)
                                        {
                                            Panel_FriendSys.Instance.GetFriendData();
                                        }
                                    }
                                }
                            }
                            if (Panel_FriendSys.Instance != null)
                            {
                                // While the contacts button is hidden, the contacts tip circle is
                                // switched on instead.
                                if (!Panel_FriendSys.Instance.btn_contacts.gameObject.activeSelf)//陌生人面板
                                {
                                    Panel_FriendSys.Instance.tips_contactsCircle.SetActive(true);
                                }
                            }

                        }
                        ChatSave.I.tipsActivate = true;
                    }
                    else if ((string)kindFields[1] == "friendrequest")
                    {
                        int requestStartIndex = 0;
                        // The friend-request layout is int, three strings, int, string: index 2 is
                        // my id, 3 the request id, 4 the icon and 5 the name. A request id already
                        // stored is not added again, and the mail file is saved only when a new
                        // request is added.
                        List<object> requestFields = ByteTool.SplitData(ref requestStartIndex, "isssis", a);

                        if (!Giftshiti.I.requestId.Contains((string)requestFields[3]))
                        {
                            Giftshiti.I.myId.Add((string)requestFields[2]);
                            Giftshiti.I.requestId.Add((string)requestFields[3]);
                            Giftshiti.I.requestIcon.Add((int)requestFields[4]);
                            Giftshiti.I.requestName.Add((string)requestFields[5]);
                            Giftshiti.I.requestCount++;
                            SaveSystemEmailAndEncryption();
                        }
                        //只收第一次，第后面有tip就不收
                        if (Panel_Main.Instance != null)
                        {
                            Panel_Main.Instance.ShowFriendInfo(true);
                        }
                        // Tip slot 2 is shared with system mail. When the mail list is already on
                        // screen it is refreshed; otherwise the mail tip circle is turned on.
                        NetVerUtil.Instance.tipsCircleShowList[2] = true;
                        if (Panel_FriendSys.Instance != null)
                        {
                            if (!Panel_FriendSys.Instance.tips_emailCircle.activeSelf)
                            {
                                if (Panel_FriendSys.Instance.emailBool)
                                {
                                    Panel_FriendSys.Instance.AfterClickEmailBtn();
                                }
                                else
                                {
                                    Panel_FriendSys.Instance.tips_emailCircle.SetActive(true);
                                }
                            }
                        }
                    }
                }
            }
        });

    }

    /// <summary>
    /// 读取聊天存档，没有自己的存档时新建
    /// </summary>
    public static void loadChat()
    {
        // Decrypts every user's chat data into csList and makes the entry whose myID matches
        // userId the current ChatSave. The loop does not stop early, so the last match wins. With
        // no file, or no entry for this user, SaveChatMessage adds an entry and writes the file.
        if (File.Exists(Paths.savePath + "Save/chatConten.txt"))
        {
            GetChatMessageAndDecryption();

            bool hasOwn = false;
            for (int i = 0; i < NetVerUtil.Instance.csList.Count; i++)
            {
                if (NetVerUtil.Instance.csList[i].myID == NetVerUtil.Instance.userId)
                {
                    ChatSave.I = NetVerUtil.Instance.csList[i];
                    hasOwn = true;//存在自己的值
                }
            }
            if (!hasOwn)
            {
                SaveChatMessage();
            }
        }
        else
        {
            Debug.Log("不存在聊天信息存档");
            SaveChatMessage();
        }
    }
    public void loadEmail()
    {
        // The local key and iv hide the instance fields and belong to the mail file. With no file,
        // Giftshiti.I is left as it was.
        if (File.Exists(Paths.savePath + "Save/giftshiti.txt"))
        {
            string result = DataHandle.Instance.LoadFile(Paths.savePath + "Save/giftshiti.txt");
            byte[] key = DataHandle.Instance.StrKeyToByte("REPLACE_KEY_0002");
            byte[] iv = DataHandle.Instance.StrKeyToByte("REPLACE_IV__0002");

            string decryStr = DataHandle.Instance.DecryptString(result, key, iv);

            Giftshiti p = JsonConvert.DeserializeObject<Giftshiti>(decryStr);
            Giftshiti.I = p;
        }
    }
    public void emailData(uint one)
    {
    }

    /// <summary>
    /// Used as the receiver for system mail. Each mail holds three byte runs read one after
    /// another, each starting at the offset the previous read returned. The title and gift are
    /// decoded with Encoding.Default and the body with UTF-8. Inserting at index 0 puts the newest
    /// first, so a batch [A, B] gives lists that begin B, A.
    /// </summary>
    void email(List<byte[]> emailContent)
    {
        Giftshiti.I.length += emailContent.Count;
        for (int i = 0; i < emailContent.Count; i++)
        {
            //读取title_content_gift
            int contentStart = ByteTool.PullBytesFromByteArr(emailContent[i], 0, out title);
            int giftStart = ByteTool.PullBytesFromByteArr(emailContent[i], contentStart, out conten);
            ByteTool.PullBytesFromByteArr(emailContent[i], giftStart, out gift);

            Giftshiti.I.title1.Insert(0, System.Text.Encoding.Default.GetString(title));
            Giftshiti.I.conten1.Insert(0, System.Text.Encoding.UTF8.GetString(conten));

            Giftshiti.I.gift1.Insert(0, System.Text.Encoding.Default.GetString(gift));
            Giftshiti.I.isReadList.Insert(0, false);

            ChatSave.I.tipsActivate = true;
            // The chat file is re-encrypted and rewritten once per mail, while the mail file is
            // written once after the loop.
            SetChatMessageAndEncryption();
            NetVerUtil.Instance.tipsCircleShowList[2] = true;

            if (Panel_FriendSys.Instance != null)
            {
                if (!Panel_FriendSys.Instance.tips_emailCircle.activeSelf)
                {
                    if (Panel_FriendSys.Instance.emailBool)
                    {
                        Panel_FriendSys.Instance.AfterClickEmailBtn();
                    }
                    else
                    {
                        Panel_FriendSys.Instance.tips_emailCircle.SetActive(true);
                    }
                }
            }
        }
        SaveSystemEmailAndEncryption();
    }
    /// <summary>
    /// 保存系统邮件
    /// </summary>
    public static void SaveSystemEmailAndEncryption()
    {
        // Serializes all of Giftshiti.I to JSON, encrypts it with the mail key pair and overwrites
        // giftshiti.txt; loadEmail reverses these steps.
        Giftshiti p = Giftshiti.I;
        byte[] key = DataHandle.Instance.StrKeyToByte("REPLACE_KEY_0002");
        byte[] iv = DataHandle.Instance.StrKeyToByte("REPLACE_IV__0002");

        string str = DataHandle.Instance.EncryptString(JsonConvert.SerializeObject(p), key, iv);
        DataHandle.Instance.CreateFile(str, Paths.savePath + "Save/giftshiti.txt");
    }
    //第一次登录创建一个聊天文件
    public static void SaveChatMessage()
    {
        // Replaces ChatSave.I with an empty record for the current user, appends it to csList and
        // writes the whole list.
        ChatSave.I = new ChatSave();
        ChatSave.I.myID = NetVerUtil.Instance.userId;
        NetVerUtil.Instance.csList.Add(ChatSave.I);
        SetChatMessageAndEncryption();
    }
    /// <summary>
    /// 保存聊天记录
    /// </summary>
    public static void SetChatMessageAndEncryption()
    {
        // The whole csList, every user's record, is serialized and encrypted with the chat key
        // pair, then overwrites chatConten.txt.
        byte[] key = DataHandle.Instance.StrKeyToByte("REPLACE_KEY_0003");
        byte[] iv = DataHandle.Instance.StrKeyToByte("REPLACE_IV__0003");

        string str = DataHandle.Instance.EncryptString(JsonConvert.SerializeObject(NetVerUtil.Instance.csList), key, iv);
        DataHandle.Instance.CreateFile(str, Paths.savePath + "Save/chatConten.txt");
    }
    public static void GetChatMessageAndDecryption()
    {
        // Decrypts with the same key pair SetChatMessageAndEncryption uses. Deserializing goes
        // through JCUtils rather than JsonConvert, and the result replaces csList entirely.
        string result = DataHandle.Instance.LoadFile(Paths.savePath + "Save/chatConten.txt");
        byte[] key = DataHandle.Instance.StrKeyToByte("REPLACE_KEY_0003");
        byte[] iv = DataHandle.Instance.StrKeyToByte("REPLACE_IV__0003");

        string decryStr = DataHandle.Instance.DecryptString(result, key, iv);
        List<ChatSave> p = JCUtils.Deserialize<List<ChatSave>>(decryStr);
        NetVerUtil.Instance.csList = p;
    }
}
