/*
 * Popup that lists the fishing rods, seeds or fertilizers the player owns as clickable icons and
 * applies the chosen one. Each Use method matches a fixed id list against the inventory and clones
 * the iconDes template under the table once per match. It then sizes the background and gives
 * every clone a click handler that maps it back to its id through its position in the btns list.
 * UnShow hides the panel and destroys the clones, and the close button also clears the
 * Panel_Control flags before closing.
 */
using System.Collections.Generic;
using UnityEngine;

public class Panel_UseItems : MonoBehaviour
{
	public static Panel_UseItems Instance { get; private set; }

    [SerializeField] private GameObject bg;

    [SerializeField] private UITable tab;

    [SerializeField] private UIScrollView sv;

    [SerializeField] private UISprite iconDes;

    [SerializeField] private GameObject closeBgBtn;

	private AudioManager audioMgr;

	/// <summary>
	/// List order decides button order; id 3131 appears in both the seed and the fertilizer lists.
	/// </summary>
	private List<int> fishingRodIdList = new List<int>() { 3051, 3052, 3053 };

    private List<int> seedIdList = new List<int>() { 3132, 3133, 3131 };

    private List<int> fertilizerIdList = new List<int> { 3127, 3128, 3129, 3130, 3131 };
     
    private Item useItem;

    private ItemData itemData;

    private FishingPole fishingPole;

    private void Awake()
	{
		Instance = this;

		audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;
    }

    private void Start()
    {
        UIEventListener.Get(closeBgBtn).onClick = go =>
        {
            Panel_Control.Instance.isInstanceFishingRod = false;
            
            Panel_Control.Instance.isInstanceSeed = false;

            UnShow();
        };
    }

    private void OnDestroy()
    {
        Instance = null;
    }

    public void UnShow()
    {
        bg.SetActive(false);

        // Starting at 1 keeps the child at index 0. Destroy is deferred to the end of the frame,
        // so childCount stays stable while looping.
        for(int i = 1; i < tab.transform.childCount; ++i)
        {
            var targetGo = tab.transform.GetChild(i).gameObject;

            Destroy(targetGo);
        }
    }

    public void UseFishingRod()
    {
        int idNumber1 = 3051;

        int idNumber2 = 3052;

        int idNumber3 = 3053;

        int countNumber1 = DataManager.I.currData.GetItemAmount(idNumber1);

        int countNumber2 = DataManager.I.currData.GetItemAmount(idNumber2);

        int countNumber3 = DataManager.I.currData.GetItemAmount(idNumber3);

        // Returns only when none of the three rods is owned; owning any one opens the panel.
        if (countNumber1 <= 0 && countNumber2 <= 0 && countNumber3 <= 0)
        {
            return;
        }

        bg.SetActive(true);

        iconDes.gameObject.SetActive(true);

        List<GameObject> btns = new List<GameObject>();
        var data = DataManager.I.currData;

        var useItemId = new List<int>();
        
            for (int i = 0; i < fishingRodIdList.Count; ++i)
            {
                // An id that matches several inventory entries yields one button per entry.
                for (int j = 0; j < data.items.Count; ++j)
                {
                    if (fishingRodIdList[i] == data.items[j].hashId)
                    {
	                    useItemId.Add(fishingRodIdList[i]);
                        
                        iconDes.spriteName = MonoSingleton<ItemMgr>.Instance.GetItem(fishingRodIdList[i]).database.icon;

                        // The sprite name is set before cloning, and the template is active at
                        // that moment, so each clone is active and carries its own icon.
                        btns.Add(NGUITools.AddChild(tab.gameObject, iconDes.gameObject));
                    }
                }
            }
        
        iconDes.gameObject.SetActive(false);

        // The click handler indexes this result by button position, so it must come back in the
        // same order as useItemId.
        var itemList = data.GetItems(useItemId);

        SetSize(useItemId);

        tab.Reposition();

        sv.ResetPosition();

        for (int i = 0; i < btns.Count; ++i)
        {
            // The lambda captures btns, so IndexOf(go) recovers the clicked clone's slot; the
            // second clone maps to index 1.
            UIEventListener.Get(btns[i]).onClick = go =>
            {
                audioMgr.ClickPlay(SoundType.Click);

                useItem = itemList[btns.IndexOf(go)].Get();
                
                useItem.ApplyUsingInPanel();

	            Panel_Control.Instance.isInstanceFishingRod = false;
	            
                UnShow();

                return;
            };
        }
    }



