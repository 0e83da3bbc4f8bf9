/*
 * Builds a lookup from integer item ids to Item instances and binds each instance to its database
 * record from the ItemDataMgr resource. Init must run first: it loads the data asset and registers
 * every item through AddItem. AddItem skips ids that have no database record or are already
 * registered. Some items get fields set before registration, and two packages read cards back out
 * of the lookup, so their order matters. GetItem and its typed variants return null for unknown
 * ids, and the battle helpers pass item use to the found instance.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ItemMgr : MonoSingleton<ItemMgr>
{
    /// <summary>
    /// Loaded once in Init through Resources.Load; if the asset is not found it stays null, and the
    /// first AddItem call then throws on GetData.
    /// </summary>
    private ItemDataMgr dataMgr;
    /// <summary>
    /// Holds one Item instance per id; GetItem hands out that same instance, so a field change made
    /// on it is seen by every later caller.
    /// </summary>
    private Dictionary<int, Item> dic = new Dictionary<int, Item>();

    /// <summary>
    /// Calling Init a second time keeps dataMgr and the existing entries; each AddItem then logs a
    /// duplicate warning and the first instances stay in place.
    /// </summary>
    public void Init()
    {
        if (dataMgr == null)
        {
            // Loads the asset named ItemDataMgr from a Resources folder; skipped when already set,
            // so repeat calls do not reload it.
            dataMgr = Resources.Load<ItemDataMgr>("ItemDataMgr");
        }

        //加速精灵粉
        AddItem(3177, new ExpAgentia());
        // Ids that share a class still get separate instances, each bound by AddItem to its own
        // database record.
        AddItem(3178, new ExpAgentia());

        //精灵装备相关
        AddItem(3901, new ExclusiveEquipmentForgeItem());
        AddItem(3902, new ExclusiveEquipmentForgeItem());
        AddItem(3903, new ExclusiveEquipmentForgeItem());
        AddItem(3904, new ExclusiveEquipmentForgeItem());
        AddItem(3905, new ExclusiveEquipmentForgeItem());
        AddItem(3906, new ExclusiveEquipmentForgeItem());
        AddItem(3907, new ExclusiveEquipmentForgeItem());
        AddItem(3908, new ExclusiveEquipmentForgeItem());

        // 3900 and 3909 to 3927 give 20 material ids; 3901 to 3908, in between, were registered
        // above as forge items.
        AddItem(3900, new ExclusiveEquipmentCaiLiao());
        AddItem(3909, new ExclusiveEquipmentCaiLiao());
        AddItem(3910, new ExclusiveEquipmentCaiLiao());
        AddItem(3911, new ExclusiveEquipmentCaiLiao());
        AddItem(3912, new ExclusiveEquipmentCaiLiao());
        AddItem(3913, new ExclusiveEquipmentCaiLiao());
        AddItem(3914, new ExclusiveEquipmentCaiLiao());
        AddItem(3915, new ExclusiveEquipmentCaiLiao());
        AddItem(3916, new ExclusiveEquipmentCaiLiao());
        AddItem(3917, new ExclusiveEquipmentCaiLiao());
        AddItem(3918, new ExclusiveEquipmentCaiLiao());
        AddItem(3919, new ExclusiveEquipmentCaiLiao());
        AddItem(3920, new ExclusiveEquipmentCaiLiao());
        AddItem(3921, new ExclusiveEquipmentCaiLiao());
        AddItem(3922, new ExclusiveEquipmentCaiLiao());
        AddItem(3923, new ExclusiveEquipmentCaiLiao());
        AddItem(3924, new ExclusiveEquipmentCaiLiao());
        AddItem(3925, new ExclusiveEquipmentCaiLiao());
        AddItem(3926, new ExclusiveEquipmentCaiLiao());
        AddItem(3927, new ExclusiveEquipmentCaiLiao());

        // Seven equipment ids, 4101 to 4107, each with its own instance.
        AddItem(4101, new ExclusiveEquipment());
        AddItem(4102, new ExclusiveEquipment());
        AddItem(4103, new ExclusiveEquipment());
        AddItem(4104, new ExclusiveEquipment());
        AddItem(4105, new ExclusiveEquipment());
        AddItem(4106, new ExclusiveEquipment());
        AddItem(4107, new ExclusiveEquipment());

        //圣灵石
        AddItem(3169, new CeleStone());

        // The type is set before AddItem; the object itself is stored, not a copy, so the stored
        // item carries this type.
        SaodangCard saodangCard = new SaodangCard();
        saodangCard.type = SaodangCard.Enums.Saodang;
        AddItem(3168, saodangCard);

        //勋章
        JiangPai jiangPai = new JiangPai();
        jiangPai.type = JiangPai.Enums.Tiaozhan;
        AddItem(3166, jiangPai);

        jiangPai = new JiangPai();
        jiangPai.type = JiangPai.Enums.Yousheng;
        AddItem(3167, jiangPai);

        MonsterLottery monsterLottery = new MonsterLottery();
        monsterLottery.type = MonsterLottery.Enums.Normal;
        AddItem(3000, monsterLottery);

        //精灵碎片
        MonsterDebris monsterDebris = new MonsterDebris();
        monsterDebris.type = MonsterDebris.Enums.Shengbinglong_Debris;
        AddItem(3147, monsterDebris);

        monsterDebris = new MonsterDebris();
        monsterDebris.type = MonsterDebris.Enums.Shengfengma_Debris;
        AddItem(3148, monsterDebris);

        monsterDebris = new MonsterDebris();
        monsterDebris.type = MonsterDebris.Enums.Shengyanxi_Debris;
        AddItem(3149, monsterDebris);

        monsterDebris = new MonsterDebris();
        monsterDebris.type = MonsterDebris.Enums.Shengyinquan_Debris;
        AddItem(3150, monsterDebris);

        monsterDebris = new MonsterDebris();
        monsterDebris.type = MonsterDebris.Enums.Shengmingjia_Debris;
        AddItem(3151, monsterDebris);

        monsterDebris = new MonsterDebris();
        monsterDebris.type = MonsterDebris.Enums.Leishou_Debris;
        AddItem(3152, monsterDebris);

        monsterDebris = new MonsterDebris();
        monsterDebris.type = MonsterDebris.Enums.Shengyanlang_Debris;
        AddItem(3153, monsterDebris);

        // Ids 3164, 3170 and 3171 all take Shengdouying_Debris as type; only the database record
        // that AddItem attaches tells them apart.
        monsterDebris = new MonsterDebris();
        monsterDebris.type = MonsterDebris.Enums.Shengdouying_Debris;
        AddItem(3164, monsterDebris);

        monsterDebris = new MonsterDebris();
        monsterDebris.type = MonsterDebris.Enums.Shengdouying_Debris;
        AddItem(3170, monsterDebris);

        monsterDebris = new MonsterDebris();
        monsterDebris.type = MonsterDebris.Enums.Shengdouying_Debris;
        AddItem(3171, monsterDebris);

        //精灵蛋
        MonsterEgg monsterEgg = new MonsterEgg();
        monsterEgg.type = MonsterEgg.Enums.Shengbinglong_Egg;
        AddItem(3154, monsterEgg);

        monsterEgg = new MonsterEgg();
        monsterEgg.type = MonsterEgg.Enums.Shengfengma_Egg;
        AddItem(3155, monsterEgg);

        monsterEgg = new MonsterEgg();
        monsterEgg.type = MonsterEgg.Enums.Shengyanxi_Egg;
        AddItem(3156, monsterEgg);

        monsterEgg = new MonsterEgg();
        monsterEgg.type = MonsterEgg.Enums.Shengyinquan_Egg;
        AddItem(3157, monsterEgg);

        monsterEgg = new MonsterEgg();
        monsterEgg.type = MonsterEgg.Enums.Shengmingjia_Egg;
        AddItem(3158, monsterEgg);

        monsterEgg = new MonsterEgg();
        monsterEgg.type = MonsterEgg.Enums.Leishou_Egg;
        AddItem(3159, monsterEgg);

        monsterEgg = new MonsterEgg();
        monsterEgg.type = MonsterEgg.Enums.Shengyanlang_Egg;
        AddItem(3160, monsterEgg);

        // As with the debris above, eggs 3165, 3172 and 3173 share one type value and differ only
        // in their database records.
        monsterEgg = new MonsterEgg();
        monsterEgg.type = MonsterEgg.Enums.Shengdouying_Egg;
        AddItem(3165, monsterEgg);

        monsterEgg = new MonsterEgg();
        monsterEgg.type = MonsterEgg.Enums.Shengdouying_Egg;
        AddItem(3172, monsterEgg);

        monsterEgg = new MonsterEgg();
        monsterEgg.type = MonsterEgg.Enums.Shengdouying_Egg;
        AddItem(3173, monsterEgg);


        //孵蛋器
        Incubator incubator = new Incubator();
        incubator.type = Incubator.Enums.Normal;
        AddItem(3146, incubator);

        //精灵球
        PokemonBall pokemonBall = new PokemonBall();
        pokemonBall.type = PokemonBall.Enums.Normal;
        AddItem(3001, pokemonBall);

        pokemonBall = new PokemonBall();
        pokemonBall.type = PokemonBall.Enums.Good;
        AddItem(3002, pokemonBall);

        pokemonBall = new PokemonBall();
        pokemonBall.type = PokemonBall.Enums.High;
        AddItem(3003, pokemonBall);

        pokemonBall = new PokemonBall();
        pokemonBall.type = PokemonBall.Enums.Diamond;
        AddItem(3004, pokemonBall);

        pokemonBall = new PokemonBall();
        pokemonBall.type = PokemonBall.Enums.Dream;
        AddItem(3140, pokemonBall);

        pokemonBall = new PokemonBall();
        pokemonBall.type = PokemonBall.Enums.Rainbow;
        AddItem(3141, pokemonBall);

        pokemonBall = new PokemonBall();
        pokemonBall.type = PokemonBall.Enums.Eternal;
        AddItem(3142, pokemonBall);

        pokemonBall = new PokemonBall();
        pokemonBall.type = PokemonBall.Enums.Fate;
        AddItem(3143, pokemonBall);

        pokemonBall = new PokemonBall();
        pokemonBall.type = PokemonBall.Enums.Hunt;
        AddItem(3144, pokemonBall);

        pokemonBall = new PokemonBall();
        pokemonBall.type = PokemonBall.Enums.Overawe;
        AddItem(3145, pokemonBall);

        //恢复药
        HPMedicine hpMedicine = new HPMedicine();
        // Each HP medicine id gets its own hpUp: 3005 gets 50, 3006 gets 100, 3007 gets 200 and
        // 3008 gets 300.
        hpMedicine.hpUp = 50;
        AddItem(3005, hpMedicine);

        hpMedicine = new HPMedicine();
        hpMedicine.hpUp = 100;
        AddItem(3006, hpMedicine);

        hpMedicine = new HPMedicine();
        hpMedicine.hpUp = 200;
        AddItem(3007, hpMedicine);

        hpMedicine = new HPMedicine();
        hpMedicine.hpUp = 300;
        AddItem(3008, hpMedicine);

        //pp回复药
        PPMedicine ppMedicine = new PPMedicine();
        // PP medicines 3009, 3010 and 3011 get ppUp values of 5, 10 and 20.
        ppMedicine.ppUp = 5;
        AddItem(3009, ppMedicine);

        ppMedicine = new PPMedicine();
        ppMedicine.ppUp = 10;
        AddItem(3010, ppMedicine);

        ppMedicine = new PPMedicine();
        ppMedicine.ppUp = 20;
        AddItem(3011, ppMedicine);

        //去异常
        RemoveAbnormal removeAbnormal = new RemoveAbnormal();
        // Ids 3012 to 3017 each get one AbnormalState; 3016 is set to None and 3017 to All.
        removeAbnormal.toRemove = AbnormalState.Sleep;
        AddItem(3012, removeAbnormal);

        removeAbnormal = new RemoveAbnormal();
        removeAbnormal.toRemove = AbnormalState.Poisoning;
        AddItem(3013, removeAbnormal);

        removeAbnormal = new RemoveAbnormal();
        removeAbnormal.toRemove = AbnormalState.Palsy;
        AddItem(3014, removeAbnormal);

        removeAbnormal = new RemoveAbnormal();
        removeAbnormal.toRemove = AbnormalState.Burn;
        AddItem(3015, removeAbnormal);

        removeAbnormal = new RemoveAbnormal();
        removeAbnormal.toRemove = AbnormalState.None;
        AddItem(3016, removeAbnormal);

        removeAbnormal = new RemoveAbnormal();
        removeAbnormal.toRemove = AbnormalState.All;
        AddItem(3017, removeAbnormal);

        //觉醒果
        AbilityFruit abilityFruit = new AbilityFruit();
        AddItem(3018, abilityFruit);

        //性格卡
        TemperCard temperCard = new TemperCard();
        // Casting an int to the enum does not check that the value is defined, so each integer
        // from 0 through 24 is added as is, which gives this card 25 entries.
        for (int i = 0; i < 25; i++)
        {
            temperCard.toTemper.Add((PokemonTemper.Enums)i);
        }
        AddItem(3019, temperCard);

        temperCard = new TemperCard();
        // Cards 3020 to 3024 each hold a fixed group of four tempers.
        temperCard.toTemper.AddRange(new PokemonTemper.Enums[] { PokemonTemper.Enums.LONELY, PokemonTemper.Enums.BRAVE, PokemonTemper.Enums.ADAMANT, PokemonTemper.Enums.NAUGHTY });
        AddItem(3020, temperCard);

        temperCard = new TemperCard();
        temperCard.toTemper.AddRange(new PokemonTemper.Enums[] { PokemonTemper.Enums.BOLD, PokemonTemper.Enums.IMPISH, PokemonTemper.Enums.LAX, PokemonTemper.Enums.RELAXED });
        AddItem(3021, temperCard);

        temperCard = new TemperCard();
        temperCard.toTemper.AddRange(new PokemonTemper.Enums[] { PokemonTemper.Enums.MODEST, PokemonTemper.Enums.QUIET, PokemonTemper.Enums.RASH, PokemonTemper.Enums.MILD });
        AddItem(3022, temperCard);

        temperCard = new TemperCard();
        temperCard.toTemper.AddRange(new PokemonTemper.Enums[] { PokemonTemper.Enums.CALM, PokemonTemper.Enums.GENTIE, PokemonTemper.Enums.SASSY, PokemonTemper.Enums.CAREFUL });
        AddItem(3023, temperCard);

        temperCard = new TemperCard();
        temperCard.toTemper.AddRange(new PokemonTemper.Enums[] { PokemonTemper.Enums.HASTY, PokemonTemper.Enums.TIMID, PokemonTemper.Enums.JOLLY, PokemonTemper.Enums.NAIVE });
        AddItem(3024, temperCard);

        // 因属性战而临时生成的卡片
        temperCard = new TemperCard();
        temperCard.toTemper.Add(PokemonTemper.Enums.ADAMANT);
        AddItem(3025, temperCard);

        temperCard = new TemperCard();
        temperCard.toTemper.Add(PokemonTemper.Enums.JOLLY);
        AddItem(3026, temperCard);

        temperCard = new TemperCard();
        temperCard.toTemper.Add(PokemonTemper.Enums.MODEST);
        AddItem(3027, temperCard);

        temperCard = new TemperCard();
        temperCard.toTemper.Add(PokemonTemper.Enums.TIMID);
        AddItem(3028, temperCard);

        //徽章包
        AddItem(3029, new Emblem());
        AddItem(3030, new Emblem());
        AddItem(3031, new Emblem());
        AddItem(3032, new Emblem());

        //技能机器
        AddItem(3033, new LearnMachine());
        AddItem(3034, new ExpMachine());
        AddItem(3035, new GoldMachine());
        AddItem(3036, new StruggleMachine());

        //跑鞋
        AddItem(3037, new RunningShoes());

        //自行车
        AddItem(3038, new Bicycle());

        //金币包
        GoldPackage goldPackage = new GoldPackage();
        goldPackage.getGoldCount = 10000;
        AddItem(3039, goldPackage);

        goldPackage = new GoldPackage();
        goldPackage.getGoldCount = 50000;
        AddItem(3040, goldPackage);

        //强化道具=================================
        ItemUpRanks itemUpRanks = new ItemUpRanks();
        // InitRanks receives a rank type, a number and a RankTypeCount; in each pair here only the
        // number (30 or 50) and the matching small or big count differ.
        itemUpRanks.InitRanks(RankType.AtkSatk, 30, RankTypeCount.SmallAtkSatk);
        AddItem(3603, itemUpRanks);
        itemUpRanks = new ItemUpRanks();
        itemUpRanks.InitRanks(RankType.AtkSatk, 50, RankTypeCount.BigAtkSatk);
        AddItem(3604, itemUpRanks);

        itemUpRanks = new ItemUpRanks();
        itemUpRanks.InitRanks(RankType.DefSdef, 30, RankTypeCount.SmallDefSdef);
        AddItem(3605, itemUpRanks);
        itemUpRanks = new ItemUpRanks();
        itemUpRanks.InitRanks(RankType.DefSdef, 50, RankTypeCount.BigDefSdef);
        AddItem(3606, itemUpRanks);

        itemUpRanks = new ItemUpRanks();
        // The exp entries use the numbers 1 and 2 instead of 30 and 50.
        itemUpRanks.InitRanks(RankType.exp, 1, RankTypeCount.SmallExp);
        AddItem(3607, itemUpRanks);
        itemUpRanks = new ItemUpRanks();
        itemUpRanks.InitRanks(RankType.exp, 2, RankTypeCount.BigExp);
        AddItem(3608, itemUpRanks);

        ResurrectionPkm resurrectionPkm = new ResurrectionPkm();
        AddItem(3609, resurrectionPkm);

        // Ids 3610 to 3616 repeat the settings of 3603 to 3609 with new instances, so the two sets
        // share no state.
        itemUpRanks = new ItemUpRanks();
        itemUpRanks.InitRanks(RankType.AtkSatk, 30, RankTypeCount.SmallAtkSatk);
        AddItem(3610, itemUpRanks);
        itemUpRanks = new ItemUpRanks();
        itemUpRanks.InitRanks(RankType.AtkSatk, 50, RankTypeCount.BigAtkSatk);
        AddItem(3611, itemUpRanks);

        itemUpRanks = new ItemUpRanks();
        itemUpRanks.InitRanks(RankType.DefSdef, 30, RankTypeCount.SmallDefSdef);
        AddItem(3612, itemUpRanks);
        itemUpRanks = new ItemUpRanks();
        itemUpRanks.InitRanks(RankType.DefSdef, 50, RankTypeCount.BigDefSdef);
        AddItem(3613, itemUpRanks);

        itemUpRanks = new ItemUpRanks();
        itemUpRanks.InitRanks(RankType.exp, 1, RankTypeCount.SmallExp);
        AddItem(3614, itemUpRanks);
        itemUpRanks = new ItemUpRanks();
        itemUpRanks.InitRanks(RankType.exp, 2, RankTypeCount.BigExp);
        AddItem(3615, itemUpRanks);

        resurrectionPkm = new ResurrectionPkm();
        AddItem(3616, resurrectionPkm);

        //=========================================

        //经验包
        ExpPackage expPackage = new ExpPackage();
        expPackage.getExpCount = 100000;
        AddItem(3041, expPackage);

        expPackage = new ExpPackage();
        expPackage.getExpCount = 200000;
        AddItem(3042, expPackage);

        expPackage = new ExpPackage();
        expPackage.getExpCount = 500000;
        AddItem(3043, expPackage);

        expPackage = new ExpPackage();
        expPackage.getExpCount = 50000;
        AddItem(3107, expPackage);

        //特训卡大礼包
        SpecialTemperPackage specialTemperPackage = new SpecialTemperPackage();
        // This block reads dic, so it has to stay after cards 3020 to 3023 are registered. If one
        // of them is missing, for example because it had no database record, the indexer throws
        // KeyNotFoundException. The warning is logged, the remaining cards are not added, and the
        // package is still registered with whatever was added so far.
        try
        {
            specialTemperPackage.temperList.Add(dic[3020] as TemperCard);
            specialTemperPackage.temperList.Add(dic[3021] as TemperCard);
            specialTemperPackage.temperList.Add(dic[3022] as TemperCard);
            specialTemperPackage.temperList.Add(dic[3023] as TemperCard);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
        AddItem(3044, specialTemperPackage);

        //特训卡大礼包
        ExclusiveTemperPackage exclusiveTemperPackage = new ExclusiveTemperPackage();
        // Same pattern for cards 3025 to 3028: a missing id cuts the list short, and 3045 is
        // registered regardless.
        try
        {
            exclusiveTemperPackage.temperList.Add(dic[3025] as TemperCard);
            exclusiveTemperPackage.temperList.Add(dic[3026] as TemperCard);
            exclusiveTemperPackage.temperList.Add(dic[3027] as TemperCard);
            exclusiveTemperPackage.temperList.Add(dic[3028] as TemperCard);
        }
        catch (Exception ex)
        {
            Debug.LogWarning(ex.Message);
        }
        AddItem(3045, exclusiveTemperPackage);


        //碎石锤
        AddItem(3046, new StoneBreaker());

        //锯子
        AddItem(3047, new CarpenterSaw());

        //潜水艇
        AddItem(3048, new Submersible());

        //飞机
        AddItem(3049, new Aircraft());

        //灭火器
        AddItem(3050, new Extinguisher());

        //钓竿
        FishingPole fishingRod_Shabby = new FishingPole();
        // All three rods use odds 1 and differ only in type.
        fishingRod_Shabby.type = FishingPole.Enums.Shabby;
        fishingRod_Shabby.odds = 1;
        AddItem(3051, fishingRod_Shabby);

        FishingPole fishingRod_Nice = new FishingPole();
        fishingRod_Nice.type = FishingPole.Enums.Nice;
        fishingRod_Nice.odds = 1;
        AddItem(3052, fishingRod_Nice);

        FishingPole fishingRod_Best = new FishingPole();
        fishingRod_Best.type = FishingPole.Enums.Best;
        fishingRod_Best.odds = 1;
        AddItem(3053, fishingRod_Best);
        AddItem(3163, new KeyItem3163());

        //果实
        HPFruit hpFruit = new HPFruit();
        // Each of the six stat fruits, 3054 to 3059, sets its single stat field to 6.
        hpFruit.health = 6;
        AddItem(3054, hpFruit);

        ATKFruit atkFruit = new ATKFruit();
        atkFruit.attack = 6;
        AddItem(3055, atkFruit);

        DEFFruit deffruit = new DEFFruit();
        deffruit.defence = 6;
        AddItem(3056, deffruit);

        SATKFruit satkFruit = new SATKFruit();
        satkFruit.specificAttack = 6;
        AddItem(3057, satkFruit);

        SDEFFruit sdeFruit = new SDEFFruit();
        sdeFruit.specificDefence = 6;
        AddItem(3058, sdeFruit);

        SPEFruit spFruit = new SPEFruit();
        spFruit.speed = 6;
        AddItem(3059, spFruit);

        //战千禧的果实
        GoldFruit goldFruit = new GoldFruit();
        goldFruit.goldUp = 50000;
        AddItem(3060, goldFruit);

        DiamonFruit diamonFruit = new DiamonFruit();
        diamonFruit.diamondUp = 15;
        AddItem(3061, diamonFruit);

        AddItem(3062, new TimeHourglass());
        AddItem(3063, new MagicGloves());

        //各种任务道具
        TaskItem taskChangTaiRenwu = new TaskItem();
        taskChangTaiRenwu.tType = TaskItem.TType.Goods;
        AddItem(3064, taskChangTaiRenwu);

        taskChangTaiRenwu = new TaskItem();
        taskChangTaiRenwu.tType = TaskItem.TType.CastIron;
        AddItem(3065, taskChangTaiRenwu);

        taskChangTaiRenwu = new TaskItem();
        taskChangTaiRenwu.tType = TaskItem.TType.NotePage;
        AddItem(3066, taskChangTaiRenwu);

        taskChangTaiRenwu = new TaskItem();
        taskChangTaiRenwu.tType = TaskItem.TType.ModelWeiget;
        AddItem(3067, taskChangTaiRenwu);

        taskChangTaiRenwu = new TaskItem();
        taskChangTaiRenwu.tType = TaskItem.TType.Earrings;
        AddItem(3068, taskChangTaiRenwu);

        taskChangTaiRenwu = new TaskItem();
        taskChangTaiRenwu.tType = TaskItem.TType.Shoe;
        AddItem(3069, taskChangTaiRenwu);

        //瓶
        Insecticide insecticide = new Insecticide();
        insecticide.tType = Insecticide.TType.Normal;
        AddItem(3070, insecticide);

        insecticide = new Insecticide();
        insecticide.tType = Insecticide.TType.Good;
        AddItem(3071, insecticide);

        insecticide = new Insecticide();
        insecticide.tType = Insecticide.TType.Best;
        AddItem(3072, insecticide);

        AddItem(3073, new MagicBox());

        //钻石途径礼包
        Diamond_PokemondGift diamond_PokemondGift = new Diamond_PokemondGift();
        // Starts with ids 11004 to 11010; when InstanceHolder.IsVersion2 returns true, the list is
        // cleared and refilled with 11026 to 11032, so seven ids remain either way.
        diamond_PokemondGift.pokemonId.AddRange(new int[] { 11004, 11005, 11006, 11007, 11008, 11009, 11010 });
        if (InstanceHolder.IsVersion2())
        {
            diamond_PokemondGift.pokemonId.Clear();
            diamond_PokemondGift.pokemonId.AddRange(new int[] { 11026, 11027, 11028, 11029, 11030, 11031, 11032 });
        }
        diamond_PokemondGift.Diamond = 3428;
        AddItem(3074, diamond_PokemondGift);

        Diamond_GoldGift diamond_GoldGift = new Diamond_GoldGift();
        diamond_GoldGift.Gold = 100000;
        diamond_GoldGift.Diamond = 2088;
        AddItem(3075, diamond_GoldGift);

        Diamond_ExpGift diamond_ExpGift = new Diamond_ExpGift();
        diamond_ExpGift.Diamond = 1368;
        diamond_ExpGift.Exp = 300000;
        AddItem(3076, diamond_ExpGift);

        Diamond_PropGift diamond_PropGift = new Diamond_PropGift();
        diamond_PropGift.Diamond = 708;

        // addItem entries name other items by hashId; 3124 is the last id of the super evolution
        // material loop below (3116 plus 8). Nothing here checks that these ids are registered.
        diamond_PropGift.addItem.Add(new ItemData() { hashId = 3004, amount = 1 });
        diamond_PropGift.addItem.Add(new ItemData() { hashId = 3124, amount = 45 });
        AddItem(3077, diamond_PropGift);

        Diamond_Buy diamond_Buy = new Diamond_Buy();
        diamond_Buy.Diamond = 68;
        AddItem(3078, diamond_Buy);

        diamond_Buy = new Diamond_Buy();
        diamond_Buy.Diamond = 128;
        AddItem(3079, diamond_Buy);

        diamond_Buy = new Diamond_Buy();
        diamond_Buy.Diamond = 328;
        AddItem(3080, diamond_Buy);

        AddItem(3081, new LeaveCave());

        //石头效果道具
        EffectStone stoneHp20 = new EffectStone();
        // Stones differ only in tType: ids 3082 to 3093 come in 20 and 50 pairs per stat, and 3094
        // and 3095 use ALL15 and ALL30.
        stoneHp20.tType = EffectStone.TType.HP20;
        AddItem(3082, stoneHp20);

        EffectStone stoneHp50 = new EffectStone();
        stoneHp50.tType = EffectStone.TType.HP50;
        AddItem(3083, stoneHp50);

        EffectStone stoneATK20 = new EffectStone();
        stoneATK20.tType = EffectStone.TType.ATK20;
        AddItem(3084, stoneATK20);

        EffectStone stoneAtk50 = new EffectStone();
        stoneAtk50.tType = EffectStone.TType.ATK50;
        AddItem(3085, stoneAtk50);

        EffectStone stoneDEF20 = new EffectStone();
        stoneDEF20.tType = EffectStone.TType.DEF20;
        AddItem(3086, stoneDEF20);

        EffectStone stoneDEF50 = new EffectStone();
        stoneDEF50.tType = EffectStone.TType.DEF50;
        AddItem(3087, stoneDEF50);

        EffectStone stoneSATK20 = new EffectStone();
        stoneSATK20.tType = EffectStone.TType.SATK20;
        AddItem(3088, stoneSATK20);

        EffectStone stoneSATK50 = new EffectStone();
        stoneSATK50.tType = EffectStone.TType.SATK50;
        AddItem(3089, stoneSATK50);

        EffectStone stoneSdf20 = new EffectStone();
        stoneSdf20.tType = EffectStone.TType.SDEF20;
        AddItem(3090, stoneSdf20);

        EffectStone stoneSdef50 = new EffectStone();
        stoneSdef50.tType = EffectStone.TType.SDEF50;
        AddItem(3091, stoneSdef50);

        EffectStone stoneSpf20 = new EffectStone();
        stoneSpf20.tType = EffectStone.TType.SPE20;
        AddItem(3092, stoneSpf20);

        EffectStone stoneSpf50 = new EffectStone();
        stoneSpf50.tType = EffectStone.TType.SPE50;
        AddItem(3093, stoneSpf50);

        EffectStone stoneAll15 = new EffectStone();
        stoneAll15.tType = EffectStone.TType.ALL15;
        AddItem(3094, stoneAll15);

        EffectStone stoneAll30 = new EffectStone();
        stoneAll30.tType = EffectStone.TType.ALL30;
        AddItem(3095, stoneAll30);

        //各类演艺任务道具
        TaskItem yanyiRenwu = new TaskItem();
        yanyiRenwu.tType = TaskItem.TType.Card;
        AddItem(3096, yanyiRenwu);

        yanyiRenwu = new TaskItem();
        yanyiRenwu.tType = TaskItem.TType.Rose;
        AddItem(3097, yanyiRenwu);

        yanyiRenwu = new TaskItem();
        yanyiRenwu.tType = TaskItem.TType.Widget;
        AddItem(3098, yanyiRenwu);

        AddItem(3099, new ElasticPlate());

        //新徽章包
        AddItem(3100, new Emblem());
        // 3101 sits among the emblem ids but registers a SpaceDebris.
        AddItem(3101, new SpaceDebris());
        AddItem(3102, new Emblem());
        AddItem(3103, new Emblem());
        AddItem(3162, new Emblem());
        AddItem(3176, new Emblem());

        //转换之果
        AddItem(3104, new ConversionFruit());

        //精灵喂食之果
        for (int index = 3847; index <= 3864; index++)
        {
            AddItem(index, new FeedFruit());
        }

        //一夜千金任务
        TaskItem taskTaiqiang = new TaskItem();
        taskTaiqiang.tType = TaskItem.TType.Goods2;
        AddItem(3105, taskTaiqiang);

        //贪婪之心 贪欲
        TaskItem taskTanyu = new TaskItem();
        taskTanyu.tType = TaskItem.TType.Mine;
        AddItem(3106, taskTanyu);

        //精灵进化道具
        EvoItem evoItem = new EvoItem();
        // 3161 is registered outside the loop; with the loop's 56 ids (3501 to 3556 inclusive), 57
        // EvoItem instances result.
        AddItem(3161, evoItem);
        for (int index = 3501; index <= 3556; index++)
        {
            AddItem(index, new EvoItem());
        }

        //====艾尔文的精灵组成书
        int bookId = 3108;
        // 3108 and 3109 both get an ElvesCompositionBP; bookId is simply reassigned between them.
        AddItem(bookId, new ElvesCompositionBP());

        //====格林的精灵组成书
        bookId = 3109;
        AddItem(bookId, new ElvesCompositionBP());

        // The upper bound is exclusive: 1001 to 1215 is 215 ids, and skipping 1191 leaves 214
        // skill books.
        for (int index = 1001; index < 1216; index++)//精灵技能实际技能数
        {
            if (index == 1191) continue;
            AddItem(index, new ElvesSkillBook());
        }
        // Adds 1254 to 1277, which is 24 more books.
        for (int index = 1254; index < 1278; index++)//精灵技能实际技能数
        {
            AddItem(index, new ElvesSkillBook());
        }
        //第四世代
        for (int index = 1292; index < 1352; index++)//精灵技能实际技能数
        {
            // The loop covers 1292 to 1351, which adds 60 books.
            AddItem(index, new ElvesSkillBook());
        }

        // 3125 registers the materials item once, outside the skill book ranges.
        AddItem(3125, new SkillBookMaterials());

        //金币包
        goldPackage = new GoldPackage();
        goldPackage.getGoldCount = 10000;
        AddItem(3110, goldPackage);

        goldPackage = new GoldPackage();
        goldPackage.getGoldCount = 50000;
        AddItem(3111, goldPackage);

        AddItem(3112, new ElvesCompositionBP());
        AddItem(3113, new ElvesCompositionBP());

        // 3114 and 3115 repeat the machine classes of 3033 and 3034 as separate instances.
        AddItem(3114, new LearnMachine());

        AddItem(3115, new ExpMachine());

        //====超级进化材料
        for (int i = 0; i < 9; i++)
        {
            // i runs from 0 to 8, so the nine materials take ids 3116 to 3124, each with a new
            // instance.
            SuperEvolutionMaterial item = new SuperEvolutionMaterial();

            AddItem(3116 + i, item);
        }

        //====小豆泥货币

        ItemPackage beans300 = new ItemPackage();
        // Lists 100 of id 3104, registered above with a ConversionFruit, in getItems.
        beans300.getItems.Add(new ItemData() { hashId = 3104, amount = 100 });
        AddItem(3126, beans300);

        AddItem(3127, new Fertilizer());
        // 3127 keeps the default Fertilizer type; the next three set type with an object
        // initializer before registration.
        AddItem(3128, new Fertilizer()
        {
            type = Fertilizer.Type.Humectant
        });
        AddItem(3129, new Fertilizer()
        {
            type = Fertilizer.Type.BigAndRipeFruits
        });
        AddItem(3130, new Fertilizer()
        {
            type = Fertilizer.Type.Preservative
        });

        AddItem(3131, new SpringWater());

        AddItem(3132, new FruitSeed());
        AddItem(3133, new FruitSeed() { type = FruitSeed.Type.Miracle });

        // These ids are not registered in numeric order; since dic is keyed by id, the order has
        // no effect on lookups.
        AddItem(3138, new Item3138());
        AddItem(3139, new Item3139());
        AddItem(3137, new Item3137());

        AddItem(3134, new Item3134());
        AddItem(3135, new Item3135());
        AddItem(3136, new Item3136());

        AddItem(3174, new Item3174());
        // 3175 gets its own Item3136 instance, separate from the one at 3136 and bound to the
        // database record for 3175.
        AddItem(3175, new Item3136());

        AddItem(3601, new RigidFruit());
        AddItem(3602, new MiracleFruit());
    }

    /// <summary>
    /// Checks run in order: an id with no database record is logged and left out, so GetItem later
    /// returns null for it; a repeated id is logged and the first instance kept. Only then is the
    /// record attached and the item stored.
    /// </summary>
    private void AddItem(int itemId, Item item)
    {
        ItemDataInDB data = dataMgr.GetData(itemId);
        if (data == null)
        {
            Debug.LogWarning("[Error] 創建物品失敗, itemId = " + itemId);
            return;
        }
        if (dic.ContainsKey(itemId))
        {
            Debug.LogWarning("[Error] 重複創建物品, itemId = " + itemId);
            return;
        }
        item.database = data;
        dic.Add(itemId, item);
    }

    //通过物品id获取物品
    public Item GetItem(int itemId)
    {
        // Unknown ids, including those AddItem rejected, give null rather than an exception.
        if (dic.ContainsKey(itemId))
        {
            return dic[itemId];
        }
        return null;
    }

    //通过物品id获取物品
    public Item GetItem<T>(int itemId) where T : Item
    {
        // Returns null both when the id is unknown and when its item is not a T; the declared
        // return type is still Item, so callers cast again to reach T members.
        return GetItem(itemId) as T;
    }

    /// <summary>
    /// Collects each registered item that is a T or derives from one; the order follows dictionary
    /// enumeration, which need not match registration order. The list is empty when nothing
    /// matches.
    /// </summary>
    public List<T> GetItems<T>() where T : Item
    {
        List<T> ret = new List<T>();

        foreach (KeyValuePair<int, Item> pair in dic)
        {
            T item = pair.Value as T;

            if (item != null)
            {
                ret.Add(item);
            }
        }

        return ret;
    }

    /// <summary>
    /// The result lines up with iList index for index, because an id with no item puts an empty
    /// string in its slot. If 9999 has no item, [3005, 9999] gives the icon of 3005 and then an
    /// empty string.
    /// </summary>
    public List<string> GetItemIconAssetNames(List<ItemData> iList)
    {
        List<string> iconList = new List<string>();

        for (int i = 0, j = iList.Count; i < j; i++)
        {
            int itemId = iList[i].hashId;
            Item item = GetItem(itemId);
            if (item != null)
            {
                iconList.Add(item.database.icon);
            }
            else
            {
                iconList.Add(string.Empty);
            }
        }

        return iconList;
    }

    /// <summary>
    /// True only means that an item exists for the id; whether its effect took hold is left to the
    /// item's own ApplyUsingInBattle.
    /// </summary>
    public bool ApplyUsingInBattle(int itemId, BattlePkm bp)
    {
        Item item = GetItem(itemId);
        if (item != null)
        {
            item.ApplyUsingInBattle(bp);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Same as the BattlePkm overload, for LBattlePkm targets.
    /// </summary>
    public bool ApplyUsingInBattle(int itemId, LBattlePkm bp)
    {
        Item item = GetItem(itemId);
        if (item != null)
        {
            item.ApplyUsingInBattle(bp);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Static lists that group ids by effect; 3609 and 3616, the ResurrectionPkm entries, are
    /// counted as HP items here.
    /// </summary>
    public static List<int> AddHpItem = new List<int> { 3005, 3006, 3007, 3008, 3609, 3616 };
    public static List<int> AddPPItem = new List<int> { 3009, 3010, 3011 };
    /// <summary>
    /// Holds all six RemoveAbnormal ids, 3012 to 3017, including the None and All variants.
    /// </summary>
    public static List<int> removeAbnormalItem = new List<int> { 3012, 3013, 3014, 3015, 3016, 3017 };
}
