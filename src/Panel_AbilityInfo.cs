/*
 * Shows a popup with details of one equipped skill of the creature on the current details page.
 * Start hooks up the skill slots and the accept button. Clicking a slot finds that creature by
 * page number, picks the equipped skill at the slot's position, fills a skill node and four
 * labels, and opens the popup. Accept hides it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Panel_AbilityInfo : MonoBehaviour
{
    private const int                           groupId = 503;                          //UIpanel组ID

    [SerializeField] private GameObject         abilityinfo;
    [SerializeField] private GameObject         abinfo_btnaccept;
    [SerializeField] private List<GameObject>   skilllist;
    [SerializeField] private ElvesSkillNode     skillinfo;

    [SerializeField] private UILabel            skill_name,
                                                skill_power,
                                                skill_attribute,
                                                skill_des;

    void Start()
    {     
        for (int i = 0, length = skilllist.Count; i < length; i++)
        {
            UIEventListener.Get(skilllist[i]).onClick = ClickSkill;
        }
        UIEventListener.Get(abinfo_btnaccept).onClick = ClickAccept;
    }

    void ClickSkill(GameObject go) 
    {
        AudioManager.Instance.ClickPlay(SoundType.Click);
        List<PokemonData> pokemonlst = DataManager.I.currData.GetPokemons();
        int currentPage = 0;
        currentPage = Panel_Details.Instance.ReturnCurrPage();
        // The page number is used directly as the index into the creature list, so page 0 is the
        // first creature.
        PokemonData pd = pokemonlst[currentPage];
        // The slot's position in skilllist is taken as the index into skillEquiped, so the third
        // slot shows skillEquiped[2]. The slot order must match the equipped-skill order.
        int index = skilllist.IndexOf(go);

        List<SkillData> skillarry = pd.skillEquiped;
        SkillDataInDB skillinfodb = skillarry[index].GetDatabase();

        abilityinfo.SetActive(true);
        // The popup is activated first because GetComponentInChildren skips inactive objects by
        // default.
        skillinfo = abilityinfo.GetComponentInChildren<ElvesSkillNode>();
        skillinfo.Show(skillinfodb.attribute, skillinfodb.nameKey, skillinfodb.power, skillarry[index].times, skillinfodb.times, null, skillinfodb.damageType);
        // The name and power labels read back the text that Show just wrote into the node.
        skill_name.text       = string.Format(Localization.Get("k6000"), skillinfo.skillName.text);
        skill_power.text      = string.Format(Localization.Get("k6001"), skillinfo.skillPower.text);
        skill_attribute.text  = string.Format(Localization.Get("k6002"), GetAttributeName(skillinfodb.damageType));
        skill_des.text        =string.Format(Localization.Get("k6003"), skillinfodb.GetDesc()); 
    }

    /// <summary>
    /// Any damage type other than these three yields null, and string.Format then inserts empty
    /// text.
    /// </summary>
    string GetAttributeName(DamageType type) 
    {
        string str = null;
        switch (type)
        {
            case DamageType.Buff:
                str = Localization.Get("k6004");
                break;
            case DamageType.Physical:
                str = Localization.Get("k6005");
                break;
            case DamageType.Specific:
                str = Localization.Get("k6006");
                break;
            default:
                break;
        }
        return str;
    }

    private void ClickAccept(GameObject go) 
    {
        AudioManager.Instance.ClickPlay(SoundType.Click);
        abilityinfo.SetActive(false);
    }

}
