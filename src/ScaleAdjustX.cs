/*
 * Sizes the object from its texture at 512 pixels per unit, times scale, either from the editor
 * context menu or when UpdateTex swaps in a new texture.
 */
using UnityEngine;

public class ScaleAdjustX : MonoBehaviour
{
    public float scale = 1F;

    [ContextMenu("Adjust")]
    public void Adjust()
    {
        float baseData = 512.0f;

        Texture tex = renderer.sharedMaterial.mainTexture;

        float scaleX = tex.width / baseData;
        float scaleY = tex.height / baseData;

        transform.localScale = new Vector3(scaleX * scale, scaleY * scale, 1F);
    }

    public void UpdateTex(Texture tex, Transform pivot)
    {
        // Reading renderer.material gives this renderer its own material copy, so the new texture
        // does not reach other objects that share the material.
        renderer.material.mainTexture = tex;

        float baseData = 512.0f;

        float scaleX = tex.width / baseData;
        float scaleY = tex.height / baseData;

        transform.localScale = new Vector3(scaleX * scale, scaleY * scale, 1F);

        Vector3 pos = pivot.position;
        transform.position = new Vector3(pos.x, pos.y + scaleY * scale * 0.5f, pos.z);

        transform.localPosition -= new Vector3(0, 0, .1F);
    }
}
