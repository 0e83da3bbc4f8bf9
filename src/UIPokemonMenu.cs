/*
 * Runs the party menu. A fixed list of slots mirrors the bag by index, and each slot forwards its
 * click and drag events here. A click opens the details panel for that index. A drag records a
 * start slot and an end slot in static fields, and on release swaps those two bag positions and
 * redraws. Buttons lead back, to the handbook, to the auto HP/PP panel, and to storage, which may
 * need unlocking first. Before this menu deletes itself, each path calls Release, which clears
 * drag state and the tutorial hook and unloads the icon texture group.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class UIPokemonMenu : UISingleton<UIPokemonMenu>
{
    public const int IconGroupId = 111;
    /// <summary>
    /// Set by the drag handlers; OnDragEnd and Release reset both to null.
    /// </summary>
    public static UIPokemonSlot start;
    public static UIPokemonSlot end;
    [SerializeField]
    private GameObject btnBack;
    [SerializeField]
    private GameObject btnHandBook;
    [SerializeField]
    private GameObject btnReset;
    [SerializeField]
    private GameObject btnStore;
    [SerializeField]
    private List<UIPokemonSlot> items = new List<UIPokemonSlot>();

    private GameObject dragIcon;
    private System.Action callback;
    private System.Action tutorialEvent;

    public UIWidget GetFirstPkmBtn()
    {
        // Assumes at least one slot is assigned; an empty list throws here.
        return items[0].GetComponent<UIWidget>();
    }

    public void SetTutorialEvent(System.Action callback)
    {
        this.tutorialEvent = callback;
    }

    public void OnClick(UIPokemonSlot ui)
    {
        // A slot's position in items is used directly as the bag index.
        int index = items.IndexOf(ui);
        if (DataManager.I.currData.GetPokemon(index) != null)
        {
            Panel_Details.currPage = index;
            GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_Details, (go) =>
            {
                if (tutorialEvent != null)
                {
                    tutorialEvent.Invoke();
                    // The tutorial hook fires once and is then dropped.
                    tutorialEvent = null;
                }
                Release();
                GameUIControl.Instance.DeletePanel(gameObject);
            });
        }
    }

    public void OnDragStart(UIPokemonSlot ui)
    {
        // A drag starts only from a slot holding a pokemon while the party has more than one.
        // Otherwise start stays null, and OnDragEnd then attempts no highlight reset on it.
        if (DataManager.I.currData.GetPokemon(items.IndexOf(ui)) != null && DataManager.I.currData.GetPokemonSize() > 1)
        {
            start = ui;
            // The floating icon is a copy of the slot's icon under root, placed at the next free
            // depth so it draws on top, and FollowFinger makes it follow the pointer.
            dragIcon = NGUITools.AddChild(root, ui.spIcon.gameObject);
            dragIcon.GetComponent<UIWidget>().depth = NGUITools.CalculateNextDepth(root);
            dragIcon.AddComponent<FollowFinger>();
            start.GetComponent<UIWidget>().alpha = 0.8f;
        }
    }

    public void OnDragOut(UIPokemonSlot ui)
    {
        if (ui != start && start != null)
        {
            ui.GetComponent<UIWidget>().alpha = 1f;
        }
    }

    public void OnDragOver(UIPokemonSlot ui)
    {
        if (ui != start && start != null)
        {
            ui.GetComponent<UIWidget>().alpha = 0.8f;
        }
        // Records the last slot hovered, even when that slot is the start slot, so OnDragEnd can
        // tell a drop back onto the start apart.
        end = ui;
    }

    public void OnDragEnd()
    {
        if (dragIcon != null)
        {
            Destroy(dragIcon);
            dragIcon = null;
        }

        if (start != null)
        {
            start.GetComponent<UIWidget>().alpha = 1f;
        }

        // A swap is attempted only when the drop target is a different slot. The slots are redrawn
        // only if the bag reports success.
        if (start != end && end != null)
        {
            end.GetComponent<UIWidget>().alpha = 1f;
            if (DataManager.I.currData.SwapPokemonsInBag(items.IndexOf(start), items.IndexOf(end)))
            {
                UpdatePanel();
            }
        }
        start = null;
        end = null;
    }

    private void UpdatePanel()
    {
        List<PokemonData> allPokemon = DataManager.I.currData.GetPokemons();
        int index = 0;
        int allCount = items.Count;
        int allPokemonCount = allPokemon.Count;
        // Example: with 6 slots and 4 pokemon, slots 0–3 show pokemon and slots 4–5 are reset to
        // blanks.
        for (; index < allCount; index++)
        {
            items[index].UpdatePanel(index < allPokemonCount ? allPokemon[index] : null);
        }
    }

    private void ClickBtnBack(GameObject go)
    {
        Release();
        GameUIControl.Instance.DeletePanel(gameObject);
        if (UISingleton<Panel_Money>.Instance != null)
        {
            UISingleton<Panel_Money>.Instance.Show(false, 0);
        }
        if (Panel_CelestialMonstersChallange.Instance != null)
        {
            Panel_CelestialMonstersChallange.Instance.gameObject.SetActive(true);
        }
        if (callback != null)
        {
            callback.Invoke();
        }
        // The return callback is used once, then cleared.
        callback = null;
    }
    private void ClickBtnHandBook(GameObject go)
    {
        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.Panel_Handbook, (gu) =>
        {
            gu.GetComponent<Panel_Handbook>().Init(0, 0);
            Release();
            GameUIControl.Instance.DeletePanel(gameObject);
        });
    }

    private void ClickBtnReset(GameObject go)
    {
        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_autohppp, (panel) =>
        {
            // Opens the auto HP/PP panel without closing this menu or calling Release.
            UISingleton<UiPokemonAutoHPPP>.Instance.RefreshTween();
        });
    }

    private IEnumerator ShowBuyDiamondTip()
    {
        // Waits one frame, because this runs from the accept callback of the same confirmation box
        // it shows next.
        yield return 1;
        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k8009"), Localization.Get("k8010"),
            Localization.Get("k8007"), ClickBtnToBuyDiamond, null);
    }


    private void ClickBtnAccpetUnlockStoreBtn()
    {
        // A true result means the unlock went through, so the button tint is refreshed; otherwise
        // the player is offered the diamond purchase.
        if (DataManager.I.currData.UnlockStoreBtnInPokemonMenu())
        {
            UpdateStoreBtnColor();
        }
        else
        {
            StartCoroutine(ShowBuyDiamondTip());
        }
    }

    private void ClickBtnStore(GameObject go)
    {
        GameData curData = DataManager.I.currData;
        UIConfirmationBox tip = UISingleton<UIConfirmationBox>.Instance;
        // There are three cases: inside time-space the store is blocked, when unlocked the store
        // opens if it is not empty, and when locked the player is offered the unlock.
        if (TimeSpaceMgr.Instance.IsInTS())
        {
            tip.Show(Localization.Get("k5039"), null);
            ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.UnClick);
            return;
        }
        else if (curData.IsAllowToOpenStoreInBagInPokemonMenu())
        {
            if (curData.GetStoreSize() <= 0)
            {
                tip.Show(Localization.Get("k8244"), null);
                ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.UnClick);
            }
            else
            {
                GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_store, (gu) =>
                {
                    gu.GetComponent<UIStoreSelectPkmInStore>().UpdatePanel(0);
                    Release();
                    GameUIControl.Instance.DeletePanel(gameObject);
                });
            }

        }
        else
        {
            tip.Show(Localization.Get("k8006"), ClickBtnAccpetUnlockStoreBtn, null);
        }
        // The time-space branch returns early after its own sound, so this line runs only in the
        // other cases.
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.UnClick);
    }

    private void ClickBtnToBuyDiamond()
    {
        GameUIControl.Instance.LoadUIToPoolNP(GameUIType.panel_Mall, (gu) =>
        {
            if (UISingleton<Panel_Money>.Instance != null)
            {
                UISingleton<Panel_Money>.Instance.Show(true, 0);
            }
            gu.GetComponent<Panel_Mall>().Show(Mall.GroupType.DiamondRecharge, false);
            Release();
            GameUIControl.Instance.DeletePanel(gameObject);
        });
    }

    private void Awake()
    {
        UIEventListener.Get(btnBack).onClick = ClickBtnBack;
        UIEventListener.Get(btnHandBook).onClick = ClickBtnHandBook;
        UIEventListener.Get(btnReset).onClick = ClickBtnReset;
        UIEventListener.Get(btnStore).onClick = ClickBtnStore;

        // Sets the tint once at wake; ClickBtnAccpetUnlockStoreBtn refreshes it after an unlock.
        UpdateStoreBtnColor();
    }

    /// <summary>
    /// Slots are filled only when this is called, not in Awake.
    /// </summary>
    public void OpenMenu()
    {
        UpdatePanel();
    }

    private void UpdateStoreBtnColor()
    {
        UISprite spBtnStore = btnStore.GetComponent<UISprite>();
        if (spBtnStore != null)
        {
            if (!DataManager.I.currData.IsAllowToOpenStoreInBagInPokemonMenu())
            {
                // A locked store shows a cyan tint (red channel 0); an unlocked one shows white.
                spBtnStore.color = new Color(0,1,1,1);
            }
            else
            {
                spBtnStore.color = Color.white;
            }
        }
    }

    private void Release()
    {
        start = null;
        end = null;
        tutorialEvent = null;
        if (dragIcon != null)
        {
            Destroy(dragIcon);
            dragIcon = null;
        }
        if (ResourceMgr<Texture, TextureMgr>.Instance != null)
        {
            ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(IconGroupId);
        }
    }

    private void OnDestroy()
    {
        // Clears the singleton references held by the base class before Release runs.
        _instance = null;
        root = null;
        items.Clear();
        Release();
    }

    public void SetReturnBtnCallBack(System.Action callback)
    {
        this.callback = callback;
    }
}
