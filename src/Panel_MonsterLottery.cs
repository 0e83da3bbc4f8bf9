/*
 * Runs a pokemon lottery panel. A buy or again click checks diamonds, ShakeBox wobbles the box
 * with a rotation tween and plays fireworks, then DrawAward picks a reward and SetAwards grants
 * and displays it. The first draw is free and always comes from the super list; later draws cost
 * 500 diamonds. root shows the draw page and root2 the result page, and the handlers switch
 * between them and refresh the tip labels from isTheFirstLottery. Every texture load uses groupid
 * so OnDestroy can unload them together.
 */
using UnityEngine;
using System.Collections;

public class Panel_MonsterLottery : MonoBehaviour
{
    public static Panel_MonsterLottery Instance { get; private set; }

    public const int groupid = 10086;

    [SerializeField] UnityEngine.GameObject root;
    [SerializeField] UnityEngine.GameObject root2;

    [SerializeField] UnityEngine.GameObject btn_buy;
    [SerializeField] UnityEngine.GameObject btn_return;
    [SerializeField] UILabel lab_tips;
    [SerializeField] UnityEngine.GameObject lab_first;
    [SerializeField] LotteryItem litem_pan1;
    [SerializeField] UnityEngine.GameObject btn_pan_again;
    [SerializeField] UnityEngine.GameObject btn_back;
    [SerializeField] UILabel lab_diamond;

    [SerializeField] ParticleSystem ps2;
    [SerializeField] ParticleSystem ps3;
    [SerializeField] ParticleSystem ps4;
    [SerializeField] UILabel lab_PayNum;
    [SerializeField] UISprite Mask;
    [SerializeField] TweenRotation tweenRotation;
    [SerializeField] ParticleSystem yanhua;
    [SerializeField] UnityEngine.GameObject _mask;

    LotteryAward currentAward;
    AudioManager audioMgr;

    int RamdomGodPkmId()
    {
        // Picks one of ten ids with equal chance.
        int[] ids = new[] 
        {
            10070,
            10071,
            10072,
            10073,
            10089,
            10108,
            10127,
            10178,
            10191,
            10207,
        };
        return ids[Random.Range(0, ids.Length)];
    }

    int RamdomGodSuperPkmId()
    {
        // Picks one of seven ids with equal chance.
        int[] ids = new[] 
        {
            11004,
            11005,
            11006,
            11007,
            11008,
            11009,
            11010,
        };
        return ids[Random.Range(0, ids.Length)];
    }

    void Awake()
    {
        Mask.gameObject.SetActive(false);
        Instance = this;
    }

    void Start()
    {
        audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;

        UnifiedChange.ResetShader(ps2.transform);
        UnifiedChange.ResetShader(ps3.transform);

        UIEventListener.Get(btn_buy).onClick = OnClick_btn_diamond;
        UIEventListener.Get(btn_return).onClick = OnClick_btn_return;
        UIEventListener.Get(btn_back).onClick = Onclick_btn_back;
        UIEventListener.Get(btn_pan_again).onClick = OnClick_btn_pan_again;

        UnifiedChange.ResetShader(ps4.transform);

        // A pending free draw shows the first-draw label and hides the cost; otherwise the
        // reverse.
        if (DataManager.I.currData.isTheFirstLottery)
        {
            lab_first.SetActive(true);
            lab_diamond.gameObject.SetActive(false);
            lab_tips.text = Localization.Get("k1796");
        }
        else
        {
            lab_first.SetActive(false);
            lab_diamond.gameObject.SetActive(true);
            lab_tips.text = Localization.Get("k1798");
        }
    }

    void OnClick_btn_diamond(GameObject go)
    {
        audioMgr.ClickPlay(SoundType.Click);

        CheckDiamond();
    }

    void OnClick_btn_return(GameObject go)
    {
        GameUIControl.Instance.DeletePanel(gameObject);
        audioMgr.ClickPlay(SoundType.Click);
    }
    void OnClick_btn_pan_again(GameObject go)
    {
        audioMgr.ClickPlay(SoundType.Click);

        CheckDiamond();
    }

    void Onclick_btn_back(GameObject go)
    {
        audioMgr.ClickPlay(SoundType.Click);

        // Returns to the draw page and re-reads the flag, which DrawAward has cleared by then.
        root.SetActive(true);
        root2.SetActive(false);
        _mask.SetActive(false);

        if (DataManager.I.currData.isTheFirstLottery)
        {
            lab_first.SetActive(true);
            lab_diamond.gameObject.SetActive(false);
            lab_tips.text = Localization.Get("k1796");
        }
        else
        {
            lab_first.SetActive(false);
            lab_diamond.gameObject.SetActive(true);
            lab_tips.text = Localization.Get("k1798");
        }
    }

