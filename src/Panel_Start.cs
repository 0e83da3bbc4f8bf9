/*
 * Drives the start and login screen. Awake binds every button and sets up the tabbed info pages.
 * Start registers the server cache callbacks, loads the background and waits for scene loading to
 * finish before checking files. FinishCheckFile then connects to the network, loads the local save
 * cache and decides which panel appears first. The cache check request sent by ClickBtnAbout and
 * its responses decide whether local saves are uploaded before the login panel is shown. OnDestroy
 * undoes the registrations made in Start and releases the background texture group.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityProgress;
using gprotocol;
using CachingFileExt;
using System.Xml.Serialization;


public class Panel_Start : UISingleton<Panel_Start>
{
	/// <summary>
	/// Group under which the login background is loaded in Start, and which OnDestroy unloads as a
	/// whole.
	/// </summary>
	public const int TexGroupId = 222;
	public Panel_Login panelLogin;
	public Panel_SaveOrLoad dataPanel {set;get;}
	[SerializeField]	private GameObject btnStart;
    [SerializeField]	private GameObject btnContinue;
    [SerializeField]	private GameObject btnContinueGame;
    [SerializeField]	private GameObject btnAbout;
	[SerializeField]	private GameObject btnLogin;
	[SerializeField]	private GameObject btnModifyPwd;
	[SerializeField]	private GameObject btnApplyAcc;
	[SerializeField]	private GameObject btnRetrievalPwd;
	[SerializeField]	private GameObject btnAppClose;
	[SerializeField]	private GameObject btnAppGetCode;
	[SerializeField]	private GameObject btnAppRegister;
	[SerializeField]	private GameObject btnModClose;
	[SerializeField]	private GameObject btnModGetCode;
	[SerializeField]	private GameObject btnModDetermine;
	[SerializeField]    private UILabel lab_start;
    [SerializeField]	private GameObject btnPanel;
    [SerializeField]	private UILabel showText;

    [SerializeField]    private UITable tabBtnTable;
	[SerializeField]	private GameObject aboutPanel;
	[SerializeField]	private GameObject LoginPanel;
	[SerializeField]	private GameObject RegisterPanel;
	[SerializeField]	private GameObject ModifyPanel;
	[SerializeField]	private GameObject btnCloseA;
	[SerializeField]	private List<GameObject> tabBtns;
	[SerializeField]	private List<GameObject> panels;
	[SerializeField]	private Color norColor;
	[SerializeField]	private Color pasColor;
	[SerializeField]	private UILabel labVers;
	private GameObject	currBtnA;
	private int			currPageA;
	private GameObject	currPanelA;

	/// <summary>
	/// Picks the background texture name from InstanceHolder.IsVersion2, so both textures must
	/// exist in the texture group.
	/// </summary>
	public static string bgName
	{
		get
		{
			if ( InstanceHolder.IsVersion2() )
				return "login_bg2";
			else
				return "login_bg";
		}
	}
	[SerializeField] private UITexture	texLoginBg;

    [SerializeField] GameObject m_BtnReturnLogin;
    [SerializeField] GameObject m_OffsetPanel;
	private List<string> hasAcc = new List<string>();

	/// <summary>
	/// Unregisters the two handlers added in Start so that later network responses are not
	/// delivered to a destroyed panel, and clears _instance so the singleton can be created again.
	/// </summary>
	void OnDestroy()
	{
		NetworkManager.Instance.unRegisterCallback<CheckServerCacheRes>((int)ProtoIndexs.S_CHECK_SERVER_CACHE_RES, onCheckServerCacheRes);
		NetworkManager.Instance.unRegisterCallback<UploadCacheRes>((int)ProtoIndexs.S_UPLOAD_CACHE_RES, onUploadCacheRes);
		dataPanel = null;
		_instance = null;
		texLoginBg.mainTexture = null;
		// TextureMgr may already be gone during shutdown, so the unload only runs while its
		// instance exists.
		if (ResourceMgr<Texture, TextureMgr>.Instance != null)
		{
			ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(TexGroupId);
		}
	}
    /// <summary>
    /// key and iv decrypt the stored password in DecryptAccAndPwd; decryptStr keeps the last
    /// decrypted "account" or "account,password" text between calls.
    /// </summary>
    private byte[] key;
    private byte[] iv;
    string decryptStr = string.Empty;
	void Awake()
	{
        // Derived in Awake so they are ready before FinishCheckFile calls HasAcc.
        key = DataHandle.Instance.StrKeyToByte("REPLACE_KEY_0001");//密钥
        iv = DataHandle.Instance.StrKeyToByte("REPLACE_IV__0001");
        UIEventListener.Get (btnStart).onClick = StartBtnCB;
        UIEventListener.Get(btnContinue).onClick = ContinueBtnCB;
        UIEventListener.Get(btnContinueGame).onClick = ContinueGameBtnCB;
		UIEventListener.Get (btnAbout).onClick = ClickBtnAbout;
        UIEventListener.Get(m_BtnReturnLogin).onClick = ReturnLoginBtnClick;

        //新登录页报工
		UIEventListener.Get (btnLogin).onClick = ClickBtnLogin;
		UIEventListener.Get (btnModifyPwd).onClick = ClickBtnModifyPwd;
		UIEventListener.Get (btnApplyAcc).onClick = ClickBtnApplyAcc;
		UIEventListener.Get (btnRetrievalPwd).onClick = ClickBtnRetrievalPwd;
		UIEventListener.Get (btnAppClose).onClick = ClickBtnAppClose;
		UIEventListener.Get (btnAppGetCode).onClick = ClickBtnAppGetCode;
		UIEventListener.Get (btnAppRegister).onClick = ClickBtnAppRegister;
		UIEventListener.Get (btnModClose).onClick = ClickBtnModClose;
		UIEventListener.Get (btnModGetCode).onClick = ClickBtnModGetCode;
		UIEventListener.Get (btnModDetermine).onClick = ClickBtnModDetermine;
		
		aboutPanel.SetActive(false);
		labVers.text	= string.Format(Localization.Get("k5040"), "3.1.2");
		// The About close button only hides the panel; the tab state is kept for the next time it
		// opens.
		UIEventListener.Get(btnCloseA).onClick = delegate(GameObject go) 
		{
			aboutPanel.SetActive(false);
		};
		// Every tab button shares OnBtnTabClick, which finds the page from the button's name.
		foreach (GameObject go in tabBtns)
		{
			UIEventListener.Get(go).onClick = OnBtnTabClick;
		}
		// Page 0 starts selected: its sprite is "about6" with pasColor, while unselected tabs use
		// "about2" with norColor.
		currBtnA					= tabBtns[0];
		currPageA					= 0;
		currBtnA.GetComponent<UISprite>().spriteName	= "about6";
		currBtnA.transform.GetChild(0).GetComponent<UILabel>().color	= pasColor;

		// All pages are hidden first so that only panels[0] is active afterwards.
		foreach (GameObject go in panels)
		{
			go.SetActive(false);
		}	
		currPanelA					= panels[0];
		currPanelA.SetActive(true);
	}

	void Start()
	{
		UnifiedChange.ResetShader(this.transform);

        // Paired with the unregistration in OnDestroy.
        NetworkManager.Instance.registerCallback<CheckServerCacheRes>((int)ProtoIndexs.S_CHECK_SERVER_CACHE_RES, onCheckServerCacheRes);
        NetworkManager.Instance.registerCallback<UploadCacheRes>((int)ProtoIndexs.S_UPLOAD_CACHE_RES, onUploadCacheRes);
        m_OffsetPanel.SetActive(false);

		// Loaded under TexGroupId so OnDestroy can release it with one UnLoad call.
		texLoginBg.mainTexture	= ResourceMgr<Texture, TextureMgr>.Instance.Get2( bgName, Panel_Start.TexGroupId );
		GameUIControl.Instance.LoadUINP(GameUIType.pnl_update_notice, (GameObject g) => g.GetComponent<UIUpdateNotice>().Open(() => GameUIControl.Instance.DeletePanel(g)));
		StartCoroutine(WaitCheckFile());
	}

	/// <summary>
	/// Polls once per frame until HandleLoadScene.bLoading is false, then starts the file check
	/// with ShowHDMsg as its progress callback and FinishCheckFile as its completion callback.
	/// </summary>
	IEnumerator WaitCheckFile()
	{
		while(HandleLoadScene.bLoading)
		{
			yield return null;
		}
		ProjFileManager.Instance.CheckFile(FinishCheckFile, ShowHDMsg);
	}


	void OnBtnTabClick(GameObject go)
	{
		ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
		// Tab names must be numeric page indices, as GetTabBtns sets them ("0" to "3"); any other
		// name makes Convert.ToInt32 throw. Example: clicking "2" while on page 0 resets tab 0 to
		// "about2"/norColor, highlights tab 2 and swaps panels[0] for panels[2].
		int page	= Convert.ToInt32(go.name);
		// Clicking the tab that is already selected only plays the click sound.
		if (currPageA == page)
			return;
        
		currBtnA.GetComponent<UISprite>().spriteName		= "about2";
		currBtnA.transform.GetChild(0).GetComponent<UILabel>().color	= norColor;
		currPageA					= page;
		currBtnA					= tabBtns[currPageA];
		currBtnA.GetComponent<UISprite>().spriteName		= "about6";
		currBtnA.transform.GetChild(0).GetComponent<UILabel>().color	= pasColor;

		currPanelA.SetActive(false);
		currPanelA			= panels[currPageA];
		currPanelA.SetActive(true);
	}

	/// <summary>
	/// Called once the file check completes. It starts the network connection, loads the save cache
	/// and then chooses the first panel, so DataManager.I.Size below reflects the cache loaded
	/// here.
	/// </summary>
	void FinishCheckFile()
	{
		NetworkManager.Instance.StartJumpCoroutine();
		NetworkManager.Instance.SendConnect();
		DataManager.I.FirstLoadCheckCacheFile();
		// Clears the progress text that ShowHDMsg wrote during the check.
		showText.text = string.Empty;
		TipsWinInit();
        int Count = DataManager.I.Size();
        bool hasAcc = HasAcc();
        // A stored account shows the offset panel. With no account, one or more local saves lead
        // to the k2224 prompt and then the register panel, and zero saves open the login panel
        // directly.
        if (hasAcc)
        {
            m_OffsetPanel.SetActive(true);
        }
        else
        {
            if (Count > 0)
            {
                // The confirmation box may not be loaded yet; in that case it is loaded first and
                // shown from the load callback.
                if (UISingleton<UIConfirmationBox>.Instance == null)
                {
                    GameUIControl.Instance.LoadUINP(GameUIType.pnl_confirmation, delegate (GameObject g) {
                        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2224"), () => {
                            RegisterPanel.SetActive(true);
                        });
                    });
                }
                else
                {
                    UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k2224"), () => {
                        RegisterPanel.SetActive(true);
                    });
                }
            }
            else
            {
                LoginPanel.SetActive(true);
            }            
        }
        //预加载UI
        GameUIControl.Instance.LoadUINP(GameUIType.pnl_confirmation, (GameObject h) =>
        {
        });
        ResourceMgr<AudioClip, AudioManager>.Instance.BGMAudioPlay(GameAreaType.WO_T2_H3_L1);
	}

	void TipsWinInit()
	{
		// Loads the awards panel only when GetAwardsManager has no panel yet, so repeated calls do
		// not create duplicates.
		if (MonoSingleton<GetAwardsManager>.Instance.pg == null)
			GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_GetAwards
			                                      , (GameObject g) => {
				MonoSingleton<GetAwardsManager>.Instance.pg = g.GetComponent<Panel_GetAwards>();
			});
	}
    
    /// <summary>
    /// 检查加密文本是否存在
    /// </summary>
    /// <returns></returns>
    bool HasAcc() {
        // A non-empty decrypt result counts as a stored account. Its first comma field becomes
        // GameData.currentAcc; for example "name,secret" gives "name".
        if (DecryptAccAndPwd() != string.Empty)
        {
            string accountAndPwd = DecryptAccAndPwd();
            string[] strArray = accountAndPwd.Split(new char[] { ',' });
            GameData.currentAcc = strArray[0];
            Debug.Log(GameData.currentAcc);
            return true;
        }
        return false;
    }

    /// <summary>
    /// 解密账号密码
    /// </summary>
    /// <returns></returns>
    string DecryptAccAndPwd() {
        string account = string.Empty;
        string pwd = string.Empty;
        // The directory is created before the existence check, so the first run finds no file
        // without failing on a missing folder.
        FileUtils.CreateDirectory(GameData.encryptFilePath);
        if (File.Exists(GameData.encryptFileName))
        {
            string str = DataHandle.Instance.LoadFile(GameData.encryptFileName);
            string[] fields = str.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            if (fields.Length > 1)
            {
                account = fields[0];
                pwd = DataHandle.Instance.DecryptString(fields[1], key, iv);
                decryptStr = account + "," + pwd;
            }
            else if (fields.Length == 1)
            {
                account = fields[0];
                decryptStr = account;
            }
        }
        return decryptStr;
    }

    /// <summary>
    /// Stores the save/load panel reference; OnDestroy clears it.
    /// </summary>
    public void Init(Panel_SaveOrLoad dataUI)
    {
        dataPanel = dataUI;
    }

    /// <summary>
    /// Flags a new game and asks the server save panel for StartReq data, with no completion
    /// callback.
    /// </summary>
    void StartBtnCB(GameObject go) {
        NetVerUtil.Instance.isNewGame = true;
        GetSaveDataFromServer(OperaType.StartReq, null);
    }

    /// <summary>
    /// Hides the button panel right away, and the CreateRole scene load waits one frame.
    /// </summary>
    public void StartGame()
    {
        btnPanel.SetActive(false);
        LogicHelper.WaitOneFrame(() => {
            LoadSceneManager.Instance.LoadSceneByName("CreateRole");
        });
    }

    /// <summary>
    /// 开始游戏按钮回调
    /// </summary>
    /// <param name="go"></param>
    void ContinueBtnCB(GameObject go)
    {
        // DataManager.I.Init reloads the local saves before Size is read. With saves, the
        // confirmation box is loaded first and then Panel_SaveOrLoad, and UpdatePanel runs once it
        // exists. With none, the k2229 message is shown.
        DataManager.I.Init();
        NetVerUtil.Instance.isNewGame = false;
        if (DataManager.I.Size() > 0)
        {
            if (UISingleton<Panel_SaveOrLoad>.Instance == null)
            {
                GameUIControl.Instance.LoadUINP(GameUIType.pnl_confirmation, (GameObject h) => {
                    GameUIControl.Instance.LoadUINP(GameUIType.Panel_SaveOrLoad, (GameObject gu) => {
                        UISingleton<Panel_SaveOrLoad>.Instance.UpdatePanel();
                    });
                });
            }
            else
            {
                UISingleton<Panel_SaveOrLoad>.Instance.UpdatePanel();
            }
        }
        else
        {
            var UIConfirBox = UISingleton<UIConfirmationBox>.Instance;
            UIConfirBox.Show(Localization.Get("k2229"), () => { });
        }
    }

    void ContinueGameBtnCB(GameObject go)
    {
        NetVerUtil.Instance.isNewGame = false;
        GetSaveDataFromServer(OperaType.ContinueReq, null);
    }


    /// <summary>
    /// 从服务器取得存档
    /// </summary>
    /// <param name="otype">请求类型（新游戏/继续游戏）</param>
    /// <param name="action">操作完成的回调（什么都不做不传）</param>
    void GetSaveDataFromServer(OperaType otype, System.Action action)
    {
        if (UISingleton<Panel_NetVerSaveOrLoad>.Instance == null)
        {
            GameUIControl.Instance.LoadUINP(GameUIType.pnl_confirmation, (GameObject pnl) => {
                GameUIControl.Instance.LoadUINP(GameUIType.Panel_NetVerSaveOrLoad, (GameObject nsl) => {
                    UISingleton<Panel_NetVerSaveOrLoad>.Instance.GetSaveDataFromServer(otype,action);
                });
            });
        }
        else
        {
            UISingleton<Panel_NetVerSaveOrLoad>.Instance.GetSaveDataFromServer(otype,action);
        }
    }

	/// <summary>
	/// With local saves, sends a CheckServerCacheReq for GameData.currentAcc holding every cache
	/// entry. Indices are 1-based, so Size 3 sends GetAllCacheInfo(1), (2) and (3). The reply
	/// arrives in onCheckServerCacheRes. Without saves it goes straight to the login panel.
	/// </summary>
	void ClickBtnAbout(GameObject go)
	{

		if(DataManager.I.Size() > 0)
		{
			CheckServerCacheReq protoData = new CheckServerCacheReq();
			protoData.email = GameData.currentAcc;
			for (int i = 0; i < DataManager.I.Size(); ++i)
			{
				protoData.cacheInfos.Add(DataManager.I.GetAllCacheInfo(i + 1));
			}
			NetBundle bundle = new NetBundle();
			bundle.protocol = protoData;
			bundle.protocolId = (int)ProtoIndexs.C_CHECK_SERVER_CACHE_REQ;
			NetworkManager.Instance.SendMessage(bundle);
		}
		else
		{
            PanelShowOrHide(LoginPanel,m_OffsetPanel);
		}
	}

    void HideTips()
    {
        GameUIControl.Instance.ShowTips(false, string.Empty);
    }

    /// <summary>
    /// Matching caches go straight to login. Otherwise the k2226 prompt is shown with closeOnClick
    /// off so it stays open. Confirming uploads the caches and sets the flag so the upload reply
    /// opens login; cancelling moves to the second prompt in BeforeClick.
    /// </summary>
    void onCheckServerCacheRes(CheckServerCacheRes res)
    {
        if(res.isSame)
        {
            PanelShowOrHide(LoginPanel, m_OffsetPanel);
        }
        else
        {
            UIConfirmationBox panel = UISingleton<UIConfirmationBox>.Instance;
            panel.closeOnClick = false;
            panel.Show(
				Localization.Get("k2226"),
				delegate {
                    GameUIControl.Instance.ShowTips(true, Localization.Get("k2238"));
                    // Invoke finds the method by name, so renaming HideTips would stop the tip
                    // from closing after 5 seconds.
                    Invoke("HideTips", 5.0f); 
                    
                    UploadCacheReq reqData = new UploadCacheReq();
					reqData.email = GameData.currentAcc;
					for (int i = 0; i < DataManager.I.Size(); ++i)
					{
						// Each entry is fetched with the second argument true, and the index info
						// is appended after all numbered entries.
						reqData.cacheInfos.Add(DataManager.I.GetAllCacheInfo(i + 1, true));
					}
					//add index info
					reqData.cacheInfos.Add(DataManager.I.GetIndexInfo());
					NetBundle bundle = new NetBundle();
					bundle.protocol = reqData;
					bundle.protocolId = (int)ProtoIndexs.C_UPLOAD_CACHE_REQ;
					NetworkManager.Instance.SendMessage(bundle);
					panel.closeOnClick = true;
                    isUpLoadCacheResThenShowLogin = true;
				}
				, delegate {
					BeforeClick(panel);
				}
            );
        }
    }

    /// <summary>
    /// Set only by the upload-confirm path and cleared by the first upload reply, so login opens
    /// once per confirmed upload.
    /// </summary>
    bool isUpLoadCacheResThenShowLogin = false;
    void onUploadCacheRes(UploadCacheRes res)
    {
        if(isUpLoadCacheResThenShowLogin)
        {
            isUpLoadCacheResThenShowLogin = false;
            PanelShowOrHide(LoginPanel, m_OffsetPanel);
        }
        // Runs on every upload reply, so the tip can close before the 5-second Invoke fires.
        HideTips();
    }

	/// <summary>
	/// Reuses the same box for the k2227 prompt. Both choices restore closeOnClick, but only
	/// confirming moves on to the login panel; cancelling leaves the offset panel in place.
	/// </summary>
	void BeforeClick(UIConfirmationBox panel)
	{
		panel.Show(
			Localization.Get("k2227"),
			delegate {
				panel.closeOnClick = true;
                PanelShowOrHide(LoginPanel, m_OffsetPanel);
			},
			delegate {
				panel.closeOnClick = true;
			}
		);		
	}

    /// <summary>
    /// Hides before showing, so passing the same object for both leaves it active.
    /// </summary>
    public void PanelShowOrHide(GameObject showObject,GameObject hideObject)
    {
        hideObject.SetActive(false);
        showObject.SetActive(true);
    }

	void ClickBtnLogin(GameObject go)
	{

    }

    void ClickBtnModifyPwd(GameObject go)
	{
		// The modify, register and login panels swap through PanelShowOrHide, so only one of each
		// pair is active.
		PanelShowOrHide(ModifyPanel,LoginPanel);
    }

    void ClickBtnApplyAcc(GameObject go)
	{
        PanelShowOrHide(RegisterPanel, LoginPanel);
    }

    void ClickBtnRetrievalPwd(GameObject go)
	{

    }

    void ClickBtnAppClose(GameObject go)
	{
		PanelShowOrHide(LoginPanel, RegisterPanel);
    }

    void ClickBtnAppGetCode(GameObject go)
	{

    }

    void ClickBtnAppRegister(GameObject go)
	{

    }

    void ClickBtnModClose(GameObject go)
	{
		PanelShowOrHide(LoginPanel, ModifyPanel);
    }

    void ClickBtnModGetCode(GameObject go)
	{

    }

    void ClickBtnModDetermine(GameObject go)
	{

	}

    /// <summary>
    /// Restores the button panel, hides the offset panel and requests LoginReq data with
    /// panelLogin.DataInit as the completion callback, so panelLogin must be assigned.
    /// </summary>
    void ReturnLoginBtnClick(GameObject go)
    {
        btnPanel.SetActive(true);
        m_OffsetPanel.SetActive(false);
        GetSaveDataFromServer(OperaType.LoginReq, panelLogin.DataInit);
    }

	/// <summary>
	/// Formats progress with full-width brackets: isFirst picks k113000, otherwise k113001. For
	/// example, curr 3 and max 10 give "&lt;text&gt;（3/10）".
	/// </summary>
	void ShowHDMsg(int curr, int max,bool isFirst)
	{	
		if(isFirst)
		{		
			showText.text = Localization.Get("k113000") + "（" + curr + "/" + max + "）";
		}
		else
		{			
			showText.text = Localization.Get("k113001") + "（" + curr + "/" + max + "）";
		}
	}

	/// <summary>
	/// Editor helper that rebuilds the tab row: it keeps child 0, destroys the other children, then
	/// clones it three times. This gives four tabs named "0" to "3" with keys k140000 to k140003,
	/// which must line up with panels for OnBtnTabClick.
	/// </summary>
	[ContextMenu("GetTabBtns")]
	public void GetTabBtns()
	{
		int countA	= tabBtnTable.transform.childCount;
		// With no children it returns before touching tabBtns.
		if (countA <= 0) return;
		tabBtns	= new List<GameObject>();
		List<GameObject> listDelA		= new List<GameObject>();
		// Children are collected before any are destroyed, because DestroyImmediate shifts the
		// indices of the remaining children.
		for (int i = 1; i < countA; i++)
			listDelA.Add(tabBtnTable.transform.GetChild(i).gameObject);
		foreach (GameObject go in listDelA)
			GameObject.DestroyImmediate(go);

		Transform tf	= tabBtnTable.transform.GetChild(0);
		tf.name			= "0";
		int baseNumber	= 140000;
		tf.GetChild(0).GetComponent<UILocalize>().key	= "k" + baseNumber;
		tabBtns.Add(tf.gameObject);
		for (int i = 1; i < 4; i++)
		{
			Transform go	= GameObject.Instantiate(tf) as Transform;
			go.parent		= tabBtnTable.transform;
			go.localScale	= Vector3.one;
			go.name			= i.ToString();
			go.GetChild(0).GetComponent<UILocalize>().key = "k" + (baseNumber + i);
			tabBtns.Add(go.gameObject);
		}

		tabBtnTable.Reposition();
	}
}
