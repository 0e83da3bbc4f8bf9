/*
 * Counts down the seconds from a time fetched over HTTP to a fixed end date, and writes the days,
 * hours, minutes and seconds left into the Panel_Mall time label. Start runs CDTime only when
 * Panel_Mall.openbg is set. CDTime starts GetTime, which parses the reply into netTimeStr and has
 * GetURL3 turn it into totalSeconds. Update then spends accumulated frame time one whole second at
 * a time. When one second or less remains, it hides the label, shows the bg2 object and clears
 * Panel_Mall.openbg.
 */
using System;
using UnityEngine;
using System.Collections;

public class Countdown : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, so it refers to whichever Countdown woke most recently.
	/// </summary>
	public static Countdown Instance{ get; private set;}
	
	void Awake()
	{
		Instance = this;
		time = 0;
	}
	int totalSeconds;
	float time;
    int hours ;
    int min ;
    int seconds;
	int days;
	/// <summary>
	/// Only records reachability at the moment CDTime ran; activebg reads it to choose between its
	/// two messages.
	/// </summary>
	public static bool isNet;
	public static bool setBtn = false;
    bool netSuccess;
	public static bool openBg2 = false;

	UILabel netLB;
	bool WWWbool = false;
	bool isShowMark = false;
    string netTimeStr = string.Empty;
	
	void Start ()
	{		 
		openBg2 = false;
		if(null != Panel_Mall.Instance)
		{
			Panel_Mall.Instance.transform.Find("root/bgPanel/bg2").gameObject.SetActive(false);
		}
		
		if(Panel_Mall.openbg)
		CDTime();
	}
    [HideInInspector]public bool haveNet = false;
	
	void Update ()
	{
		// Frame time is gathered only while a count is running, so time stays at zero until
		// GetURL3 has produced a positive totalSeconds.
		if(totalSeconds > 0)
		{
			time += Time.deltaTime;	
		}
		
		// The loop spends time in whole seconds, so a frame longer than a second still decrements
		// once per elapsed second.
		while(totalSeconds > 0 && time > 1)
        {
			if(Panel_Mall.openbg && Panel_Mall.Instance != null)
			{
				setBtn = true;
				Panel_Mall.Instance.transform.SendMessage("setClickItem");
				
				Panel_Mall.Instance.netLbel.gameObject.SetActive(false);
				Panel_Mall.Instance.timeLbel.gameObject.SetActive(true);
			}
            totalSeconds--;

            // With 90061 seconds left, hours is 25, min is 1501 - 1500 = 1, seconds is 1 and days
            // is 1, so the label receives 1, 25 - 24 = 1, 1 and 1.
            hours = totalSeconds / 3600;
            min = (totalSeconds / 60) - hours * 60;
            seconds = (totalSeconds%60);
			days = hours / 24;
			
			if(Panel_Mall.Instance!=null)
			{
				Panel_Mall.Instance.timeLbel.text =string.Format("[000000]"+Localization.Get("k900040")+"[-]"+Localization.Get("k900041"),days,hours-days*24,min,seconds);
			}
			
            time -= 1;
			
			// Clearing openbg here keeps the branch above from showing the time label again while
			// the loop is still spending time.
			if( totalSeconds <=1 && Panel_Mall.openbg &&Panel_Mall.Instance!=null)
			{
				Panel_Mall.Instance.timeLbel.gameObject.SetActive(false);
				Panel_Mall.Instance.transform.Find("root/bgPanel/bg2").gameObject.SetActive(true);
				Panel_Mall.openbg = false;
		
			}

        }
		
	}
	
	void CDTime()
    {
        if (Application.internetReachability != NetworkReachability.NotReachable)
        {
			isNet = true;	
        }
        else
        {
			isNet = false;
        }
		// GetTime runs whether or not the network looked reachable; isNet only affects the text
		// activebg shows.
		StartCoroutine(GetTime());
    }
    void GetTime1()
    {
		if(Panel_Mall.Instance!=null)
		{
			Panel_Mall.Instance.timeLbel.text = "[000000]"+Localization.Get("k900024")+"[-]";
		}

		HttpManager.Instance.SendRequest(
		"http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1",
		3000,new Action<string>(GetURL1));
	}

    /// <summary>
    /// If isShowMark is set (by RestartNet), a loading panel is opened and later removed by
    /// delayclose. activebg runs before the reply arrives, while totalSeconds is still zero, so it
    /// shows a waiting or no-network message until GetURL3 sets a count.
    /// </summary>
    IEnumerator GetTime()
    {
		if(isShowMark)
        {
			GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_Neting, null);
		}
        WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");

		StartCoroutine(timeing(WWWbool));

		if (null != Panel_Mall.Instance)
        {
            activebg();
        }

        yield return www;

        if (www.error != null)
        {
			haveNet = false;
			if(isShowMark)
			{
				StartCoroutine(delayclose());
			}
        }
        else
        {
			haveNet = true;
			// Setting WWWbool ends the polling loop in timeing early.
			WWWbool = true;
			
			if(isShowMark)
			{
				StartCoroutine(delayclose());
			}   
			isShowMark = false;

            // The first two characters of the reply are dropped before the rest is parsed as a
            // number.
            netTimeStr = www.text.Substring(2);

            setBtn = true;
            GetURL3();
        }
        www.Dispose();
    }

    void GetURL1(string ba)
    {

        if (null == ba)
        {
        }
        else
        {
            string url = ba;
            netTimeStr = url.Substring(2);

            GetURL3();
        }

	}
    void GetURL3()
    {
        // startTime is the Unix epoch converted to local time, and millisecond is the span from it
        // to the fixed end date.
        DateTime startTime = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));//当地时区
        DateTime enderTime = new DateTime(2017, 12, 31);
        double millisecond = (enderTime - startTime).TotalMilliseconds;
        // Appending four zeros to the decimal text multiplies the value by 10000, turning
        // milliseconds into TimeSpan ticks of 100 ns each.
        long canshu = long.Parse(millisecond.ToString() + "0000");
        TimeSpan nowTime;
        nowTime = new TimeSpan();

        TimeSpan siqm9bTime = new TimeSpan(canshu);
        nowTime = DecomposeTime(netTimeStr, "0000");

        // The fetched time is scaled the same way, so the difference is the number of seconds left
        // before the end date.
        totalSeconds = (int)(siqm9bTime.Subtract(nowTime)).TotalSeconds;
    }
    TimeSpan DecomposeTime(string str, string addStr)
    {
        long a = long.Parse(str + addStr);
        TimeSpan ts = new TimeSpan(a);
        return ts;
    }

    public void activebg()
    {
		// Both branches clear setBtn and notify Panel_Mall through setClickItem; only the label
		// text differs with reachability.
		if(  totalSeconds <= 1 && isNet)
		{
			Panel_Mall.Instance.timeLbel.gameObject.SetActive(true);
			Panel_Mall.Instance.timeLbel.text ="[b]"+ Localization.Get("k900042")+"[/b]";

			setBtn = false;
			Panel_Mall.Instance.transform.SendMessage("setClickItem");
			
		}
		if(  totalSeconds <= 1 && !isNet)
		{
			
			setBtn = false;
			Panel_Mall.Instance.transform.SendMessage("setClickItem");
			
			Panel_Mall.Instance.timeLbel.gameObject.SetActive(true);
			Panel_Mall.Instance.timeLbel.text = "[b][953735]"+Localization.Get("k900024")+"[-][/b]";
		}
	}	
	public void activebg2()
	{
		Panel_Mall.Instance.transform.Find("root/select_panel/Lb").gameObject.SetActive(false);
		Panel_Mall.Instance.transform.Find("root/bgPanel/bg2").gameObject.SetActive(false);
		Panel_Mall.Instance.netLbel.gameObject.SetActive(false);
	}
	  IEnumerator delayclose()
      {
		yield return new WaitForSeconds(1f);
        GameUIControl.Instance.DeletePanel(GameUIType.Panel_Neting);
      }
	
	/// <summary>
	/// Waits one frame, then polls every 0.1 s until WWWbool is set or about five seconds have
	/// passed. After that it removes the loading panel if one was requested.
	/// </summary>
	IEnumerator timeing(bool a)
	{
		yield return 0;
		float timeSTOP = 0;
		while(!WWWbool && timeSTOP <5)
		{
			timeSTOP +=0.1f;
			yield return new WaitForSeconds(0.1f);
		}
		if(isShowMark)
		{
			StartCoroutine(delayclose());
		}
	}
	
	/// <summary>
	/// The 0.2 s delay comes before isShowMark is set, so the restarted GetTime opens the loading
	/// panel.
	/// </summary>
	public IEnumerator RestartNet()
    {            
        yield return new WaitForSeconds(0.2f);
		isShowMark = true;
		StartCoroutine(GetTime());
    }
}
