/*
 * Copies the final render queue of a UITexture's draw call onto the material of a renderer of type
 * T on the same object, so that renderer sorts with the UI. OnEnable looks up the widget and
 * material once. In play mode a coroutine waits frame by frame until the draw call exists and then
 * copies the queue. Update repeats the copy every frame while onUpdate is set.
 */
namespace Coffee.UIExtensions
{
    using System.Collections;
    using UnityEngine;

    [RequireComponent(typeof(UITexture))]
    public class UIRQModifer<T> : MonoBehaviour where T : Renderer
    {
        [SerializeField] bool onUpdate = true;

        Material mMat;
        UITexture widget;

        bool isValid
        {
            // A draw call alone is not enough: the widget must also have a material or a texture
            // before its queue is copied.
            get { return widget != null && mMat != null && widget.drawCall != null && (widget.material != null || widget.mainTexture != null); }
        }

        void Update()
        {
            if (!onUpdate || !isValid)
                return;

            mMat.renderQueue = widget.drawCall.finalRenderQueue;
        }

        void OnDestroy()
        {
            widget = null;
            mMat = null;
        }

        void OnEnable()
        {
            if (widget == null)
                widget = this.FindWidget();
            if (mMat == null)
                mMat = this.FindMaterial();

            if (Application.isPlaying)
                StartCoroutine(FindDrawCall());
        }

        IEnumerator FindDrawCall()
        {
            while (!this.isValid)
                yield return 1;

            mMat.renderQueue = widget.drawCall.finalRenderQueue;
        }

        UITexture FindWidget()
        {
            return GetComponent<UITexture>();
        }

        protected virtual Material FindMaterial()
        {
            var r = GetComponent<T>();
            if (r != null)
                return r.material;

            return null;
        }
    }
}
