// Stand-in for NGUI's UIGrid.
using UnityEngine;

public class UIGrid : UIWidgetContainer
{
}
