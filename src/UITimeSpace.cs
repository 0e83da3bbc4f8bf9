/*
 * Runs the time-space level select panel: it unlocks level buttons up to the saved highest layer
 * and enforces a cooldown between entries. On Start it takes the current time from a web service,
 * then from a second one, and finally from the device clock. It stores that time as a tick string
 * in netTimeStr and compares it with curData.timeSpaceCDTime, the string saved at the last entry.
 * On the same day, the cooldown left goes into totalSeconds, and ProcessTime counts it down in
 * cdTimeLabel. Level clicks pass through CDCheckWorks, which either allows entry, refuses without
 * a time, or offers to skip the wait for gold through the tip panel.
 */
using System;
using UnityEngine;
using System.Collections;

public class UITimeSpace : UISingleton<UITimeSpace> 
{
	[SerializeField]UILabel netLabel;
	[SerializeField]GameObject refreshBtn;	//refreshBtn
	[SerializeField]GameObject closeConnectOBJ;
	[SerializeField]GameObject btnBack;	//btnBack
	[SerializeField]UILabel labHighest;	//labHighest

	[SerializeField]GameObject btnExchange;
	[SerializeField]GameObject cdTip;	//cdTip
	[SerializeField]UILabel cdTimeLabel;	//cdTimeLabel
	[SerializeField]TweenScale cdTimeTS;	//cdTimeTS
    [SerializeField]GameObject cdTimeOBJ;   //cdTimeOBJ

    /// <summary>
    /// Becomes true only once a time has been obtained; until then CDCheckWorks refuses every
    /// entry.
    /// </summary>
    bool isNet;
	int totalSeconds;
	/// <summary>
	/// Layer remembered by CDCheckWorks while the cooldown tip is open, so that TipClick knows what
	/// to enter after paying.
	/// </summary>
	int	uiLayer;

	[SerializeField]GameObject connectOBJ;
	GameData curData;
	[SerializeField]UILabel tipLabel;
	[SerializeField]GameObject tipClick;
	[SerializeField]GameObject closeTip;


	void Awake()
	{
		UIEventListener.Get(btnBack).onClick = ClickBtnBack;
        UIEventListener.Get(closeConnectOBJ).onClick = ClickBtnBack;
		UIEventListener.Get(btnExchange).onClick = ClickBtnExchange;
        UIEventListener.Get(tipClick).onClick = TipClick;
        UIEventListener.Get(closeTip).onClick = TipClose;
        cdTip.gameObject.SetActive(false);

        curData = DataManager.I.currData;
		int high = curData.tsLayerData.maxLayer;
		labHighest.text = string.Format(Localization.Get("k5041"),high);

		UITimeSpaceLvBtn[] btns = GetComponentsInChildren<UITimeSpaceLvBtn>();
		for (int index =0,max= btns.Length ;index < max;index++)
		{
			// Buttons are five layers apart: index 0 gets layer 1, index 1 gets 6, index 2 gets
			// 11. A button is locked when its layer is above the highest reached.
			int num = index * 5 + 1;
			btns[index].UpdatePanel(num,num>high);
		}
	}

    void Start () 
    {
        CDTime();
    }

    private string netTimeStr = string.Empty;
    /// <summary>
    /// Records which source supplied netTimeStr (1 first service, 2 second service, 3 device
    /// clock), which decides how the string is scaled into ticks.
    /// </summary>
    private int curUseTime = 1;

    void ClickBtnBack(GameObject go)
	{
		GameUIControl.Instance.DeletePanel (GameUIType.pnl_timespace);
		GameUIControl.Instance.AllowControl ();
	}
	void ClickBtnExchange(GameObject go)
	{
		// The exchange panel is requested before this panel is deleted; its setup runs in the load
		// callback.
		GameUIControl.Instance.LoadUINoMaskNP (GameUIType.Panel_ST_Exchange, delegate(GameObject panel) 
        {
            UISingleton<Panel_Money>.Instance.Show(true, 0f);
            panel.GetComponent<Panel_ST_Exchange> ().Show ();
		});
		GameUIControl.Instance.DeletePanel (GameUIType.pnl_timespace);
		GameUIControl.Instance.AllowControl ();
	}
	/// <summary>
	/// Returns true only when a time is known and no cooldown remains. In that case it counts the
	/// entry and stamps netTimeStr as the last entry time before the caller tries EnterLayer, so
	/// both stand even if entry then fails.
	/// </summary>
	bool CDCheckWorks(int layer)
	{
		if (!isNet)
		{
			// Without a time, it shows an empty countdown object and replays its scale tween.
			cdTimeOBJ.gameObject.SetActive(true);
			cdTimeLabel.text = string.Empty;
			cdTimeTS.ResetToBeginning();
			cdTimeTS.PlayForward();
			return false;
		}
		if (totalSeconds > 0)
		{
			uiLayer = layer;
			ShowCDTip();
			return false;
		}else{
			curData.timeSpaceInCount ++;
			curData.timeSpaceCDTime = netTimeStr;
			return true;
		}
	}

