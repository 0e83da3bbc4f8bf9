/*
 * Sets this object's UILabel font from GameUIControl by fontType at Start, skipping it when no
 * instance exists.
 */
using UnityEngine;

public class RecordLabelType : MonoBehaviour
{
    public FontType fontType;

	private void Start ()
	{
	    if (GameUIControl.Instance == null)
	        return;
	    UILabel label = GetComponent<UILabel>();
	    label.trueTypeFont = GameUIControl.Instance.GetFont(fontType);
	}
}
