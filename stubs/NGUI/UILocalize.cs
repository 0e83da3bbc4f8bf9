// Stand-in for NGUI's UILocalize: puts the text of its key into the label on its object when it starts and
// whenever it is enabled again (an empty key takes the label's text as the key).
using UnityEngine;

public class UILocalize : MonoBehaviour
{
    public string key;

    private bool mStarted;

    private void OnEnable()
    {
        if (mStarted)
        {
            OnLocalize();
        }
    }

    private void Start()
    {
        mStarted = true;
        OnLocalize();
    }

    private void OnLocalize()
    {
        // Labels only; NGUI's also sets a UISprite's sprite.
        UILabel label = GetComponent<UILabel>();
        if (label == null)
        {
            return;
        }
        if (string.IsNullOrEmpty(key))
        {
            key = label.text;
        }
        if (!string.IsNullOrEmpty(key))
        {
            label.text = Localization.Get(key);
        }
    }
}
