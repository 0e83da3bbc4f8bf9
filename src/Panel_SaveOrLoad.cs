using UnityEngine;
using System;
using System.Collections.Generic;
using ProtoBuf;
using net;
using LitJson;
using gprotocol;

/// <summary>
/// 存档或者读档
/// </summary>
public class Panel_SaveOrLoad : UISingleton<Panel_SaveOrLoad>
{
    /// <summary>
    /// Cap on local save slots. New saves are refused at this count, and the counter label shows it
    /// as the total.
    /// </summary>
    private const int MaxSize = 3;
    /// <summary>
    /// Format string with two slots, filled with the current slot count and MaxSize.
    /// </summary>
    private static string CounterTipsFormat
    {
        get
        {
            return Localization.Get("k5029");
        }
    }

    [SerializeField]
    private GameObject btn_Save;
    [SerializeField]
    private GameObject btn_Back;
    [SerializeField]
    private GameObject btn_Upload;
    [SerializeField]
    private GameObject btn_NetSave;

    // 一次性组件
    [SerializeField]
    private GameObject pnlInput;
    [SerializeField]
    private GameObject btn_InptuConfirm;
    [SerializeField]
    private UILabel lab_Input;

    [SerializeField]
    private LoadSItem load_Item;
    [SerializeField]
    private UITable load_table;
    [SerializeField]
    private UILabel lab_count;
    [SerializeField]
    private UIScrollView sv;

    /// <summary>
    /// 保存回调
    /// </summary>
    private Action SaveCallback;
    private string str_Input;

    public Action loadOk;

    /// <summary>
    /// True while an upload is waiting for a reply. UpdateTimer counts currentTime against a 5
    /// second limit.
    /// </summary>
    private bool isTicking;
    private float currentTime;
    /// <summary>
    /// Set after a successful upload, so a repeat upload only shows the done message. Reset by
    /// saving, deleting, or hiding root.
    /// </summary>
    private bool isUpload;

    void Awake()
    {
        UIEventListener.Get(btn_InptuConfirm).onClick = Click_BtnInput;
        UIEventListener.Get(btn_Save).onClick = ClickSave;
        UIEventListener.Get(btn_Upload).onClick = ClickUpload;
        UIEventListener.Get(btn_Back).onClick = ClickClose;
        UIEventListener.Get(btn_NetSave).onClick = ClickNetSave;
       
    }

    void Start()
    {
        // Registered here and unregistered in OnDestroy. Both must use the same id and handler.
        NetworkManager.Instance.registerCallback<UploadCacheRes>((int)ProtoIndexs.S_UPLOAD_CACHE_RES, OnUpLoadCachesCallBack);
    }

    void OnDestroy()
    {
        _instance = null;
        SaveCallback = null;
        loadOk = null;
        NetworkManager.Instance.unRegisterCallback<UploadCacheRes>((int)ProtoIndexs.S_UPLOAD_CACHE_RES, OnUpLoadCachesCallBack);
    }

    
    private void ClickUpload(GameObject go)
    {
        UIConfirmationBox panel=UIConfirmationBox.Instance;
        // Keeps the confirmation box open while the upload runs. Every exit path sets closeOnClick
        // back to true.
        panel.closeOnClick = false;

        UIConfirmationBox.Instance.Show(Localization.Get("k8078"), () => 
        {
            if (isUpload)
            {
                print("123");
                UIConfirmationBox.Instance.Show(Localization.Get("k8081"), () => 
                {
                    panel.closeOnClick = true; 
                });
                return;
            }

            GameUIControl.Instance.ShowTips(true, Localization.Get("k8079"));
            DataManager dm = DataManager.I;
            List<CacheInfo> list = new List<CacheInfo>();
           
            UploadCacheReq uploadReq=new UploadCacheReq();
            uploadReq.email = GameData.currentAcc;
            // One cache entry per save slot, asked for by 1-based index. For example, with 2
            // saves, slots 1 and 2 are sent.
            for (int i = 0, size = dm.Size(); i < size; ++i)
            {
                uploadReq.cacheInfos.Add(dm.GetAllCacheInfo(i + 1,true));
            }
            
            // The index info is always appended after all slot entries.
            uploadReq.cacheInfos.Add(dm.GetIndexInfo());

            NetBundle bundle = new NetBundle();
            bundle.protocol = uploadReq;
            bundle.protocolId = (int)ProtoIndexs.C_UPLOAD_CACHE_REQ;
            NetworkManager.Instance.SendMessage(bundle);

            // Starts the timeout. Only a reply or 5 seconds stops it.
            isTicking = true;
           

        }, () => { panel.closeOnClick = true; });
    }

