// Stand-in for NGUI's UIInput: a text field; the host's "type" sets its value and "show" prints it.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    [SerializeField]
    private string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; }
    }
}
