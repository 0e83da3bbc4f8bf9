public enum NPCType
{
    Undefined = -1,
    /// <summary>
    /// 小刚
    /// </summary>
    Rival = 0,
    Sister = 1,
    Doctor = 2,
    Assistant = 3,
    Chased = 4,
    /// <summary>
    /// 阿拓
    /// </summary>
    WoodMan = 5,
    WaterMan = 6,
    WindMan = 7,
    FireMan = 8,
    /// <summary>
    /// 老人
    /// </summary>
    OldMan = 12,
    /// <summary>
    /// 啊亮
    /// </summary>
    LittleGirl = 13,
    LittleBoy = 14,
    CountryGirl = 15,
    Farmer = 16,
    VillainMan = 17,
    VillainWomanA = 18,
    VillainWomanB = 19,
    /// <summary>
    /// 阿逑
    /// </summary>
    BlueBoy = 20,
    /// <summary>
    /// 厨师
    /// </summary>
    Cook = 21,
    /// <summary>
    /// 路遇君王
    /// </summary>
    Regal = 22,
    /// <summary>
    /// 凯力欧斯
    /// </summary>
    VillainHead = 23,
    GoldGirl = 24,
    /// <summary>
    /// 波菲大婶
    /// </summary>
    OldWoman = 25,
    /// <summary>
    /// 芭芭拉
    /// </summary>
    RedGirl = 26,
    /// <summary>
    /// 沐刚治
    /// </summary>
    GreenBoy = 27,
    Youth = 28,
    PurpleWoman = 29,
    NGirl0 = 30,
    NMan0 = 31,
    /// <summary>
    /// 吴爷爷
    /// </summary>
    NOldMan0 = 32,
    NWoman0 = 33,
    /// <summary>
    /// 爱丽斯
    /// </summary>
    NWoman1 = 34,
    /// <summary>
    /// 捣蛋鬼
    /// </summary>
    MachineMan = 35,
    OldWoman1 = 36,
    /// <summary>
    /// 拉托利
    /// </summary>
    Security = 37,
    ThunderMan = 38,
    /// <summary>
    /// 阿拉伯大叔
    /// </summary>
    ArabUncle = 39,
    /// <summary>
    /// 阿拉伯女子
    /// </summary>
    ArabWoman = 40,
    /// <summary>
    /// 沙漠骆驼
    /// </summary>
    Camel = 41,
    /// <summary>
    /// 猛男
    /// </summary>
    SoilMan = 42,
    /// <summary>
    /// 杜鲁虎
    /// </summary>
    TravelMan = 43,
    /// <summary>
    /// 大势至
    /// </summary>
    TravelShopMan = 44,
    /// <summary>
    /// 向天歌
    /// </summary>
    TreeMan = 45,
    /// <summary>
    /// 小沐
    /// </summary>
    TreeGirl = 46,
    /// <summary>
    /// 汀兰
    /// </summary>
    Nurse = 47,
    Narrator = 48,
    Salesman = 49,
    Champion = 50,
    /// <summary>
    /// 洛根
    /// </summary>
    FightMan = 51,
    /// <summary>
    /// 暗黑战士
    /// </summary>
    DarkMan = 52,
    /// <summary>
    /// 那特
    /// </summary>
    Combatman = 53,
    /// <summary>
    /// 爱莉
    /// </summary>
    Combatwoman = 54,
    /// <summary>
    /// 藤佐利
    /// </summary>
    SwimMan = 55,
    PNMoom = 56,
    PNSun = 57,
    PNSun1 = 58,                //  机械山火焰大门的NPC（棉绒）
    Door = 59,
    /// <summary>
    /// 新麦琪
    /// </summary>
    TrainMan = 60,
    SwimBoy = 61,
    SwimGril = 62,
    KingCombat = 63,     //  战斗之王（新）洛根
    KingFire = 64,           //  火之王（新）无效
    KingStee = 65,          //  钢之王 （新）那特
    KingWater = 66,       //  水之王 （新）托德
    Guang1 = 67,       //  光头  （新）
    Guang2 = 68,         //  壮汉 （新）
}
