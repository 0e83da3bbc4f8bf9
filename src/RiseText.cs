/*
 * Shows one floating combat number or status word. Play resets the widget, hides every grid child
 * and moves to the UI point over a scene position. It builds the image from digits or from a type
 * sprite, then tweens scale, rise and fade through CustomMotion. The final fade callback hides the
 * object and clears isPlaying, which RiseTextMar checks before reusing it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//飄血組件
public class RiseText : MonoBehaviour
{
    /// <summary>
    /// True from Play until the fade finishes.
    /// </summary>
    public bool isPlaying { get; private set; }

    [SerializeField]
    private UISprite firstSprite;
    [SerializeField]
    private UIGrid uiGrid;
    private UIWidget uiWidget;

    private List<Transform> gridList;
    private void Awake()
    {
        uiWidget = GetComponent<UIWidget>();
    }


    /// <summary>
    /// Maps each digit character to its sprite name; any other character throws
    /// KeyNotFoundException in Msg2Image.
    /// </summary>
    public static Dictionary<string, string> numNameList = new Dictionary<string, string>()
    {
        {"0","redn0"},
         {"1","redn1"},
         {"2","redn2"},
         {"3","redn3"},
         {"4","redn4"},
         {"5","redn5"},
         {"6","redn6"},
         {"7","redn7"},
         {"8","redn8"},
         {"9","redn9"},

    };


    /// <param name="pos">世界坐标</param>
    /// <param name="msg">要描述的文本</param>
    /// <param name="msgType">描述文本的类型</param>
    public void Play(Vector3 pos,string msg,int msgType)
    {
        isPlaying = true;
        gameObject.SetActive(true);
        // Alpha is reset because the previous play faded it to 0, and scale starts at zero so the
        // first tween grows it from nothing.
        uiWidget.alpha = 1.0f;
        gridList = uiGrid.GetChildList();
        for (int i = 0; i < gridList.Count; i++)
        {
            gridList[i].gameObject.SetActive(false);
        }

        CustomMotion m = CustomMotion.Instance;

        transform.position = ScenesToUIPoint(pos);
        transform.localScale = Vector3.zero;
        if (msg == string.Empty)
        {
            Msg2Image(msgType);
        }
        else
        {
            Msg2Image(msg); 
        }
        

        // Type 1 grows straight to double size in 0.3 s; other types grow to 1.5 and settle at 1.
        // Both then rise 100 units over 1 s while fading, over 1.5 s for type 1 and 1 s otherwise.
        if (msgType == 1)
        {
            m.TScale(transform, 0.3f, new Vector3(2.0f, 2.0f, 1.0f), () => {
                Vector3 posy = transform.localPosition;
                posy.y += 100;
                m.TPos(transform, 1.0f, posy, () => { });
                m.TUIAlpha(transform, 1.5f, 0, () =>
                {
                    gameObject.SetActive(false);
                    isPlaying = false;
                });
            });
        }
        else
        {
            m.TScale(transform, 0.5f, new Vector3(1.5f, 1.5f, 1f), () =>
            {
                m.TScale(transform, 0.25f, new Vector3(1.0f, 1.0f, 1.0f), () =>
                {
                    Vector3 posy = transform.localPosition;
                    posy.y += 100;
                    m.TPos(transform, 1.0f, posy, () => { });
                    m.TUIAlpha(transform, 1.0f, 0, () =>
                    {
                        gameObject.SetActive(false);
                        isPlaying = false;
                    });
                }
                );
            });
        }
    }

    /// <summary>
    /// Projects through the fight camera to the screen, drops depth, and unprojects through the UI
    /// camera.
    /// </summary>
    private Vector3 ScenesToUIPoint(Vector3 pos)
    {
        Vector3 tempPos = FightScenes.Instance.mCamera.WorldToScreenPoint(pos);
        tempPos.z = 0;

        return GameUIControl.Instance.mCamera.ScreenToWorldPoint(tempPos);
    }

    /// <summary>
    /// 显示数字
    /// </summary>
    private void Msg2Image(string msg)
    {
        // Text that does not parse as an int shows nothing. firstSprite shows redfu in place of
        // the first character, and digits are drawn from index 1, so -25 becomes redfu, redn2,
        // redn5. Grid child j is reused while it exists; past the child count a copy of
        // firstSprite is made and added to the grid.
        int i = 0;
        if (!int.TryParse(msg,out i))
        {
            return;
        }
        firstSprite.gameObject.SetActive(true);
        firstSprite.spriteName = "redfu";
        firstSprite.MakePixelPerfect();
        firstSprite.transform.position = Vector3.zero;
        for (int j = 1; j < msg.Length; j++)
        {
            UISprite numImage;
            if (j >= gridList.Count)
            {
                numImage = Instantiate(firstSprite);                
            }
            else
            {
                numImage = gridList[j].GetComponent<UISprite>();
            }
            numImage.spriteName = numNameList[msg[j].ToString()]; 
            uiGrid.AddChild(numImage.transform);
            numImage.transform.localScale = new Vector3(1, 1, 1);
            numImage.MakePixelPerfect();

            numImage.gameObject.SetActive(true);
        }

        uiGrid.Reposition();
    }

    /// <summary>
    /// 显示原文本
    /// </summary>
    private void Msg2Image(int msgType)
    {
        // msgType indexes this list, so it must be 0 to 5; type 0 gives an empty sprite name.
        // Types 3 and 4 shift right by 70, others left by 40.
        List<string> msgList = new List<string>() { string.Empty, "baoji", "kezhi", "mianyi", "weimingzhong", "weiruo" };
        firstSprite.gameObject.SetActive(true);
        firstSprite.spriteName = msgList[msgType];
        firstSprite.MakePixelPerfect();
        Vector3 pos = Vector3.zero;
        if (msgType != 3 && msgType != 4)
        {
            pos.x -= 40;
        }
        else
        {
            pos.x += 70;
        }
        firstSprite.transform.localPosition = pos;
    }

}
