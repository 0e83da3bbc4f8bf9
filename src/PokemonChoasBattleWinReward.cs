/*
 * One reward row: SetRewardInfo loads the award's icon asynchronously into the shared rewardgroup
 * texture group and fills the label.
 */
using UnityEngine;

/// <summary>
/// 战斗胜利的奖励
/// </summary>

public class PokemonChoasBattleWinReward : MonoBehaviour
{
    [SerializeField]
    UITexture icon;
    [SerializeField]
    UILabel des;
    // Use this for initialization
    void Start()
    {
   
    }

    public void SetRewardInfo(int rewardid, string exp, int num)
    {
        string iconpath = MonoSingleton<MissionManager>.Instance.GetAward(rewardid).icon;
        string desc = Localization.Get(MonoSingleton<MissionManager>.Instance.GetAward(rewardid).titleKey);
        TextureMgr texmgr = ResourceMgr<Texture,TextureMgr>.Instance;
        texmgr.LoadUncompressed(iconpath, Panel_PokemonChoasBattleResult.rewardgroup, (Texture tex) => {
            icon.mainTexture = tex;
        });
        // For id 4002 the caller's preformatted experience text is shown and num is ignored;
        // otherwise the label is title, amount and suffix key.
        if (rewardid == 4002)
        {
            des.text = exp;
        }
        else
        {
            des.text = desc + num.ToString() + Localization.Get("k5211");
        }
    }

    void OnDestroy()
    {
        icon.mainTexture = null;
        // Unloads the whole group, so destroying any one row releases the icons of all rows.
        ResourceMgr<Texture, TextureMgr>.Instance.UnLoad(Panel_PokemonChoasBattleResult.rewardgroup);
    }
}
