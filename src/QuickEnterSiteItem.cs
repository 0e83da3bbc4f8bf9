/*
 * Shows one quick-travel destination and runs the checks before travelling there when its button
 * is clicked. SetUI fills the label, stores the coordinates and area types, and binds the click
 * handler; it must run before any click. A click first asks TransferManager whether the area
 * allows the action, then rejects travel while TimeSpaceMgr reports being in that state. It then
 * travels after confirmation if quick enter is unlocked, or else offers the unlock for 50
 * diamonds.
 */
using System.Collections;
using System;
using UnityEngine;

public class QuickEnterSiteItem : MonoBehaviour
{
    [SerializeField]
    private UILabel lab_quickEnterSite;
    [SerializeField]
    private GameObject quickEnterBtn;
    private string dx;
    private string dy;
    private MapAreaType mapAreaType;
    private GameAreaType gameAreaType;

    private AudioManager audioMgr;

    private void Awake()
    {
        audioMgr = ResourceMgr<AudioClip, AudioManager>.Instance;
    }
    public void SetUI(string _name, string _dxy, string _mapAreaType, string _gameAreaType)
    {
        lab_quickEnterSite.text = _name;
        // _dxy is read as "x,y": "12,34" gives dx "12" and dy "34", and input with no comma throws
        // on dxy[1].
        string[] dxy = _dxy.Split(',');
        dx = dxy[0];
        dy = dxy[1];
        // The area arguments are numeric strings cast to the enums: "3" becomes the member with
        // value 3.
        mapAreaType = (MapAreaType) Convert.ToInt32(_mapAreaType);
        gameAreaType = (GameAreaType) Convert.ToInt32(_gameAreaType);

        // Assigning onClick replaces any earlier handler, so calling SetUI again binds the click
        // to the newest name.
        UIEventListener.Get(quickEnterBtn).onClick = go =>
            {
                audioMgr.PlaySound(SoundType.Click);
                ChangeCanTravel(_name);
            };
    }

    private void ChangeCanTravel(string _name)
    {
        UIConfirmationBox box = UISingleton<UIConfirmationBox>.Instance;
        if (!IsExploreTrans())
        {
            box.Show(Localization.Get("k1846"), () =>
            {
                return;
            });
        }
        else
        {
            if (TimeSpaceMgr.Instance.IsInTS())
            {
                box.Show(Localization.Get("k5028"), null);
                return;
            }
            if (DataManager.I.currData.isOpenQuickEnter)
            {
                box.Show(string.Format(Localization.Get("k111006"), _name), () => 
                {
                    ResourceMgr<AudioClip, AudioManager>.Instance.PlaySound(SoundType.SpecialFlight);
                    ToTravel();
                }, () => { return; });
            }
            else
            {
                box.Show(Localization.Get("k1845"), Localization.Get("k8008"), Localization.Get("k8007"),() =>
                    {
                        if (DataManager.I.currData.GetDiamond() >= 50)
                        {
                            // Paying sets the unlock flag but does not travel; the player must
                            // click again. With exactly 50 diamonds the unlock succeeds and leaves
                            // 0.
                            DataManager.I.currData.ChangeDiamond(-50);
                            DataManager.I.currData.isOpenQuickEnter = true;
                        }
                        else
                        {
                            // The shortage message is opened 0.1 seconds later rather than from
                            // inside this box's own confirm callback.
                            StartCoroutine(DiamondUnEnough());
                        }
                    },null);
            }
        }
    }

    private bool IsExploreTrans()
    {
        return TransferManager.Instance.CheckAreaAction(mapAreaType, gameAreaType);
    }

    private IEnumerator DiamondUnEnough()
    {
        yield return new WaitForSeconds(0.1f);
        UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k5037"), Localization.Get("k8008"), null);
    }
    private void ToTravel()
    {
        FastTravelPoint ft = new FastTravelPoint();
        ft.x = Convert.ToInt32(dx);
        ft.y = Convert.ToInt32(dy);
        ft.mapArea = mapAreaType;
        ft.gameArea = gameAreaType;
        // Travel through this item always arrives facing up.
        ft.roleDir = RoleDir.up;
        ToFastTravel(ft);
    }

    private void ToFastTravel(FastTravelPoint ft)
    {
        // The first callback removes the map panel and the second releases FruitLandMgr;
        // FastTravel decides when each runs.
        MapManager.Instance.FastTravel(ft, () =>
        {
            GameUIControl.Instance.DeletePanel(Panel_Map.Instance.gameObject);
        }, () =>
        {
            MonoSingleton<FruitLandMgr>.Instance.Release();
        });
    }
}
