// Stand-in for the battle screen (Panel_Fighting): the real one has the skill, bag, capture and switch menus
// that drive the fight. This one is the screen of the self-playing BattleMgr stand-in: it shows the two
// fighting pokemon (name, level, HP), our pokemon's skills in the skill nodes, and the last blow, and lists the
// medicines held (HP, PP, status): a click uses one on our fighting pokemon through ItemMgr.ApplyUsingInBattle.
// Where the enemy can be caught, the ball node shows the first kind of ball held: a click throws one (BattleMgr).
// The skill, menu and ball nodes are there for the battle tutorials to point at: a click on a skill or on the
// capture menu (selNodes[0]) tells BattleMgr, whose tutorial waits for it.
using System.Collections.Generic;
using UnityEngine;

public class Panel_Fighting : MonoBehaviour
{
    public static Panel_Fighting Instance { get; private set; }

    [SerializeField] private UILabel labOur;
    [SerializeField] private UILabel labEnemy;
    [SerializeField] private UILabel labLog;
    [SerializeField] private List<UILabel> itemList;   //  背包中可在战斗里用的药

    private BattlePkm m_Our;
    private BattlePkm m_Enemy;

    public List<ElvesSkillNode> skillList;      //  我方精灵的技能
    public List<GameObject> selNodes;           //  捕捉、战斗、背包、逃跑菜单
    public List<GameObject> catchList;          //  可选的精灵球

    /// <summary>
    /// 捕捉时选用的精灵球贴图，未选时为空（用默认球）
    /// </summary>
    public Texture currEBallTex { get; set; }

    void Awake()
    {
        Instance = this;
        UIEventListener.Get(selNodes[0].transform.Find("NoChoice").gameObject).onClick = go => MonoSingleton<BattleMgr>.Instance.Choose(selNodes[0]);
    }

    /// <summary>
    /// 对方精灵的血条（新手指引指向它）
    /// </summary>
    public UIWidget GetEnemyHPBar()
    {
        return labEnemy;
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
        m_Our = our;
        m_Enemy = enemy;
        labOur.text = Describe(our);
        labEnemy.text = Describe(enemy);
        List<SkillData> skills = our.pokemonData.skillEquiped;
        for (int i = 0; i < skillList.Count; i++)
        {
            if (i < our.pp.Count)
            {
                SkillDataInDB db = skills[i].GetDatabase();
                skillList[i].Show(db.attribute, db.nameKey, db.power, our.pp[i], our.maxPP[i], node => MonoSingleton<BattleMgr>.Instance.Choose(node.gameObject), db.damageType);
            }
            else
            {
                skillList[i].Hide();
            }
        }
        ShowItems();
        ShowBall();
    }

    private void ShowBall()
    {
        ItemData ball = DataManager.I.currData.items.Find(d => d.amount > 0 && d.Get() is PokemonBall);
        GameObject node = catchList[0];
        node.SetActive(ball != null && MonoSingleton<BattleMgr>.Instance.CanCatch());
        if (node.activeSelf)
        {
            int itemId = ball.hashId;
            node.GetComponent<UILabel>().text = ball.Get().GetName() + " x" + ball.amount;
            UIEventListener.Get(node).onClick = go => MonoSingleton<BattleMgr>.Instance.ThrowBall(itemId);
        }
    }

    private void ShowItems()
    {
        GameData data = DataManager.I.currData;
        List<int> held = new List<int>();
        foreach (List<int> ids in new[] { ItemMgr.AddHpItem, ItemMgr.AddPPItem, ItemMgr.removeAbnormalItem })
        {
            held.AddRange(ids.FindAll(id => data.GetItemAmount(id) > 0));
        }
        for (int i = 0; i < itemList.Count; i++)
        {
            itemList[i].gameObject.SetActive(i < held.Count);
            if (i < held.Count)
            {
                int itemId = held[i];
                itemList[i].text = MonoSingleton<ItemMgr>.Instance.GetItem(itemId).GetName() + " x" + data.GetItemAmount(itemId);
                UIEventListener.Get(itemList[i].gameObject).onClick = go => UseItem(itemId);
            }
        }
    }

    // 对出战的我方精灵用一个药，日志显示结果
    private void UseItem(int itemId)
    {
        if (MonoSingleton<ItemMgr>.Instance.ApplyUsingInBattle(itemId, m_Our))
        {
            DataManager.I.currData.UpdateItemAmount(itemId, -1);
        }
        ShowFighting(m_Our, m_Enemy);
        Log(BattleMsg.lines[BattleMsg.lines.Count - 1]);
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