	public void ClickLvBtn(UITimeSpaceLvBtn ui)
	{
		if (!CDCheckWorks(ui.num)) return;
		if(TimeSpaceMgr.Instance.EnterLayer(ui.num))
		{
			GameUIControl.Instance.DeletePanel(GameUIType.pnl_timespace);
		}
	}

	public void ClickLvBtn(UITimeSpaceGodBtn ui)
	{
		if (!CDCheckWorks(TimeSpaceMgr.GodRoomLayer)) return;
		if(TimeSpaceMgr.Instance.EnterGodRoom())
		{
			GameUIControl.Instance.DeletePanel(GameUIType.pnl_timespace);
		}
	}
//---

	#region CD计时
    void CDTime()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
            StartCoroutine(GetTime());
        }
        else
        {
            netLabel.text = Localization.Get("k900022");
        }
    }
    void GetTime1()
    {
        refreshBtnActive = false;
        curUseTime = 1;

        connectOBJ.gameObject.SetActive(true);
        netLabel.text = Localization.Get("k900024");

        HttpManager.Instance.SendRequest(
        "http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1",
        5000,new Action<string>(GetURL1));
        StartCoroutine(SetActiveOne());
    }
    bool connectOBJActive = true;
    bool processTime;
    bool refreshBtnActive;
    /// <summary>
    /// Runs once per frame (any plain yielded value waits a frame) and applies the flags that
    /// GetURL1 and GetURL3 set: it shows or hides connectOBJ, starts ProcessTime once, and shows a
    /// refresh button that retries through GetTime1.
    /// </summary>
    IEnumerator SetActiveOne()
    {
        while (true)
        {
            if (connectOBJActive != connectOBJ.activeSelf)
            {
                connectOBJ.gameObject.SetActive(connectOBJActive);
            }

            if (processTime)
            {
                processTime = false;
                StartCoroutine(ProcessTime());
            }

            if (refreshBtnActive)
            {
                refreshBtn.SetActive(refreshBtnActive);
                refreshBtnActive = false;
                netLabel.text = Localization.Get("k900026");
                UIEventListener.Get(refreshBtn).onClick = delegate(GameObject go)
                {
                    refreshBtn.gameObject.SetActive(false);
                    refreshBtnActive = false;
                    GetTime1();
                };
            }
            yield return 4;
        }
    }

    /// <summary>
    /// A null reply shows the refresh button on the next frame; otherwise the first two characters
    /// are dropped, as in GetTime.
    /// </summary>
    void GetURL1(string reply)
    {
        if (null == reply)
        {
            refreshBtnActive = true;
        }
        else
        {
            netTimeStr = reply.Substring(2);
            GetURL3();
        }
    }
    void GetURL3()
    {
        // Unlike GetTime, this path changes the UI only through flags that SetActiveOne applies.
        connectOBJActive = false;
        isNet = true;

        TimeSpan tsNew = new TimeSpan();
        TimeSpan tsOld = new TimeSpan();
        // Sources 1 and 3 give milliseconds, so four zeros make ticks; source 2 is scaled by 10.
        // The suffixed string is kept, so a later stamp in timeSpaceCDTime is already in ticks and
        // is parsed without a suffix.
        if (curUseTime == 1 || curUseTime == 3)
        {
            tsNew = DecomposeTime(netTimeStr, "0000");
            tsOld = DecomposeTime(curData.timeSpaceCDTime, string.Empty);
            netTimeStr = netTimeStr + "0000";
        }
        else if (curUseTime == 2)
        {
            tsNew = DecomposeTime(netTimeStr, "0");
            tsOld = DecomposeTime(curData.timeSpaceCDTime, string.Empty);
            netTimeStr = netTimeStr + "0";
        }

        // Whole days since the epoch are compared; crossing into a new day discards the cooldown
        // and resets the entry count.
        if ((int)tsNew.TotalDays == (int)tsOld.TotalDays)
        {
            TimeSpaceCD tscd = TimeSpaceMgr.Instance.GetCD(1, curData.timeSpaceInCount);
            totalSeconds = (int)tsNew.Subtract(tsOld).TotalSeconds;
            // For example, with a cdTime of 10 minutes (600 s) and 150 s since the last entry, 450
            // s remain.
            if (totalSeconds >= tscd.cdTime * 60)
            {
                totalSeconds = 0;
                cdTimeLabel.text = string.Empty;
            }
            else
            {
                totalSeconds = tscd.cdTime * 60 - totalSeconds;
                processTime = true;
            }
        }
        else
        {
            cdTimeLabel.text = string.Empty;
            curData.timeSpaceInCount = 0;
        }
    }

    void GetURL2(string reply)
    {
        if (null == reply)
        {
            refreshBtnActive = true;
        }
        else
        {
            // Takes the 16 characters after the first double quote in the reply.
            int a = reply.IndexOf("\"");
            netTimeStr = reply.Substring(a + 1, 16);
            GetURL3();
        }
    }



    IEnumerator AddWaitTime1()
    {
        float waitTime = 0;
        // Polls every 0.1 s; after about 0.3 s without a time it shows the refresh button, whose
        // click restarts GetTime.
        while (!isNet)
        {
            waitTime += 0.1f;
            if (waitTime >= 0.3f)
            {
                ShowCantNet1();
                StopCoroutine("AddWaitTime1");
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
    void ShowCantNet1()
    {
        netLabel.text = Localization.Get("k900026");
        refreshBtn.gameObject.SetActive(true);
        UIEventListener.Get(refreshBtn).onClick = delegate(GameObject go)
        {
            refreshBtn.gameObject.SetActive(false);
            StartCoroutine(GetTime());
        };
    }
    /// <summary>
    /// Tries the sources in order, each wait for a reply coming before the next request. It then
    /// applies the same day comparison as GetURL3, but acts on connectOBJ and ProcessTime directly.
    /// </summary>
    IEnumerator GetTime()
    {
        // Started by name so that AddWaitTime can stop itself by name.
        StartCoroutine("AddWaitTime");
        WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
        curUseTime = 1;

        connectOBJ.gameObject.SetActive(true);
        netLabel.text = Localization.Get("k900024");
        yield return www;

        if (www.error != null)
        {
            curUseTime = 2;
            www = new WWW("http://nist.time.gov/actualtime.cgi?lzbc=siqm9b");
            yield return www;
            if (www.error != null)
            {
                curUseTime = 3;
                DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1)); // 当地时区
                DateTime nowTime = System.DateTime.Now;
                // The device-clock fallback keeps the first 13 characters of the millisecond count
                // since the epoch.
                netTimeStr = ((nowTime - startTime).TotalMilliseconds).ToString().Substring(0, 13);
            }
            else
            {
                int a = www.text.IndexOf("\"");
                netTimeStr = www.text.Substring(a + 1, 16);
            }
        }
        else
        {
            // Same parsing as GetURL1: the first two characters are dropped.
            netTimeStr = www.text.Substring(2);
        }

        connectOBJ.gameObject.SetActive(false);
        isNet = true;

        TimeSpan tsNew = new TimeSpan();
        TimeSpan tsOld = new TimeSpan();
        if (curUseTime == 1 || curUseTime == 3)
        {
            tsNew = DecomposeTime(netTimeStr, "0000");
            tsOld = DecomposeTime(curData.timeSpaceCDTime, string.Empty);
            netTimeStr = netTimeStr + "0000";
        }
        else if (curUseTime == 2)
        {
            tsNew = DecomposeTime(netTimeStr, "0");
            tsOld = DecomposeTime(curData.timeSpaceCDTime, string.Empty);
            netTimeStr = netTimeStr + "0";
        }

        if ((int)tsNew.TotalDays == (int)tsOld.TotalDays)
        {
            TimeSpaceCD tscd = TimeSpaceMgr.Instance.GetCD(1, curData.timeSpaceInCount);
            totalSeconds = (int)tsNew.Subtract(tsOld).TotalSeconds;
            if (totalSeconds >= tscd.cdTime * 60)
            {
                totalSeconds = 0;
                cdTimeLabel.text = string.Empty;
            }
            else
            {
                totalSeconds = tscd.cdTime * 60 - totalSeconds;
                StartCoroutine(ProcessTime());
            }
        }
        else
        {
            cdTimeLabel.text = string.Empty;
            curData.timeSpaceInCount = 0;
        }
        cdTimeOBJ.gameObject.SetActive(true);
    }
    /// <summary>
    /// Concatenates before parsing, so a suffix of "0000" multiplies the number by 10000; an empty
    /// or non-numeric string makes long.Parse throw.
    /// </summary>
    TimeSpan DecomposeTime(string str, string addStr)
    {
        long ticks = long.Parse(str + addStr);
        return new TimeSpan(ticks);
    }
    /// <summary>
    /// Decrements before displaying, so 450 s first shows 7 minutes 29 seconds. Setting
    /// totalSeconds to 0 elsewhere ends the loop at its next check.
    /// </summary>
    IEnumerator ProcessTime()
    {
        while (totalSeconds > 0)
        {
            totalSeconds--;
            int min = totalSeconds / 60;
            int second = totalSeconds % 60;
            cdTimeLabel.text = string.Format(Localization.Get("k900020"), min, second);
            yield return new WaitForSeconds(1f);
        }
    }
    #endregion
    #region redTime

    void ShowCDTip()
    {
        cdTip.gameObject.SetActive(true);
        // Partial minutes round up: 61 s costs two minutes of cdTimeMoney.
        int min = Mathf.CeilToInt(totalSeconds / 60f);
        TimeSpaceCD tscd = TimeSpaceMgr.Instance.GetCD(uiLayer, curData.timeSpaceInCount);
        int gold = tscd.cdTimeMoney * min;
        tipLabel.text = string.Empty;
        StartCoroutine(TipLabelShow(0.01f, gold));
    }
    /// <summary>
    /// The text is written after a short delay, following the clear in ShowCDTip.
    /// </summary>
    IEnumerator TipLabelShow(float time, int money)
    {
        yield return new WaitForSeconds(time);
        tipLabel.text = string.Format(Localization.Get("k900023"), money);
    }

    void TipClick(GameObject go)
    {
        // The achievement call happens on every click, before the gold check.
        AchievementTool.Instance.CatchTimeSpace();
        // The cost is recomputed from the current totalSeconds, which ProcessTime may have lowered
        // since the tip opened.
        int min = Mathf.CeilToInt(totalSeconds / 60f);
        TimeSpaceCD tscd = TimeSpaceMgr.Instance.GetCD(uiLayer, curData.timeSpaceInCount);
        int gold = tscd.cdTimeMoney * min;
        if (curData.GetGold() < gold)
        {
            GetAwardsManager.Instance.SetMallTips(Localization.Get("k900027"));
        }
        else
        {
            // After paying, the entry is recorded exactly as in CDCheckWorks, and the cooldown is
            // cleared.
            curData.ChangeGold(-gold);
            totalSeconds = 0;
            curData.timeSpaceInCount++;
            curData.timeSpaceCDTime = netTimeStr;
            if (uiLayer == TimeSpaceMgr.GodRoomLayer)
            {
                if (TimeSpaceMgr.Instance.EnterGodRoom())
                {
                    GameUIControl.Instance.DeletePanel(GameUIType.pnl_timespace);
                }
            }
            else
            {
                if (TimeSpaceMgr.Instance.EnterLayer(uiLayer))
                {
                    GameUIControl.Instance.DeletePanel(GameUIType.pnl_timespace);
                }
            }
        }
    }
    void TipClose(GameObject go)
    {
        cdTip.gameObject.SetActive(false);
    }
    #endregion
    void ShowCantNet()
    {
        // Only binds the click handler; the retry restarts GetTime by name.
        UIEventListener.Get(refreshBtn).onClick = delegate(GameObject go)
        {
            refreshBtn.gameObject.SetActive(false);
            StartCoroutine("GetTime");
        };
    }

    IEnumerator AddWaitTime()
    {
        float waitTime = 0;
        while(!isNet)
        {
            waitTime += 0.1f;
            if (waitTime >= 0.3f)
            {
                ShowCantNet();
                // Stops itself and any GetTime started by name once the 0.3 s limit is passed.
                StopCoroutine("AddWaitTime");
                StopCoroutine("GetTime");
            }
            yield return new WaitForSeconds(0.1f);
        }
    }
}
