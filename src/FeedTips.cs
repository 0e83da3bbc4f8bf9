/*
 * Shows one feeding message. SetInformation picks a localized format by a 1-based index and fills
 * it with the creature's name and the fruit name. It marks itself as set and destroys its own
 * GameObject when the position tween finishes.
 */
using UnityEngine;

public class FeedTips : MonoBehaviour
{
    [SerializeField]
    private UILabel lab_tips;

    [SerializeField]
    private TweenPosition tp;

    public bool isPlay = false;
    public bool isSet = false;

    public void SetInformation(int index,PokemonData pkdata,string fruitname)
    {
        // GetKey is zero-based and clamps, so index 1 reads the first key. Indices outside 1–5
        // match no case and leave the label text null.
        var key = PokemonFeedMgr.GetKey(index - 1);
        string str = null;
        switch (index)
        {
            case 1:
                str = string.Format(Localization.Get(key), pkdata.GetDatabase().GetName(), fruitname);
                break;
            case 2:
                str = string.Format(Localization.Get(key), pkdata.GetDatabase().GetName(), fruitname);
                break;
            case 3:
                str = string.Format(Localization.Get(key));
                break;
            case 4:
                // Only this case puts the fruit name first, so this format's {0} takes the fruit
                // name.
                str = string.Format(Localization.Get(key), fruitname, pkdata.GetDatabase().GetName());
                break;
            case 5:
                str = string.Format(Localization.Get(key), pkdata.GetDatabase().GetName(), fruitname);
                break;
        }
        lab_tips.text = str;
        isSet = true;
        tp.SetOnFinished(new EventDelegate(() =>
        {
            Destroy(this.gameObject);
        }));
    }
}