    void LotteryOnce()
    {
        StartCoroutine(DrawAward());
    }

    IEnumerator DrawAward()
    {
        int currentAmount = 0;

        // The balance is read again at draw time, after the shake animation.
        currentAmount = DataManager.I.currData.GetDiamond();

        // The free draw charges nothing and clears the flag.
        if (DataManager.I.currData.isTheFirstLottery)
        {
            root.SetActive(false);
            root2.SetActive(true);

            currentAward = new LotteryAward
            {
                hashId = RamdomGodSuperPkmId(),
                amount = 1,
                boxAwardId = 4
            };
            DataManager.I.currData.isTheFirstLottery = false;
            SetAwards(litem_pan1, currentAward.hashId, currentAward.amount, false, 1);
        }
        else if (currentAmount >= 500)
        {
            // Shows the balance before the deduction; ShakeBox calls ShowDiamond again once it is
            // taken, so 800 shows as 800/500, then 300/500.
            ShowDiamond(lab_PayNum);
            root.SetActive(false);
            root2.SetActive(true);

            //扣除费用
            DataManager.I.currData.ChangeDiamond(-500);

            // Range is 0 to 100, and values of 70 or more draw from the super list, about 30
            // percent of draws.
            float randomNum = Random.Range(0f, 100f);
            if (randomNum >= 70)
            {
                currentAward = new LotteryAward
                {
                    hashId = RamdomGodSuperPkmId(),
                    amount = 1,
                    boxAwardId = 4
                };
            }
            else
            {
                currentAward = new LotteryAward
                {
                    hashId = RamdomGodPkmId(),
                    amount = 1,
                    boxAwardId = 4
                };
            }

            DataManager.I.currData.isTheFirstLottery = false;
            // Passing index 1 makes SetAwards save the game once the texture loads.
            SetAwards(litem_pan1, currentAward.hashId, currentAward.amount, false, 1);
        }
        else
        {
            MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8229"));
        }

        // DrawAward runs up to this yield synchronously, so the award is set before LotteryOnce
        // returns.
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// Treats hashId as an item if ItemMgr knows it, otherwise as a pokemon database id.
    /// </summary>
    void SetAwards(LotteryItem lotteyItem, int hashId, int amount, bool isMuch, int index = 0)
    {
        Item item = MonoSingleton<ItemMgr>.Instance.GetItem(hashId);
        string xAmount = string.Empty;

        // The suffix only appears for amounts above one; draws pass 1, so none is added.
        if (amount > 1)
        {
            xAmount = " x" + amount;
        }

        if (item != null)
        {
            // Labels are set in the async callback, and the save only happens there when the
            // texture loaded and index is not zero.
            ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(item.database.icon, groupid, (Texture tex) =>
            {
                if (tex != null)
                {
                    if (isMuch)
                    {
                        lotteyItem.SetInfo(tex, item.GetName() + xAmount, 120, true,true);
                    }
                    else
                    {
                        lotteyItem.SetInfo(tex, 120, item.GetName() + xAmount, true);
                    }
                    if (index != 0)
                    {
                        DataManager.I.TrySaveGameData(null);
                    }
                }
                else
                {
                    Debug.LogWarning("图片加载失败");
                }
            });

            // Applied right after the texture request, without waiting for the load.
            item.ApplyUsingInLottery(amount);
        }
        else
        {
            PokemonDataInDB pd = PokemonMgr.Instance.GetPokemonDataInDB(hashId);
            if (pd != null)
            {
                // The pokemon is generated with argument 100 and may learn a skill before capture.
                PokemonData pdData = pd.RandomPokemon(100);

                pdData.TryLearnNewSkill();

                // A failed capture returns to the draw page without loading a texture or saving.
                if (!DataManager.I.currData.CapturePokemon(pdData))
                {
                    root.SetActive(true);
                    root2.SetActive(false);
                    Debug.LogWarning("获得精灵失败");
                    return;
                }

                ResourceMgr<Texture, TextureMgr>.Instance.LoadUncompressed(pd.image, groupid, (Texture tex) =>
                {
                    if (tex != null)
                    {
                        if (isMuch)
                        {
                            lotteyItem.SetInfo(tex, pd.GetName() + xAmount, 200, true, false);
                        }
                        else
                        {
                            lotteyItem.SetInfo(tex, 200, pd.GetName() + xAmount, true);
                        }

                        if (index != 0)
                        {
                            DataManager.I.TrySaveGameData(null);
                        }
                    }
                    else
                    {
                        Debug.LogWarning("加载失败");
                    }
                });
            }
            else
            {
                Debug.LogWarning("奖励获取失败:hashId:" + hashId);
            }
        }
    }

    public void Show()
    {
        // The cost label shows the fixed price as text.
        lab_diamond.text = "500";

        ps2.Play();
        ps3.Play();

        root.SetActive(true);
        root2.SetActive(false);
    }

    void ShowDiamond(UILabel lab_Num)
    {
        int diamond = DataManager.I.currData.GetDiamond();

        // Formats the balance over the price, for example 320/500.
        lab_Num.text = diamond + "/" + 500 + "";
    }

    void OnDestroy()
    {
        Instance = null;
        if (ResourceMgr<Texture, TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(groupid);
        }
    }

    /// <summary>
    /// 随机获得列表中所有元素
    /// </summary>
    public static System.Collections.Generic.List<T> GetRandomList<T>(System.Collections.Generic.List<T> inputList)
    {
        // Copies the input into a working list, then repeatedly removes a random element and
        // appends it, producing a permutation; the input is untouched and an empty list gives an
        // empty result.
        T[] nFrom = new T[inputList.Count];
        inputList.CopyTo(nFrom); //复制数组     
        System.Collections.Generic.List<T> nSet = new System.Collections.Generic.List<T>(); nSet.AddRange(nFrom);//创建数组集合
        System.Collections.Generic.List<T> nReturn = new System.Collections.Generic.List<T>();    //创建泛型数组     
        // Seeded from the current millisecond (0 to 999), so calls landing on the same millisecond
        // value shuffle identically.
        System.Random random = new System.Random(System.DateTime.Now.Millisecond);    //随机数     
        while (nSet.Count > 0)//同洗扑克牌     
        {
            int i = random.Next(0, nSet.Count);
            T card = nSet[i];           //选中值        
            nSet.Remove(card);           //去掉选中值
            nReturn.Add(card);       //存入新数组     
        }
        return nReturn;
    }

    void CheckDiamond()
    {
        int currentAmount = DataManager.I.currData.GetDiamond();

        // A pending free draw skips the balance check.
        if (DataManager.I.currData.isTheFirstLottery == true)
        {
            StartCoroutine(ShakeBox());
        }
        else
        {
            // Below 500 diamonds only a tip shows and no animation starts.
            if (currentAmount < 500)
            {
                MonoSingleton<GetAwardsManager>.Instance.SetMallTips(Localization.Get("k8229"));
                return;

            }
            else
            {
                StartCoroutine(ShakeBox());
            }
        }
    }

    IEnumerator ShakeBox()
    {
        root.SetActive(true);
        root2.SetActive(false);
        // _mask stays active until Onclick_btn_back hides it.
        _mask.SetActive(true);

        // Timing: tilt to -5 in 0.02 s, ping-pong between -5 and 5 for 0.05 times 20, which is 1
        // s, settle to 0 in 0.02 s, fireworks 1.5 s, about 2.54 s before the draw.
        tweenRotation.to = new Vector3(0, 0, -5);
        tweenRotation.duration = 0.02f;
        tweenRotation.style = UITweener.Style.Once;
        tweenRotation.PlayForward();

        yield return new WaitForSeconds(tweenRotation.duration);

        tweenRotation.from = new Vector3(0, 0, -5);
        tweenRotation.to = new Vector3(0, 0, 5);
        tweenRotation.duration = 0.05f;
        tweenRotation.style = UITweener.Style.PingPong;
        tweenRotation.PlayForward();

        yield return new WaitForSeconds(tweenRotation.duration * 20);
        // Disabling stops the ping-pong before the settling tween is set up.
        tweenRotation.enabled = false;

        tweenRotation.to = new Vector3(0, 0, 0);
        tweenRotation.duration = 0.02f;
        tweenRotation.style = UITweener.Style.Once;
        tweenRotation.PlayForward();

        yield return new WaitForSeconds(tweenRotation.duration);

        yanhua.gameObject.SetActive(true);
        UnifiedChange.ResetShader(yanhua.transform);
        yanhua.Play();
        yield return new WaitForSeconds(1.5f);

        yanhua.gameObject.SetActive(false);
        // The draw starts only after the fireworks are hidden.
        LotteryOnce();
        ShowDiamond(lab_PayNum);
    }
}
