// Stand-in for NGUI's UITable: lays its children out by their drawn sizes. Nothing has a drawn size here,
// so the children keep their order and places.
using UnityEngine;

public class UITable : UIWidgetContainer
{
    public void Reposition()
    {
    }
}
