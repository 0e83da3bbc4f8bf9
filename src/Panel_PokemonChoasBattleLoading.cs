/*
 * Shows both teams' sprites for a fixed two seconds, then removes itself and returns control
 * through the callback; SetSelfAndEnemyBattleTeam is the single entry point and starts that timer.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// 宠物大乱斗战斗加载界面
/// </summary>

public class Panel_PokemonChoasBattleLoading : MonoBehaviour
{

    [SerializeField]
    List<UISprite> selfPokemon;
    [SerializeField]
    List<UISprite> enemyPokemon;
    [SerializeField]
    ParticleSystem circleeffect;
    // Use this for initialization
    void Start()
    {

    }

    public void SetSelfAndEnemyBattleTeam(List<string> self, List<string> enemy, Action callback)
    {
        UnifiedChange.ResetShader(circleeffect.transform);
        // With either list null the sprites keep their old names but the timed close still runs;
        // otherwise both sprite lists and enemy need at least self.Count entries.
        if (self != null && enemy != null)
        {
            for (int i = 0, imax = self.Count; i < imax; ++i)
            {
                selfPokemon[i].spriteName = self[i];
                enemyPokemon[i].spriteName = enemy[i];
            }
        }
        StartCoroutine(PlayEnd(callback));
    }

    IEnumerator PlayEnd(Action callback)
    {
        yield return new WaitForSeconds(2f);
        GameUIControl.Instance.DeletePanel(gameObject);
        callback();
    }
}
