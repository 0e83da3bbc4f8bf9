// Stand-in for NGUI's UIDrawCall: the batch a widget is drawn in (see UIWidget.drawCall), with the render
// queue it is drawn at. Nothing is drawn here.
public class UIDrawCall
{
    public int finalRenderQueue;
}
