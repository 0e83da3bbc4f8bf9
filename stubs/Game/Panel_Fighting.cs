// Stand-in for the battle screen (Panel_Fighting): the real one has the skill, bag, capture and switch menus
// that drive the fight. This one is the screen of the self-playing BattleMgr stand-in: it shows the two
// fighting pokemon (name, level, HP), our pokemon's skills in the skill nodes, and the last blow. The skill,
// menu and ball nodes are there for the battle tutorials to point at.
using System.Collections.Generic;
using UnityEngine;

public class Panel_Fighting : MonoBehaviour
{
    public static Panel_Fighting Instance { get; private set; }

    [SerializeField] private UILabel labOur;
    [SerializeField] private UILabel labEnemy;
    [SerializeField] private UILabel labLog;

    public List<ElvesSkillNode> skillList;      //  我方精灵的技能
    public List<GameObject> selNodes;           //  战斗、背包、捕捉、逃跑菜单
    public List<GameObject> catchList;          //  可选的精灵球

    /// <summary>
    /// 捕捉时选用的精灵球贴图，未选时为空（用默认球）
    /// </summary>
    public Texture currEBallTex { get; set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void ShowFighting(BattlePkm our, BattlePkm enemy)
    {
        labOur.text = Describe(our);
        labEnemy.text = Describe(enemy);
        List<SkillData> skills = our.pokemonData.skillEquiped;
        for (int i = 0; i < skillList.Count; i++)
        {
            if (i < our.pp.Count)
            {
                SkillDataInDB db = skills[i].GetDatabase();
                skillList[i].Show(db.attribute, db.nameKey, db.power, our.pp[i], our.maxPP[i], null, db.damageType);
            }
            else
            {
                skillList[i].Hide();
            }
        }
    }

    public void Log(string text)
    {
        labLog.text = text;
    }

    public void DeletePanel()
    {
        GameUIControl.Instance.DeletePanel(gameObject);
    }

    private static string Describe(BattlePkm pkm)
    {
        return pkm.pkmName + " Lv" + pkm.level + " HP " + pkm.health + "/" + pkm.maxHealth;
    }
}
