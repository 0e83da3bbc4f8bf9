/*
 * Sets the scale to the main texture's pixel size divided by 350, and raises the object above
 * offset by half its new height.
 */
using UnityEngine;

public class ScaleAdjust : MonoBehaviour
{
    public Vector3 offset;

    [ContextMenu("Adjust")]
    public void Adjust()
    {
        float baseData = 350;
        Texture tex = renderer.sharedMaterial.mainTexture;
        float scaleX = tex.width / baseData;
        float scaleY = tex.height / baseData;

        transform.localScale = new Vector3(scaleX, scaleY, 1F);
        transform.localPosition = new Vector3(offset.x, offset.y + scaleY * 0.5f, offset.z);
    }
}
