/*
 * Used from the backpack inside a cave, this item consumes the used amount, closes the backpack
 * and moves the player to the saved quick-return point, or to the born point if none is saved.
 * Outside a cave it only shows a message.
 */
using UnityEngine;

public class LeaveCave : Item
{
    public LeaveCave()
    { }

    public override void ApplyUsingInPanel(int useAmount)
    {
        if (TransferManager.Instance.IsInCave())
        {
            Panel_Backpack.Instance.Refresh(-useAmount);
            Panel_Backpack.Instance.Close();
            FastTravelPoint fpoint = DataManager.I.currData.quickRetuenPos;
            if (fpoint != null)
            {
                MapManager.Instance.FastTravel(fpoint);
            }
            else
            {
                MapManager.Instance.ForceToBornPoint();
            }
        }
        else
        {
            UIConfirmationBox box = UISingleton<UIConfirmationBox>.Instance;
            box.Show(Localization.Get("k111019"));
        }
    }
}
