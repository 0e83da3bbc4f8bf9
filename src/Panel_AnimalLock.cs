/*
 * A four-slot animal combination lock panel. Start wires the click handlers and sets all four
 * slots to the same random symbol. Each slot click moves that slot to the next symbol and blocks
 * input until a 0.4 s fade swap ends. Confirm checks for symbols 0,1,2,3 in order. On success it
 * plays the particle effect, swaps the closed box for the open one, waits 1 s, removes the panel
 * and calls End(true); on failure it removes the panel at once and calls End(false).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary> 动物密码 </summary>
public class Panel_AnimalLock : MonoBehaviour
{
    /// <summary> 狮子 </summary>
    private const int Lion = 0;

    /// <summary> 兔子 </summary>
    private const int Rabbit = 1;

    /// <summary> 天鹅 </summary>
    private const int Duck = 2;

    /// <summary> 狗 </summary>
    private const int Dog = 3;

    [SerializeField] private GameObject ConfirmBtn;

    /// <summary>
    /// Block i maps to passwardData[i] and to BlockSprite list i+1, and each sprite list is indexed
    /// by symbol value 0–3.
    /// </summary>
    [SerializeField] private List<GameObject> LockBlock;
    [SerializeField] private List<GameObject> BlockSprite1;
    [SerializeField] private List<GameObject> BlockSprite2;
    [SerializeField] private List<GameObject> BlockSprite3;
    [SerializeField] private List<GameObject> BlockSprite4;

    [SerializeField] private GameObject boxClose;
    [SerializeField] private GameObject boxOpen;

    [SerializeField] private ParticleSystem boxOpenEffect;

    /// <summary> 密码记录 </summary>
    private List<int> passwardData = new List<int>();

    /// <summary>
    /// False while a slot fade runs and for good after a correct answer; only BeginChange sets it
    /// back to true.
    /// </summary>
    private bool canclick = true;

    /// <summary>
    /// Holds the symbol shown before the latest click, so SetBlockSprite knows which sprite to fade
    /// out.
    /// </summary>
    private int logindex;

    /// <summary> 是否输入正确 </summary>
    public Action<bool> End;

    // Use this for initialization
    private void Start()
    {
        UIEventListener.Get(ConfirmBtn).onClick = ConfirmBtnClick;
        for (int i = 0,  max = LockBlock.Count; i < max; i++)
        {
            UIEventListener.Get(LockBlock[i]).onClick = LockBlockClick;
        }
        InitData();
    }

    private void ConfirmBtnClick(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        // The click sound still plays while input is blocked.
        if (!canclick)
        {
            return;
        }

        if (JudgeResult())
        {
            // Left false so no slot or confirm clicks register once the lock is solved.
            canclick = false;
            boxClose.SetActive(true);
            Play(() =>
            {
                boxClose.SetActive(false);
                boxOpen.SetActive(true);
            });
        }
        else
        {
            GameUIControl.Instance.DeletePanel(gameObject);
            if (End != null)
            {
                End(false);
            }
        }
    }
    private void LockBlockClick(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        if (!canclick)
        {
            return;
        }
        canclick = false;
        int index = LockBlock.IndexOf(go);
        logindex = passwardData[index];
        // Wraps the symbol cyclically, for example 3 becomes 4 and then 0, while logindex keeps 3
        // so sprite 3 fades out and sprite 0 fades in.
        passwardData[index]++;
        if (passwardData[index] == 4)
        {
            passwardData[index] = 0;
        }
        SetBlockSprite(index, passwardData[index]);
    }
    //初始化加密
    private void InitData()
    {
        // The integer overload of Random.Range excludes the maximum, so index is 0 to 3.
        int index = UnityEngine.Random.Range(0, 4);
        for (int i = 0; i < 4; i++)
        {
            passwardData.Add(index);
        }
        BlockSprite1[index].SetActive(true);
        BlockSprite2[index].SetActive(true);
        BlockSprite3[index].SetActive(true);
        BlockSprite4[index].SetActive(true);
        logindex = index;
    }

    private void SetBlockSprite(int blockindex, int num)
    {
        switch (blockindex)
        {
            case 0:
                StartCoroutine( BeginChange(logindex, num, BlockSprite1));                
                break;
            case 1:
                StartCoroutine(BeginChange(logindex, num, BlockSprite2));
                break;
            case 2:
                StartCoroutine(BeginChange(logindex, num, BlockSprite3));
                break;
            case 3:
                StartCoroutine(BeginChange(logindex, num, BlockSprite4));
                break;
        }
    }

    //判断结果
    private bool JudgeResult()
    {
        // Lion, Rabbit, Duck and Dog map to 0, 1, 2 and 3, so the solution is 0,1,2,3 across slots
        // 0 to 3.
        if ((passwardData[0] == Lion && passwardData[1] == Rabbit && passwardData[2] == Duck && passwardData[3] == Dog))
        {
            return true;
        }
        return false;
    }

    private IEnumerator BeginChange(int firstblock,int nextblock,List<GameObject> blocksprite)
    {
        // A fade out, swap and fade in takes 0.4 s in total, and input is only unblocked at the
        // end.
        TweenAlpha.Begin(blocksprite[firstblock], 0.2f, 0);
        yield return new WaitForSeconds(0.2f);
        blocksprite[firstblock].SetActive(false);
        blocksprite[nextblock].SetActive(true);
        TweenAlpha.Begin(blocksprite[nextblock], 0.2f, 1);
        yield return new WaitForSeconds(0.2f);
        canclick = true;
    }

    private void Play(Action fi)
    {
        // If no effect is assigned or it is already playing, Play returns without calling fi or
        // removing the panel.
        if (boxOpenEffect == null || boxOpenEffect.isPlaying) return;
        UnifiedChange.ResetShader(boxOpenEffect.transform);
        boxOpenEffect.Play();
        StartCoroutine(Finish(fi));
    }

    private IEnumerator Finish(Action fi)
    {
        // Checks once per frame until the particle system stops playing.
        while (boxOpenEffect.isPlaying)
        {
            yield return null;
        }
        fi();
        StartCoroutine(DeletePanel());
    }

    private IEnumerator DeletePanel()
    {
        // Waits one second so the open box stays visible before the panel is removed.
        yield return new WaitForSeconds(1f);
        GameUIControl.Instance.DeletePanel(gameObject);
        if (End != null)
        {
            End(true);
        }
    }
}
