/*
 * Shows reward popups one at a time from a first-in, first-out queue. Show enqueues an entry and
 * starts the display coroutine unless one is already running. That coroutine fills in the icon,
 * name and amount, waits 1.5 seconds, hides the popup and runs the entry's callback before taking
 * the next entry. The tips label is separate from the queue and uses Invoke for its own 1.5-second
 * display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 获得奖励界面：逐个显示获得的道具（图标、名字、数量），也显示文字提示
/// </summary>
public class Panel_GetAwards : MonoBehaviour
{
    private const float ShowSeconds = 1.5f;

    public static Panel_GetAwards Instance { get; private set; }

    [SerializeField]
    private GameObject award;

    [SerializeField]
    private UISprite spIcon;

    [SerializeField]
    private UILabel labName;

    [SerializeField]
    private UILabel labAmount;

    [SerializeField]
    private GameObject tips;

    [SerializeField]
    private UILabel labTips;

    private readonly Queue<AwardEntry> m_Awards = new Queue<AwardEntry>();

    /// <summary>
    /// Stays true for the whole run of ShowAwards, so a second Show only enqueues its entry and the
    /// running coroutine picks it up.
    /// </summary>
    private bool m_Showing;

    void Awake()
    {
        Instance = this;
        award.SetActive(false);
        tips.SetActive(false);
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void Show(int amount, string icon, string name, Action callback)
    {
        Add(amount, icon, name, callback);
        ShowCoroutine();
    }

    public void ShowCoroutine()
    {
        if (!m_Showing)
        {
            StartCoroutine(ShowAwards());
        }
    }

    private void Add(int amount, string icon, string name, Action callback)
    {
        m_Awards.Enqueue(new AwardEntry(amount, icon, name, callback));
    }

    internal void ShowTips(string text)
    {
        labTips.text = text;
        tips.SetActive(true);
        // Cancelling first restarts the timer: a second tip shown 1 second after the first stays a
        // full 1.5 seconds instead of vanishing 0.5 seconds later.
        CancelInvoke("HideTips");
        Invoke("HideTips", ShowSeconds);
    }

    private void HideTips()
    {
        tips.SetActive(false);
    }

    private IEnumerator ShowAwards()
    {
        m_Showing = true;
        // The count is checked again after each wait, so entries added during a wait are shown by
        // this same run.
        while (m_Awards.Count > 0)
        {
            AwardEntry entry = m_Awards.Dequeue();
            spIcon.spriteName = entry.icon;
            labName.text = entry.name;
            labAmount.text = "x" + entry.amount;
            award.SetActive(true);
            yield return new WaitForSeconds(ShowSeconds);
            award.SetActive(false);
            if (entry.callback != null)
            {
                entry.callback();
            }
        }
        m_Showing = false;
    }
}