    private void OnUpLoadCachesCallBack(UploadCacheRes ucs)
    {
       
        // Stops the timeout before handling the reply. A reply after a timeout still shows its own
        // message.
        isTicking = false;
        currentTime = 0f;
        GameUIControl.Instance.ShowTips(false, string.Empty);
        print(ucs.ret+"上传返回");
        // A ret of 0 means success. Any other value shows the failure text.
        if (ucs.ret == 0)
        {
            isUpload = true;
             UIConfirmationBox.Instance.Show(Localization.Get("k8081"), () =>
             {
                 UIConfirmationBox.Instance.closeOnClick = true;
             });
        }
        else
        {
            UIConfirmationBox.Instance.Show(Localization.Get("k8080"), () =>
            {
                UIConfirmationBox.Instance.closeOnClick = true;
            });
        }
    }

    private void ClickSave(GameObject go)
    {
        isUpload = false;

        UIConfirmationBox confirm = UIConfirmationBox.Instance;
        DataManager dm = DataManager.I;

        // 游戏初始界面的时候不允许保存游戏
        if (Application.loadedLevelName == "Start" || Application.loadedLevelName == "Logo" || Application.loadedLevelName == "Loading")
        {
            confirm.Show(Localization.Get("k8283"));
            return;
        }

        // A negative currIndex means the loaded game has no slot yet. Saving then creates a new
        // slot instead of replacing one.
        bool replace = dm.currIndex >= 0;
        
        // This closure reads replace when it runs, not when it is created, so the assignment
        // inside doInput is the value it sees.
        Action doSave = delegate 
        {
            SaveCurrentData(replace);
        };

        Action doInput = delegate 
        {
            lab_Input.text = string.Empty;
            SaveCallback = doSave;
            replace = false;
            pnlInput.SetActive(true);
        };

        if (replace)
        {
            confirm.Show(Localization.Get("k8280"), doSave);
        }
        else
        {
            // 如果达到上限
            if (dm.Size() >= MaxSize)
            {
                confirm.Show(Localization.Get("k8284"));
            }
            else
            {
                confirm.Show(Localization.Get("k8294"), doInput);
            }
        }
    }

