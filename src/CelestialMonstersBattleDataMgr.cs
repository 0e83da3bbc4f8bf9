/*
 * Describes the celestial-monster battles. Each record lists the AI setting ids of the escorts and
 * the celestial monster, and gives each group six ability multipliers that default to 1. The
 * manager is a ScriptableObject loaded lazily from Resources, and GetDataMgr returns its stored
 * list itself, not a copy.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 一场天罡精灵挑战：随从精灵与天罡精灵（电脑配置编号）及其能力倍率
/// </summary>
[Serializable]
public class CelestialMonstersBattleData
{
    public List<int> pkmIdList = new List<int>();
    public float pkmHP = 1f;
    public float pkmATK = 1f;
    public float pkmSATK = 1f;
    public float pkmDEF = 1f;
    public float pkmSDEF = 1f;
    public float pkmSPE = 1f;
    public int celeId;
    public float celeHP = 1f;
    public float celeATK = 1f;
    public float celeSATK = 1f;
    public float celeDEF = 1f;
    public float celeSDEF = 1f;
    public float celeSPE = 1f;
}

/// <summary>
/// 天罡精灵战斗配置表，按挑战序号（木0 水1 风2 火3 机械4 雷5 土6 时空7 格斗8 光9 暗10）排列
/// </summary>
public class CelestialMonstersBattleDataMgr : ScriptableObject
{
    private static CelestialMonstersBattleDataMgr _instance;

    public List<CelestialMonstersBattleData> database;

    public static CelestialMonstersBattleDataMgr Instance
    {
        get
        {
            if (_instance == null)
            {
                // If the asset is missing, Load returns null, _instance stays null and the next
                // access loads again.
                _instance = Resources.Load<CelestialMonstersBattleDataMgr>("CelestialMonstersBattleDataMgr");
            }
            return _instance;
        }
    }

    public List<CelestialMonstersBattleData> GetDataMgr()
    {
        return database;
    }
}
