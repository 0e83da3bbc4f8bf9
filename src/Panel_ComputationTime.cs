/*
 * Keeps a second-by-second game clock built from a time fetched over the network, and uses it to
 * refill daily and timed counters and to refresh the countdown labels on open panels. CDTime or
 * RestartNet starts the GetTime coroutine, which downloads a millisecond value; GetURL3 turns it
 * into totalSeconds. Update advances totalSeconds once per elapsed real second, but only after
 * that first fetch has set it. On each tick it recomputes the day index and calls the two refresh
 * methods. Those methods compare totalSeconds and the day index against timestamps stored in
 * DataManager.I.currData, which persist the refill progress between ticks.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Panel_ComputationTime : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the most recently awakened instance.
    /// </summary>
    public static Panel_ComputationTime Instance { get; private set; }
    public static bool isNet = false;
    /// <summary>
    /// Seconds since the time origin, shifted by eight hours in GetURL3. It stays 0 until the first
    /// successful fetch, and while it is 0 Update does not advance the clock.
    /// </summary>
    private int totalSeconds;
    /// <summary>
    /// Fractional real seconds gathered since the last whole-second tick.
    /// </summary>
    private float time;
    /// <summary>
    /// Day index derived from totalSeconds. Daily resets fire when it becomes larger than a stored
    /// day number.
    /// </summary>
    private int days;
    private int hours;
    private bool netSuccess;
    private UILabel netLB;
    /// <summary>
    /// Becomes true once a fetch succeeds, which ends the wait loop in Timing.
    /// </summary>
    private bool wwwBool;
    private string netTimeStr = string.Empty;

    private string recoverGoldMinute;
    private string recoverGoldSeconds;
    private string recoverDiamondHours;
    private string recoverDiamondMinute;
    private string recoverDiamondSeconds;
    /// <summary>
    /// Seconds needed to regain one ruchangCount point (600).
    /// </summary>
    private int recoverRuchangCountTime = 10 *60;
    private int recoverGoldTime = 10*60;
    /// <summary>
    /// Diamond free-draw cooldown in seconds: 23 hours, 82800.
    /// </summary>
    private int recoverDiamondTime = 23 * 60 * 60;
    /// <summary>
    /// When true, GetTime shows the Panel_Neting panel and the close coroutines remove it.
    /// </summary>
    private bool isShowMark;
    [HideInInspector]
    public bool haveNet;
    static System.Action bkj;
    // Use this for initialization
    void Awake()
    {
        Instance = this;
    }
    void Start ()
    {
        CDTime();
    }
	
    void Update()
    {
        // Real time only accumulates after the network time has been set.
        if (totalSeconds > 0)
        {
            time += Time.deltaTime;
        }
        // A while loop, so a long frame still produces one tick per whole second and no refills
        // are skipped.
        while (time > 1)
        {
            totalSeconds++;
            time -= 1f;
            hours = totalSeconds / (3600);
            // For example, totalSeconds 200000 gives hours 55 and days 2.
            days = hours / 24;

            ChangeCopyBossAndCelestialMonstersRuchangCount();
            ChangeLotteryV2FreeCount();
        }
    }

    /// <summary>
    /// Refills ruchangCount up to 20: fully on a new day, otherwise one point per
    /// recoverRuchangCountTime. After each change it updates whichever challenge panel is open.
    /// </summary>
    void ChangeCopyBossAndCelestialMonstersRuchangCount()
    {
        System.Action changeTip = () =>
        {
            if (Panel_CelestialMonstersChallange.Instance != null)
            {
                Panel_CelestialMonstersChallange.Instance.lab_celeRuchangCount.text = string.Format(Localization.Get("k1848"), DataManager.I.currData.ruchangCount + "/20");
            }
            else if (Panel_CopyBoss.Instance != null)
            {
                Panel_CopyBoss.Instance.lab_ruchang.text = DataManager.I.currData.ruchangCount + "/20";
            }
        };

        // A new day index resets the count to 20 and clears the win list.
        if (days > DataManager.I.currData.celeBattleDay)
        {
            DataManager.I.currData.ruchangCount = 20;
            DataManager.I.currData.isCeleBattleWin.Clear();
            DataManager.I.currData.celeBattleDay = days;
            DataManager.I.currData.celeBattleTimeToAutoRuchangCount = totalSeconds;
            changeTip();
        }
        else
        {
            //检测恢复时间是否超过恢复需要的时间
            if (DataManager.I.currData.ruchangCount >= 20)
            {
                // At the cap the timestamp follows the clock, so the next recovery starts counting
                // only after a point is spent.
                DataManager.I.currData.celeBattleTimeToAutoRuchangCount = totalSeconds;
                changeTip();
            }
            else
            {
                int useTime = totalSeconds - DataManager.I.currData.celeBattleTimeToAutoRuchangCount;
                if (useTime >= recoverRuchangCountTime)
                {
                    // Example: useTime 1300 with 600 per point gives 2 points. The timestamp
                    // advances by 1200, so the remaining 100 seconds carry into the next point.
                    int recoverCount = useTime / recoverRuchangCountTime;
                    DataManager.I.currData.ruchangCount += recoverCount;
                    DataManager.I.currData.celeBattleTimeToAutoRuchangCount = DataManager.I.currData.celeBattleTimeToAutoRuchangCount + (recoverRuchangCountTime * recoverCount);
                    if (DataManager.I.currData.ruchangCount >= 20)
                    {
                        // Clamps any overshoot and restarts the timer from now.
                        DataManager.I.currData.ruchangCount = 20;
                        DataManager.I.currData.celeBattleTimeToAutoRuchangCount = totalSeconds;
                    }
                    changeTip();
                }
            }
        }
    }

    /// <summary>
    /// Handles two free lottery draws. Gold draws get 3 charges a day, and a 600-second wait
    /// between uses re-arms freeGoldOnce. The diamond draw re-arms after a 23-hour cooldown. When
    /// Panel_lottery_v2 is open, its tip labels and markers are rewritten every tick.
    /// </summary>
    void ChangeLotteryV2FreeCount()
    {
        //免费次数若有变化,需要修改此处逻辑
        if (days > DataManager.I.currData.lottery_v2_recoverDay)
        {
            // Storing the new day stops this reset from running again until the day index grows.
            DataManager.I.currData.lottery_v2_recoverDay = days;
            DataManager.I.currData.freeGoldOnce = true;
            DataManager.I.currData.freeCount = 3;
            if (Panel_lottery_v2.Instance != null)
            {
                Panel_lottery_v2.Instance.lab_tips_gold.text = Localization.Get("k1907") + "(3/3)";
                Panel_lottery_v2.Instance.SetLabGoldOneActive(false);
            }
        }

        // While a gold draw is ready, the timestamp follows the clock, so the cooldown starts from
        // the moment the draw is used.
        if (DataManager.I.currData.freeGoldOnce && DataManager.I.currData.freeCount > 0) {

            DataManager.I.currData.lottery_v2_recoverGoldTime = totalSeconds;
            if (Panel_lottery_v2.Instance != null)
            {
                string appendStr = Localization.Get("k1907") + "(" + DataManager.I.currData.freeCount + "/3)";
                Panel_lottery_v2.Instance.lab_tips_gold.text = appendStr;
                Panel_lottery_v2.Instance.SetLabGoldOneActive(false);
            }
        }
        else if (!DataManager.I.currData.freeGoldOnce && DataManager.I.currData.freeCount > 0)
        {
            int usedTime = totalSeconds - DataManager.I.currData.lottery_v2_recoverGoldTime;

            if (usedTime >= recoverGoldTime)
            {
                DataManager.I.currData.lottery_v2_recoverGoldTime = totalSeconds;
                DataManager.I.currData.freeGoldOnce = true;
                if (Panel_lottery_v2.Instance != null)
                {
                    string appendStr = Localization.Get("k1907") + "(" + DataManager.I.currData.freeCount + "/3)";
                    Panel_lottery_v2.Instance.lab_tips_gold.text = appendStr;
                    Panel_lottery_v2.Instance.SetLabGoldOneActive(false);
                }
            }
            else
            {
                if (Panel_lottery_v2.Instance != null)
                {
                    // Example: usedTime 125 leaves 475 seconds, shown as 07:55.
                    int recoverSeconds = recoverGoldTime - usedTime;
                    int minue = recoverSeconds / 60;
                    if (minue < 10)
                    {
                        recoverGoldMinute = "0" + minue;
                    }
                    else
                    {
                        recoverGoldMinute = minue.ToString();
                    }

                    int seconds = recoverSeconds % 60;
                    if(seconds < 10)
                    {
                        recoverGoldSeconds = "0" + seconds;
                    }
                    else
                    {
                        recoverGoldSeconds = seconds.ToString();
                    }

                    //免费次数若有变化,需要修改此处逻辑
                    string str = string.Format(Localization.Get("k1904"), recoverGoldMinute + ":" + recoverGoldSeconds) + "(" + DataManager.I.currData.freeCount + "/3)";
                    Panel_lottery_v2.Instance.lab_tips_gold.text = str;
                    Panel_lottery_v2.Instance.SetLabGoldOneActive(true);
                }
            }
          
        }
        else if (DataManager.I.currData.freeCount <= 0 && Panel_lottery_v2.Instance != null)
        {
            Panel_lottery_v2.Instance.lab_tips_gold.text = Localization.Get("k1906");
            Panel_lottery_v2.Instance.SetLabGoldOneActive(true);
        }

        if (DataManager.I.currData.freeDiamondOnce)
        {
            //免费抽取钻石三次按照最开始一样不变化
            DataManager.I.currData.lottery_v2_recoverDiamondTime = totalSeconds;
            if (Panel_lottery_v2.Instance != null)
            {
                //免费次数若有变化,需要修改此处逻辑
                Panel_lottery_v2.Instance.lab_tips_diamond.text = Localization.Get("k1907");
                Panel_lottery_v2.Instance.SetLabDiamondOneActive(false);
            }
        }
        else
        {
            int usedTime = totalSeconds - DataManager.I.currData.lottery_v2_recoverDiamondTime;

            if (usedTime >= recoverDiamondTime)
            {
                DataManager.I.currData.lottery_v2_recoverDiamondTime = totalSeconds;
                DataManager.I.currData.freeDiamondOnce = true;
                if (Panel_lottery_v2.Instance != null)
                {
                    //免费次数若有变化,需要修改此处逻辑
                    Panel_lottery_v2.Instance.lab_tips_diamond.text = Localization.Get("k1907");
                    Panel_lottery_v2.Instance.SetLabDiamondOneActive(false);
                }
            }
            else
            {
                if (Panel_lottery_v2.Instance != null)
                {
                    // Example: 3725 seconds remaining gives 01:02:05.
                    int recoverSeco = recoverDiamondTime - usedTime;
                    int hour = recoverSeco / 3600;
                    if(hour < 10)
                    {
                        recoverDiamondHours = "0" + hour;
                    }
                    else
                    {
                        recoverDiamondHours = hour.ToString();
                    }

                    int minue = (recoverSeco - hour * 3600) / 60;
                    if (minue < 10)
                    {
                        recoverDiamondMinute = "0" + minue;
                    }
                    else
                    {
                        recoverDiamondMinute = minue.ToString();
                    }

                    int seconds = recoverSeco % 60;
                    if (seconds < 10)
                    {
                        recoverDiamondSeconds = "0" + seconds;
                    }
                    else
                    {
                        recoverDiamondSeconds = seconds.ToString();
                    }

                    //免费次数若有变化,需要修改此处逻辑
                    string str = string.Format(Localization.Get("k1904"), recoverDiamondHours + ":" + recoverDiamondMinute + ":" + recoverDiamondSeconds);
                    Panel_lottery_v2.Instance.lab_tips_diamond.text = str;
                    Panel_lottery_v2.Instance.SetLabDiamondOneActive(true);
                }
            }

        }
    }

    /// <summary>
    /// isNet only records reachability. The time request starts either way.
    /// </summary>
    public void CDTime()
    {
        if(Application.internetReachability == NetworkReachability.NotReachable)
        {
            isNet = false;
        }

        else
        {
            isNet = true;
        }

        StartCoroutine(GetTime());
    }

    /// <summary>
    /// Fetches the network time. At the same time it runs Timing, which waits up to about five
    /// seconds and can close the waiting panel if the request stalls.
    /// </summary>
    IEnumerator GetTime()
    {
        if (isShowMark)
        {
            GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_Neting);
        }
        //Default www sync Time
        WWW www = new WWW("http://www.hko.gov.hk/cgi-bin/gts/time5a.pr?a=1");
        StartCoroutine(Timing(wwwBool));
        yield return www;

        if (www.error != null)
        {
            haveNet = false;
            if (isShowMark)
            {
                StartCoroutine(DelayClose());
            }
        }
        else
        {
            haveNet = true;
            // Setting this lets the Timing loop exit on its next poll.
            wwwBool = true;
            if (isShowMark)
            {
                StartCoroutine(DelayClose());
            }
            // Cleared after DelayClose is scheduled, so Timing's own check afterwards finds it
            // false and does not schedule a second close.
            isShowMark = false;
            // The first two characters of the response are dropped, and the rest must be digits,
            // otherwise long.Parse throws.
            netTimeStr = www.text.Substring(2);
            GetURL3();
        }
        www.Dispose();
    }

    /// <summary>
    /// Polls every 0.1 seconds until wwwBool is set or about 5 seconds pass, then closes the
    /// waiting panel if it is still marked as shown.
    /// </summary>
    IEnumerator Timing(bool a)
    {
        yield return 0;
        float timeStop = 0f;
        while (wwwBool == false && timeStop < 5f)
        {
            timeStop += 0.1f;
            yield return new WaitForSeconds(0.1f);
        }
        if (isShowMark)
        {
            StartCoroutine(DelayClose());
        }
    }


    IEnumerator DelayClose() {
        yield return new WaitForSeconds(1f);
        GameUIControl.Instance.DeletePanel(GameUIType.Panel_Neting);
    }

    private void GetURL3()
    {
        // Appending "0000" multiplies the millisecond value by 10000, turning it into
        // 100-nanosecond ticks. The added 28800 × 1000 × 10000 ticks equal 8 hours.
        TimeSpan span = DecomposeTime(netTimeStr, "0000", 28800L * 1000 * 10000);
        totalSeconds = (int)span.TotalSeconds;
    }

    /// <summary>
    /// Concatenates the two strings, parses them as a tick count, adds addLong ticks and wraps the
    /// result as a TimeSpan.
    /// </summary>
    TimeSpan DecomposeTime(string str, string addStr, long addLong)
    {
        long curtime = long.Parse(str + addStr);
        curtime += addLong;
        return new TimeSpan(curtime);
    }

    /// <summary>
    /// Same fetch as CDTime, but with the waiting panel shown until it finishes.
    /// </summary>
    public void RestartNet()
    {
        isShowMark = true;
        StartCoroutine(GetTime());
    }
}
