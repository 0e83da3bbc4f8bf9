/*
 * Lists the player's pokemons in fixed slots and opens Panel_PokemonRentDetails for the clicked
 * one. While the details are shown, the list panel is only hidden, not deleted. When a new
 * instance wakes, it deletes the older one that is still registered, so only one list exists.
 * Closing deletes the panel and reactivates Panel_PokemonRent if it exists.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 选择助战精灵：列出背包中的精灵，点一只查看详情并设为助战
/// </summary>
public class Panel_PokemonRentOtherPlayerToChangePkm : MonoBehaviour
{
    public static Panel_PokemonRentOtherPlayerToChangePkm Instance { get; private set; }

    [SerializeField] private List<UIPokemonRentSlot> slots;
    [SerializeField] private GameObject closeBtn;

    void Awake()
    {
        if (Instance != null && Instance != this)
        {
            // 从详情返回时新开的界面取代隐藏着的旧界面
            GameUIControl.Instance.DeletePanel(Instance.gameObject);
        }
        Instance = this;
        for (int i = 0; i < slots.Count; i++)
        {
            // A copy made on each pass, so each slot's handler keeps its own index instead of the
            // loop's final value.
            int index = i;
            UIEventListener.Get(slots[i].gameObject).onClick = go => ClickSlot(index);
        }
        UIEventListener.Get(closeBtn).onClick = ClickClose;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// 显示列表（打开时、从详情返回时）
    /// </summary>
    public void OpenPanelDetails()
    {
        gameObject.SetActive(true);
        List<PokemonData> pokemons = DataManager.I.currData.GetPokemons();
        for (int i = 0; i < slots.Count; i++)
        {
            // Slots beyond the pokemon count get null; the second argument is the 1-based slot
            // number.
            slots[i].UpdatePanel(i < pokemons.Count ? pokemons[i] : null, i + 1);
        }
    }

    private void ClickSlot(int index)
    {
        // Clicks on empty slots are ignored.
        if (index >= DataManager.I.currData.GetPokemons().Count)
        {
            return;
        }
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_PokemonRentDetails, go =>
        {
            gameObject.SetActive(false);
            go.GetComponent<Panel_PokemonRentDetails>().ChangeShow(index);
        });
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameUIControl.Instance.DeletePanel(gameObject);
        if (Panel_PokemonRent.Instance != null)
        {
            Panel_PokemonRent.Instance.gameObject.SetActive(true);
        }
    }
}
