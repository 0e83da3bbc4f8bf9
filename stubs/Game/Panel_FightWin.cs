// Stand-in for the battle engine's victory screen (Panel_FightWin; its rows are the game's own
// FightWinNode): one row for each pokemon of the player's team, shown with the UIInfo that the battle stand-in
// hands it (a frame after the rows are made, once they have started), and a button that closes the screen and
// lets the battle end.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Panel_FightWin : MonoBehaviour
{
    [SerializeField] private GameObject rows;
    [SerializeField] private GameObject rowTemplate;    //  FightWinNode
    [SerializeField] private GameObject btnClose;

    public void Show(List<UIInfo> infos, Action onClose)
    {
        List<FightWinNode> nodes = new List<FightWinNode>();
        foreach (UIInfo info in infos)
        {
            nodes.Add(NGUITools.AddChild(rows, rowTemplate).GetComponent<FightWinNode>());
        }
        StartCoroutine(ShowRows(nodes, infos));
        UIEventListener.Get(btnClose).onClick = go =>
        {
            Destroy(gameObject);
            onClose();
        };
    }

    private IEnumerator ShowRows(List<FightWinNode> nodes, List<UIInfo> infos)
    {
        yield return null;
        for (int i = 0; i < nodes.Count; i++)
        {
            nodes[i].Show(infos[i]);
        }
    }
}
