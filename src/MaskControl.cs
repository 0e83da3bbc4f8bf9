/*
 * Plays a mask overlay on this renderer's material. PlayMask picks a scroll direction, starts one
 * coroutine that keeps shifting the _MaskTex offset, and another that fades _TransVal from 0 up to
 * 0.7 over transTime and holds for showTime. It then fades back, resets the offset, stops the
 * scroll and calls onFinish. Speed must be set before PlayMask, because the direction's velocity
 * is computed once at start.
 */
using UnityEngine;
using System.Collections;
using System;

public class MaskControl : MonoBehaviour
{
    /// <summary>
    /// Defaults to zero, which leaves the mask still until SetSpeed is called.
    /// </summary>
    private float mSpeed;

    private Vector2 uvSpeed;

    private float transTime;

    private float showTime;


    private bool isPlaying;

    void Awake()
    {
        uvSpeed = Vector2.zero;
        transTime = 0.5F;
        showTime = 1F;
    }

    public void SetSpeed(float val)
    {
        if (val < 0)
        {
            val = 0;
        }

        mSpeed = val;
    }

    /// <summary>
    /// Takes whole seconds; negatives become 0, and a zero transTime skips both fades without
    /// dividing by zero.
    /// </summary>
    public void SetTransTime(int val)
    {
        if (val < 0)
        {
            val = 0;
        }

        transTime = val;
    }

    public void SetShowTime(int val)
    {
        if (val < 0)
        {
            val = 0;
        }

        showTime = val;
    }

    public void SetMaskScale(Vector3 cameraPos)
    {
        Vector3 du = transform.position - cameraPos;

        // Scale grows with distance from the camera, e.g. 10 units away sets 3.5.
        renderer.material.SetFloat("_ScaleVal", du.magnitude * 0.35f);
    }

    public void SetMaskTexture(Texture tex)
    {
        renderer.material.SetTexture("_MaskTex", tex);
    }

    public void PlayMask(MaskUVDir uvDir, Action onFinish)
    {
        // Calls made while a mask is playing are ignored, and their onFinish is never called.
        if (!isPlaying)
        {
            isPlaying = true;

            ComputeUVSpeed(uvDir);

            StartCoroutine("SetOffset");

            StartCoroutine(PlayMaskIn(onFinish));
        }
    }

    IEnumerator PlayMaskIn(Action onFinish)
    {
        float count = 0F;

        //淡入
        while (count < transTime)
        {
            yield return null;
            count += Time.deltaTime;

            renderer.material.SetFloat("_TransVal", Mathf.Lerp(0, 0.7F, count / transTime));
        }

        //保持
        yield return new WaitForSeconds(showTime);


        //淡出
        count = transTime;

        while (count > 0)
        {
            yield return null;
            count -= Time.deltaTime;

            // Fades out by running the same lerp backwards from transTime to zero.
            renderer.material.SetFloat("_TransVal", Mathf.Lerp(0, 0.7F, count / transTime));
        }

        renderer.material.SetTextureOffset("_MaskTex", Vector2.zero);

        isPlaying = false;

        StopCoroutine("SetOffset");

        if (onFinish != null)
        {
            onFinish();
        }
    }

    IEnumerator SetOffset()
    {
        float perTime = 0.0166f;
        while (true)
        {
            float time = Time.time;

            yield return new WaitForSeconds(perTime);

            // Scales each step by the time that actually passed over a nominal 1/60 s step, e.g. a
            // 0.033 s wait moves the offset about twice uvSpeed.
            float timeScale = (Time.time - time) / perTime;

            Vector2 offset = renderer.material.GetTextureOffset("_MaskTex");
            offset.x += uvSpeed.x * timeScale;
            offset.y += uvSpeed.y * timeScale;

            renderer.material.SetTextureOffset("_MaskTex", offset);
        }
    }

    public void ComputeUVSpeed(MaskUVDir uvDir)
    {
        // Any value not listed leaves uvSpeed at its previous value.
        switch (uvDir)
        {
            //上下左右
            case MaskUVDir.Top:
                uvSpeed = new Vector2(0, -mSpeed);
                break;
            case MaskUVDir.Bottom:
                uvSpeed = new Vector2(0, mSpeed);
                break;
            case MaskUVDir.Left:
                uvSpeed = new Vector2(mSpeed, 0);
                break;
            case MaskUVDir.Right:
                uvSpeed = new Vector2(-mSpeed, 0);
                break;

            //左上，右上，左下，右下
            case MaskUVDir.TopLeft:
                uvSpeed = new Vector2(mSpeed, -mSpeed);
                break;
            case MaskUVDir.TopRight:
                uvSpeed = new Vector2(-mSpeed, -mSpeed);
                break;
            case MaskUVDir.BottomLeft:
                uvSpeed = new Vector2(mSpeed, mSpeed);
                break;
            case MaskUVDir.BottomRight:
                uvSpeed = new Vector2(-mSpeed, mSpeed);
                break;
        }
    }
}
