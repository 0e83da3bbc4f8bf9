/*
 * Assigns ClickSelf as the item sprite's click handler each time SetData is called, replacing any
 * earlier handler.
 */
using UnityEngine;

public class ComposeItemMain : MonoBehaviour
{
    [SerializeField]    private UISprite itemSprite;

    public void SetData(int itemID)
    {
        UIEventListener.Get(itemSprite.gameObject).onClick = ClickSelf;
    }

    public void ClickSelf(GameObject go)
    {

    }

    public void DestroySelf()
    {
    }
}
