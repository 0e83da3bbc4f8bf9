/*
 * Handbook detail popup: Show copies one table row's icon, handbook number, localized name and
 * description into the view, and the close button plays a click sound and asks GameUIControl to
 * delete this panel.
 */
using UnityEngine;

/// <summary>
/// 图鉴简介：图鉴里点中的精灵的编号、名字、头像和介绍
/// </summary>
public class Panel_HBMsg : MonoBehaviour
{
    [SerializeField]
    private HBMsgNode node;
    [SerializeField]
    private UILabel labNumber;
    [SerializeField]
    private UILabel labName;
    [SerializeField]
    private UILabel labDesc;
    [SerializeField]
    private GameObject btnClose;

    void Awake()
    {
        UIEventListener.Get(btnClose).onClick = ClickClose;
    }

    public void Show(PokemonDataInDB db)
    {
        node.Show(db.icon, true);
        labNumber.text = db.handBookId;
        labName.text = db.GetName();
        labDesc.text = db.GetDesc();
    }

    private void ClickClose(GameObject go)
    {
        ResourceMgr<AudioClip, AudioManager>.Instance.ClickPlay(SoundType.Click);
        GameUIControl.Instance.DeletePanel(gameObject);
    }
}