    /// <summary>
    /// 保存到网络存档（Panel_NetVerSaveOrLoad）
    /// </summary>
    private void ClickNetSave(GameObject go)
    {
        if (Application.loadedLevelName == "Start" || Application.loadedLevelName == "Logo" || Application.loadedLevelName == "Loading")
        {
            UIConfirmationBox.Instance.Show(Localization.Get("k8283"));
            return;
        }
        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_NetVerSaveOrLoad, (gu) =>
        {
            gu.GetComponent<Panel_NetVerSaveOrLoad>().SaveGameData();
        });
    }

    private void Click_BtnInput(GameObject go)
    {
        // The text is copied before the label is cleared, because the saved callback reads
        // str_Input.
        str_Input = lab_Input.text;

        pnlInput.SetActive(false);
        lab_Input.text = string.Empty;
        if (SaveCallback != null)
        {
            SaveCallback();
            // One-shot: a second confirm click does nothing until a new callback is set.
            SaveCallback = null;
        }
    }

    void Update()
    {
        // Hiding the panel allows another upload the next time it opens.
        if (!root.activeSelf)
        {
            isUpload = false;
        }
        UpdateTimer();
    }

    public void ClickBtnDeleteData(LoadSItem ui)
    {
        UIConfirmationBox confirm = UIConfirmationBox.Instance;
        confirm.Show(Localization.Get("k8282"), delegate
        {
            GameUIControl.Instance.ShowTips(true, Localization.Get("k5030"));
            Action upd = delegate 
            {
                GameUIControl.Instance.ShowTips(false, string.Empty);
                isUpload = false;
                UpdatePanel();
            };

            Action doDel = delegate 
            {
                DataManager.I.DeleteData(ui.index);
                // Each step waits a frame, so the tip can show before the delete and the list
                // refreshes after it.
                LogicHelper.WaitOneFrame(upd);
            };

            LogicHelper.WaitOneFrame(doDel);
        });
    }

    public void ClickBtnLoadData(LoadSItem ui)
    {
        UIConfirmationBox confirm = UIConfirmationBox.Instance;
        confirm.Show(Localization.Get("k8281"), delegate ()
        {
            root.SetActive(false);
            GameUIControl.Instance.ShowTips(true, Localization.Get("k5031"));
            if (Panel_Start.Instance != null) Panel_Start.Instance.root.SetActive(false);

            Action enterPlay = delegate 
            {
                // Must be set before the Play scene starts loading.
                HandleLoadScene.bLoadSave = true;
               
                GameUIControl.Instance.ShowTips(false, string.Empty);

                if (loadOk != null)
                {
                    loadOk();
                }
                
                LoadSceneManager.Instance.LoadSceneByName("Play");
                Close(true);
            };

            Action doLoad = delegate
            {
                DataManager.I.LoadData(ui.index);
                LogicHelper.WaitOneFrame(enterPlay);
            };

            LogicHelper.WaitOneFrame(doLoad);
        });
    }

    public void UpdatePanel()
    {
        root.SetActive(true);
        // 清理原有对象
        Transform t = load_table.transform;
        // Goes in reverse so removing children does not shift the indices still to visit.
        for (int i = t.childCount - 1; i >= 0; --i)
        {
            Destroy(t.GetChild(i).gameObject);
        }

        DataManager dm = DataManager.I;
        int size = dm.Size();
        for (int i = 0; i < size; ++i)
        {
            LoadSItem item = NGUITools.AddChild(load_table.gameObject, load_Item.gameObject).GetComponent<LoadSItem>();
            if (item != null)
            {
                // The item index here is 0-based, while the upload asks for slots from 1.
                item.UpdatePanel(dm.GetDataTime(i), dm.GetDataAre(i), dm.GetSave_Name(i), i);
            }
        }

        load_table.Reposition();
        // Waits a frame so the scroll view resets after the table layout has been applied.
        LogicHelper.WaitOneFrame(sv.ResetPosition);
        lab_count.text = string.Format(CounterTipsFormat, size, MaxSize);
    }

    private void ClickClose(GameObject go)
    {
        // On the start-up scenes the panel is only hidden, not deleted.
        if (Application.loadedLevelName == "Start" || Application.loadedLevelName == "Logo" || Application.loadedLevelName == "Loading")
        {
            root.SetActive(false);
        }
        else
        {
            Close(false);
        }
    }

    public void OpenWinPnlInput()
    {
        Action doSave = delegate 
        {
            DataManager.I.SaveData(str_Input);
            LogicHelper.WaitOneFrame(delegate
            {
                // Checked again because the panel may be gone by the next frame.
                if (Panel_SaveOrLoad.Instance != null) Panel_SaveOrLoad.Instance.UpdatePanel();
            });
        };

        lab_Input.text = string.Empty;
        SaveCallback = doSave;
        pnlInput.SetActive(true);
    }

    private void AfterUploadOrDown(GameObject go,bool isUp = false)
    {
        // 重新允许点击按钮
        go.GetComponent<BoxCollider>().enabled = true;
        BtnHideOrShow(isUp);
    }

    public void BtnHideOrShow(bool sigleRowHide = false)
    {
    }

    void Close(bool foldMain)
    {
        root.SetActive(false);
        GameUIControl.Instance.DeletePanel(gameObject);
        if (foldMain && Panel_Main.Instance != null) Panel_Main.Instance.TryFolding(true);
    }

    // 保存并且更改界面
    private void SaveCurrentData(bool replace)
    {
        PlayerControl pc = PlayerControl.Instance;
        TransferManager tf = TransferManager.Instance;

        DataManager dMgr = DataManager.I;
        GameData gd = dMgr.currData;
        // Without a player or TransferManager, nothing is saved and the panel stays open.
        if (pc != null && tf != null)
        {
            GameUIControl.Instance.ShowTips(true, Localization.Get("k5032"));
            root.SetActive(false);

           

            Action hide = delegate 
            {
                GameUIControl.Instance.ShowTips(false, string.Empty);
                Close(true);
                // 播放归档音效
                ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.ArchiveComplete);
            };

            Action doSave = delegate 
            {
                if (replace)
                {
                    dMgr.ReplaceData();
                }
                else
                {
                    // A new slot takes its name from the entered text through currData, not from
                    // the SaveData argument.
                    gd.fileName = this.str_Input;
                    dMgr.SaveData(string.Empty);
                }

                LogicHelper.WaitOneFrame(hide);
            };

            LogicHelper.WaitOneFrame(doSave);
        }
    }

    public UIWidget GetSaveWidget()
    {
        return btn_Save.GetComponent<UIWidget>();
    }

    private void UpdateTimer()
    {
     
        if (isTicking)
        {
            currentTime += Time.deltaTime;
            if (currentTime > 5f)
            {
                currentTime = 0f;
                //超时
              
                isTicking = false;
                GameUIControl.Instance.ShowTips(false, string.Empty);
                UIConfirmationBox.Instance.Show(Localization.Get("k8080"),() =>
                {
                    UIConfirmationBox.Instance.closeOnClick = true;
                });
                return;
            }
        }
    }
}