    public void UseSeed(string str, FruitLandData land)
    {
        // There is no ownership check here; with no matching seeds the background opens at width
        // 0.
        bg.SetActive(true);

        iconDes.gameObject.SetActive(true);

        var btns = new List<GameObject>();

        var data = DataManager.I.currData;

        var useItemId = new List<int>();

        for (int i = 0; i < seedIdList.Count; ++i)
        {
            for (int j = 0; j < data.items.Count; ++j)
            {
                if (seedIdList[i] == data.items[j].hashId)
                {
	                useItemId.Add(seedIdList[i]);
	                
                    iconDes.spriteName = MonoSingleton<ItemMgr>.Instance.GetItem(seedIdList[i]).database.icon;

                    btns.Add(NGUITools.AddChild(tab.gameObject, iconDes.gameObject));
                }
            }
        }

        iconDes.gameObject.SetActive(false);

        SetSize(useItemId);

        tab.Reposition();

        sv.ResetPosition();

        for (int i = 0; i < btns.Count; ++i)
        {
            UIEventListener.Get(btns[i]).onClick = go =>
            {
                audioMgr.ClickPlay(SoundType.Click);

                // Plants the id at the clicked position, using the caller's string and land.
                MonoSingleton<FruitLandMgr>.Instance.toPlant(useItemId[btns.IndexOf(go)], str, land);

	            Panel_Control.Instance.isInstanceSeed = false;
                
                UnShow();
            };
        }
    }



    public void UseFertilizer()
    {
        // The land data is fetched once, and the click handler reads its usedFertilizer and
        // humidity values at click time.
        FruitLandMgr.FindFruitLandData(out var landData);

        bg.SetActive(true);

        iconDes.gameObject.SetActive(true);

        var btns = new List<GameObject>();
        GameData data = DataManager.I.currData;

        var useItemId = new List<int>();

        for (int i = 0; i < fertilizerIdList.Count; ++i)
        {
            for (int j = 0; j < data.items.Count; ++j)
            {
                if (fertilizerIdList[i] == data.items[j].hashId)
                {
	                useItemId.Add(fertilizerIdList[i]);

	                iconDes.spriteName = MonoSingleton<ItemMgr>.Instance.GetItem(fertilizerIdList[i]).database.icon;

                    btns.Add(NGUITools.AddChild(tab.gameObject, iconDes.gameObject));
                }
            }
        }

        iconDes.gameObject.SetActive(false);

        var itemList = data.GetItems(useItemId);

        SetSize(useItemId);

        tab.Reposition();

        sv.ResetPosition();

        for (int i = 0; i < btns.Count; ++i)
        {
            UIEventListener.Get(btns[i]).onClick = go =>
            {
                audioMgr.ClickPlay(SoundType.Click);

                useItem = itemList[btns.IndexOf(go)].Get();
                
                useItem.ApplyUsingInPanel();

                // Besides ApplyUsingInPanel, ids other than 3131 lose one unit while the land has
                // not used fertilizer.
                if (!landData.usedFertilizer && useItemId[btns.IndexOf(go)] != 3131)
                {
                    DataManager.I.currData.UpdateItemAmount(useItemId[btns.IndexOf(go)], -1);
                }

                // Id 3131 loses one unit only while humidity is below 4000.
                if (landData.humidity < 4000 && useItemId[btns.IndexOf(go)] == 3131)
                {
	                DataManager.I.currData.UpdateItemAmount(useItemId[btns.IndexOf(go)], -1);
                }

                Panel_Control.Instance.isInstanceSeed = false;
                
                UnShow();
            };
        }
    }

    /// <summary>
    /// Sets the background to 100 units per listed item, so two items give 200. UpdateAnchors then
    /// makes anchored widgets follow the new width.
    /// </summary>
    private void SetSize(List<int> useItemId)
    {
        int num = useItemId.Count;

        int bgWidth = num * 100;

        bg.GetComponent<UISprite>().width = bgWidth;

        bg.GetComponent<UISprite>().UpdateAnchors();
    }
}
