/*
 * Updates a challenge flag and this object's texture on each MOE_SET_AREA event for area
 * TH_T1_H9_L1. It checks the party and the store for five required Pokemon and sets
 * canChallangeThunderCelestialMonster. It shows texture[1] when allowed and texture[0] otherwise,
 * then calls ScaleAdjustX.Adjust.
 */
using UnityEngine;
using System.Collections.Generic;

public class ThunderChallange : MonoBehaviour
{
    //判断是否满足条件主要思路： 根据下面的中的宝可梦哈希值，然后找到对应宝可梦，如果存背包和盒子，存在，则添加，则每个这样的添加完之后就会返回ture，所有加完可以判断能否挑战，相当于找位置，如果找到相应的size宝可梦，则就为ture ；
    public Texture[] texture;
    void Awake()
    {
        EventManager.AddEventListener("MOE_SET_AREA", HandleAfterSetArea);
    }

    void OnDestroy()
    {
        EventManager.RemoveEventListener("MOE_SET_AREA", HandleAfterSetArea);
    }

    /// <summary>
    /// sender is unboxed as an int, so it must be one; other areas leave the flag and texture as
    /// they were.
    /// </summary>
    private void HandleAfterSetArea(object sender, InfoEventArgs info)
    {
        // 重新设置区域后，检查是否可以挑战雷公
        if ((int)sender == (int)GameAreaType.TH_T1_H9_L1)
        {
            if (CanChallange()) 
            {
                DataManager.I.currData.canChallangeThunderCelestialMonster = true;
                GetComponent<Renderer>().material.mainTexture=texture[1];
                GetComponent<ScaleAdjustX>().Adjust();
            }
            else 
            {
                DataManager.I.currData.canChallangeThunderCelestialMonster = false;
                GetComponent<Renderer>().material.mainTexture = texture[0];
                GetComponent<ScaleAdjustX>().Adjust();
            }
        }
    }

    /// <summary>
    /// /判断是否满足挑战三神兽的条件：，宝可梦的编号：龙师徒10070/ 火师徒 10071/海师徒10072/ 风师徒10073 ，波克梦不达米10089
    /// </summary>
    /// <returns></returns>
    private bool CanChallange()
    {
        int num = 0;
        List<PokemonData> dataList = new List<PokemonData>();
        dataList.AddRange(DataManager.I.currData.GetPokemons());
        dataList.AddRange(DataManager.I.currData.store);

        List<int> pokemonHashIdList = new List<int> { 10070, 10071, 10072, 10073, 10089, };
        // The break counts each required ID at most once, so duplicates in the lists add nothing;
        // num reaches 5 only when every one of the five IDs is found.
        for (int i = 0, iMax = pokemonHashIdList.Count; i < iMax; i++)
        {
            for (int j = 0, jMax = dataList.Count; j < jMax; j++)
            {
                if (pokemonHashIdList[i] == dataList[j].hashId)
                {
                    num++;
                    break;
                }
            }
        }

        return num == 5 ? true : false;
    }
}
