// Stand-in for NGUI's UIInput: a text field; the host's "type" sets its value, which its label (if any) shows,
// and "show" prints it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    [SerializeField]
    private string mValue = "";

    // The label that shows the typed text.
    public UILabel label;

    public string value
    {
        get { return mValue; }
        // Unlike NGUI's, calls no onChange.
        set
        {
            mValue = value ?? "";
            if (label != null)
            {
                label.text = mValue;
            }
        }
    }
}
