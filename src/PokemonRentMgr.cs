/*
 * Runs the network side of monster renting and player spaces. Each public request method builds
 * success, failure and connection-error callbacks, hands them to NetVerUtil, and on success loads
 * a rent panel through GameUIControl and passes it the raw reply text. RogerThatServerReqMessage
 * answers another player's request for this player's space by packing profile data from
 * DataManager.I.currData into bytes and sending them back. The private helpers turn that game data
 * into comma- and '#'-separated strings. The friend and system assist lookups chain together, with
 * a "0" friend reply after a click falling through to the system lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ProtoProvider;

/// <summary>
/// 租借管理类
/// </summary>
public class PokemonRentMgr
{
    /// <summary>
    /// Created lazily on the first Instance access and then reused for every later call.
    /// </summary>
    private static PokemonRentMgr m_Instance;
    /// <summary>
    /// Refreshed from LoadSceneManager at the start of each incoming request; values below 2 select
    /// the short reply.
    /// </summary>
    private int m_CurrentScene = 0;

    public PokemonRentMgr()
    {
    }

    public static PokemonRentMgr Instance
    {
        get
        {
            if (m_Instance == null)
                m_Instance = new PokemonRentMgr();
            return m_Instance;
        }
    }

    /// <summary>
    /// 打开自己的托管精灵 (参战精灵)
    /// </summary>
    public void OpenSelfAssistPkm()
    {
        // The raw reply string is passed unchanged to the rent panel once it has loaded; the money
        // panel is shown only if one already exists.
        Action<string> onSuccessAction = delegate(string str)
        {
            //把数据 传入 租借面板中
            GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_PokemonRent, delegate(GameObject gu)
            {
                gu.GetComponent<Panel_PokemonRent>().GetDataFromServer(str);
                if (UISingleton<Panel_Money>.Instance != null)
                {
                    UISingleton<Panel_Money>.Instance.Show(true);  
                }
            });
        };

        Action<int> onFailAction = delegate(int pos)
        {

        };

        Action connectErrAction = delegate()
        {

        };

        // The wait spinner is started before the request is sent.
        Panel_NetWait.Instance.StartRotate("", null);
        NetVerUtil.Instance.ReqToGetSelfPkm(onSuccessAction, onFailAction, connectErrAction);

    }

    /// <summary>
    /// 查看他人的个性空间
    /// </summary>
	public void ToViewOtherSpace(string userID, bool fromFriend = false)
    {
        Action<string[]> onSuccessAction = delegate(string[] str)
        {
            //加载界面
            GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_PokemonRent, delegate(GameObject gu)
            {
                // Set inside the load callback, so the flag is raised only once the panel actually
                // exists.
                DataManager.I.currData.isOpenOtherSpace = true;//打开了他人的个性空间
                gu.GetComponent<Panel_PokemonRent>().ViewOtherPlayerInfo(str, fromFriend);
                // NGUI draws panels with higher depth on top, so depth 45 places this panel above
                // any lower-depth panels.
                gu.GetComponentInChildren<UIPanel>().depth = 45;
                if (UISingleton<Panel_Money>.Instance != null)
                {
                    UISingleton<Panel_Money>.Instance.Show(true);
                }
            });
        };
        Action<int> onFailAction = delegate(int pos)
        {
            string strTip = ConnectTips.Instance.GetErrorInfo(25);
            // Failure position 9 swaps the generic error info 25 text for the localized k2120
            // message; every other position keeps the generic text.
            if (pos == 9)
            {
                strTip = Localization.Get("k2120");
            }
            UITipsShow( strTip, delegate 
            {

            });
        };
        Action connectErrAction = delegate()
        {

        };

        // userID selects whose space is requested, while fromFriend is only passed on to the
        // panel.
        NetVerUtil.Instance.ReqViewOtherSpace(onSuccessAction, onFailAction, connectErrAction, userID);
    }
    /// <summary>
    /// 服务器请求指令返回(callBack)
    /// </summary>
    /// <param name="byteData"></param>
    public void RogerThatServerReqMessage(byte[] byteData)
    {
        m_CurrentScene = LoadSceneManager.Instance.currSChange;
        ByteTool.PrintBytesValueD(byteData);
        int readidx = 0;
        // The request is split with the format "i8iss"; only element 1, cast to an unsigned 64-bit
        // handle, and element 3, the requester's id as text, are used below.
        List<object> list = ByteTool.SplitData(ref readidx, "i8iss", byteData);
        // Below scene 2, a short reply with code 6 carries only the requester id and the handle;
        // otherwise the full profile is sent with code 5.
        if (m_CurrentScene < 2)
        {
            Action action = delegate { };
            // The format letters line up one by one with the arguments: 6, the requester id and
            // the handle.
            byte[] sendTmpData = ByteTool.CombinData("is8", 6, list[3].ToString(), (ulong)list[1]);
            NetVerUtil.Instance.ReturnReqViewOtherSpace(action, sendTmpData);
            //回复租借请求
        }
        else
        {
            GameData currData = DataManager.I.currData;
            string playerName = currData.playerName;

            string pIdStr = currData.playerId.ToString();
            // A stored player id of 0 falls back to the id that NetVerUtil holds.
            if (pIdStr == "0")
            {
                pIdStr = NetVerUtil.Instance.playerId.ToString();
            }

            string playIcons = "";
            // The head icon is the last three characters of an icon name. It uses the first team
            // member's icon when the rent icon has never been set; otherwise it uses the stored
            // rent icon, falling back to the first member's icon when that is empty. An icon name
            // ending in "025" gives headIcon 25; Convert.ToInt32 throws if those characters are
            // not digits.
            if (currData.isFirstSetPokemonRentIcon)
            {
                playIcons = currData.pokemons[0].GetDatabase().icon;
                playIcons = playIcons.Substring(playIcons.Length - 3, 3);
            }
            else
            {
                playIcons = currData.pokemonRentIcon;
                if (playIcons == string.Empty)
                {
                    playIcons = currData.pokemons[0].GetDatabase().icon;
                    playIcons = playIcons.Substring(playIcons.Length - 3, 3);
                }
                // Taking the last three characters of a string that already has exactly three
                // leaves it unchanged.
                playIcons = playIcons.Substring(playIcons.Length - 3, 3);
            }

            int headIcon = Convert.ToInt32(playIcons);
            string hourStr = currData.playHourCount.ToString();
            string minuteStr = currData.playMinuteCount.ToString();

            // Hours and minutes are zero-padded to two digits, so 5 hours 7 minutes become
            // "05:07", while 100 hours stay "100".
            if (currData.playHourCount < 10)
                hourStr = string.Format("0{0}", hourStr);
            if (currData.playMinuteCount < 10)
                minuteStr = string.Format("0{0}", minuteStr);
            string playTime = string.Format("{0}:{1}", hourStr, minuteStr);

            // "Empty" is sent when no rent monster is set; GetOtherPkmInfo itself returns an empty
            // string if the rent monster is not in the team.
            string otherInfo = "Empty";
            if (currData.pkmRent != null)
            {
                otherInfo = GetOtherPkmInfo(currData, currData.pkmRent);
            }

            string timeOnAdventure = currData.logBeginPlayGameTime;//冒险时间
            string onlyPkmInfo = GetPkmInfo(currData);//拥有的精灵信息
            string badgeId = GetBadgeId(currData);//徽章Id
            string animalId = GetAnimalId(currData);//神兽Id

            //这里返回回去需要的东西应该是和租借那边请求到的东西是一样的
            string reqPlayerId = list[3].ToString();
            ulong handId = (ulong)list[1];
            Debug.Log("reqPlayerId = " + reqPlayerId + " userID =" + pIdStr);
            Debug.Log("玩家名字：" + playerName + "\n" + "玩家ID：" + pIdStr + "\n"+"头像:"+ headIcon +"\n" + "游戏时间：" + playTime + "\n" + "冒险时间：" + timeOnAdventure + "\n" + "所擁有的精靈信息：" + onlyPkmInfo + "\n" + "神兽：" + animalId + "\n" + "徽章：" + badgeId + "\n" + "助战精灵：" + otherInfo + "\n" + "处理ID ："+handId);
            
            // Twelve format letters match the twelve arguments in order, starting with code 5 and
            // ending with the handle, so adding or moving a field means changing both.
            byte[] sendData = ByteTool.CombinData("isssissssss8", 5, reqPlayerId, playerName, pIdStr, headIcon, playTime, timeOnAdventure, onlyPkmInfo, animalId, badgeId, otherInfo,handId);
            Action action = delegate { };
            NetVerUtil.Instance.ReturnReqViewOtherSpace(action, sendData);
        }
    }

    /// <summary>
    /// 获取助战精灵的信息 从1728(只有好友有)
    /// </summary>
	public void GetPushAssistPkmInfoForFriends(Action closeAction, bool isClick = true, Action assistPkm = null)
    {
        // SortLevel reads the first team member before the request is sent, so the team must not
        // be empty.
        int maxlv = SortLevel();
        Action<string> onSuccessAction = delegate(string str)
        {
            // A "0" reply after a click moves on to the system lookup with the same callbacks; any
            // other reply opens the other-player panel and passes it the text.
            if (str == "0" && isClick)
            {
                GetSystemsAssistPkmInfo(closeAction, assistPkm);
            }
            else
            {
                GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_PokemonRentOtherPlayer, delegate(GameObject go)
                {
                    UISingleton<Panel_Money>.Instance.Show(true);
                    //设置为获取玩家的状态
                    DataManager.I.currData.isSystemPkmRent = false;
                    Panel_PokemonRentOtherPlayer.Instance.closeAction = closeAction;
                    Panel_PokemonRentOtherPlayer.Instance.GetFriendInfoFromServer(str);
                    Panel_PokemonRentOtherPlayer.Instance.UpdatePanel(1);
                });
            }
        };

        Action<int> onFailAction = delegate (int pos)
        {
            
        };

        Action connectErrAction = delegate ()
        {

        };
        // Request kind 2 is used here, and kind 3 is used by GetSystemsAssistPkmInfo; both send
        // the highest team level.
        NetVerUtil.Instance.ReqGetPkmInfoForFriends(onSuccessAction, onFailAction, connectErrAction, 2, maxlv);
    }

    /// <summary>
    /// 获取助战精灵的信息 从1729
    /// </summary>
	public void GetSystemsAssistPkmInfo(Action closeAction, Action assistPkm = null)
    {
        int maxlv = SortLevel();
        Action<string> onSuccessAction = delegate(string str)
        {
            if (str == "0")
            {
                //如果接受到的消息是0 那么就代表是没有获取到 那么就进入下一个流程中 适配人物的控制
                if (assistPkm != null)
                    assistPkm();
            }
            else
            {
                // Unlike the friend path, this one clears isClickFriendBtn and sets
                // isSystemPkmRent to true before handing over the reply.
                GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_PokemonRentOtherPlayer, delegate(GameObject go)
                {
                    Panel_PokemonRentOtherPlayer.Instance.isClickFriendBtn = false;
                    DataManager.I.currData.isSystemPkmRent = true;
                    UISingleton<Panel_Money>.Instance.Show(true);
                    Panel_PokemonRentOtherPlayer.Instance.closeAction = closeAction;
                    Panel_PokemonRentOtherPlayer.Instance.GetSystemInfoFromServer(str);
                    Panel_PokemonRentOtherPlayer.Instance.UpdatePanel(1);
                });
            }
        };

        Action<int> onFailAction = delegate (int pos)
        {

        };

        Action connectErrAction = delegate ()
        {

        };
        NetVerUtil.Instance.ReqGetPkmInfoForFriends(onSuccessAction, onFailAction, connectErrAction, 3, maxlv);
    }

    /// <summary>
    /// 上传助战精灵到服务器
    /// </summary>
	public void UpLoadAssistPkmToServer(Action<string> action = null)
    {
        // Read once when the upload starts; the callback below builds its string from this same
        // object.
        PokemonData rentPkm = DataManager.I.currData.pkmRent;
        //租借成功
        Action onSuccessAction = delegate() { };
        //租借失败
        Action<string> onFailAction = delegate(string str)
        {
            // The reply text is the user id: it is stored as an int and becomes the first field of
            // the packed string, and Convert.ToInt32 throws if the text is not numeric.
            DataManager.I.currData.isHasUserID = true;
            DataManager.I.currData.userId = Convert.ToInt32(str);//保存下来
            //userId  id  lv exp fExp temper skillid abilityValue(num)#strugling1*6#individual(num)*6
            
            string combainStr = str + "," + rentPkm.hashId + "," + rentPkm.lv
                + "," + rentPkm.GetExp() + "," + rentPkm.fExp + "," + rentPkm.temper + ","
                + CombinSkillId(rentPkm.skillEquiped.Count,rentPkm.skillEquiped) + "," + CombinAbility(6,rentPkm.GetAbility()) + ","
                + CombinValue(rentPkm.struggling)+","+CombinValue(rentPkm.individual);
            // The packed string goes out only when a callback was given; commas separate the
            // fields, and '#' separates the skill, ability, struggling and individual values
            // inside each field.
            if (action != null)
            {
                action(combainStr);
            }
        };
        NetVerUtil.Instance.UpLoadPkmToServer(onFailAction, null, onSuccessAction, rentPkm);
    }

    #region 界面显示tips
    /// <summary>
    /// If the confirmation box is not loaded yet, it is loaded first and shown from the load
    /// callback; otherwise it is shown at once.
    /// </summary>
    private void UITipsShow(string strInfo, Action confirm)
    {
        if (UISingleton<UIConfirmationBox>.Instance == null)
        {
            GameUIControl.Instance.LoadUINP(GameUIType.pnl_confirmation,
            (GameObject g) => { UISingleton<UIConfirmationBox>.Instance.Show(strInfo, confirm); });
        }
        else
        {
            UISingleton<UIConfirmationBox>.Instance.Show(strInfo, confirm);
        }
    }

    /// <summary>
    /// Same as the overload above, with the cancel callback passed through as well.
    /// </summary>
    private void UITipsShow(string strInfo, Action confirm, Action cancel)
    {
        if (UISingleton<UIConfirmationBox>.Instance == null)
        {
            GameUIControl.Instance.LoadUINP(GameUIType.pnl_confirmation,
            (GameObject g) => { UISingleton<UIConfirmationBox>.Instance.Show(strInfo, confirm, cancel); });
        }
        else
        {
            UISingleton<UIConfirmationBox>.Instance.Show(strInfo, confirm, cancel);
        }
    }
    #endregion

    #region 数据处理区域。

    /// <summary>
    /// 获得玩家的一般信息 如 拥有的精灵信息 每次请求都会变的 --
    /// </summary>
    /// <returns></returns>
    private string GetPkmInfo(GameData gameData)
    {
        var playerPkms = gameData.pokemons;
        List<string> otherStr = new List<string>();
        string combainValue = "";

        // Each team member becomes "hashId,hp,lv" and members are joined with '#', so two members
        // give something like "11,30,5#12,0,9"; an empty team yields an empty string.
        for (int i = 0; i < playerPkms.Count; i++)
        {
            string idlist = "";
            idlist = playerPkms[i].hashId+","+playerPkms[i].hp+","+playerPkms[i].lv;
            otherStr.Add(idlist);
        }
        for (int i = 0; i < otherStr.Count; i++)
        {
            if (combainValue == "")
            {
                combainValue = otherStr[i];
            }
            else
            {
                combainValue = combainValue + "#" + otherStr[i];
            }
        }
        //精灵id，精灵等级，精灵进化阶段
        return combainValue;
    }

    /// <summary>
    /// 获得助战精灵的数据 如 等级 头像
    /// </summary>
    /// <returns></returns>
    private string GetOtherPkmInfo(GameData gameData, PokemonData pkmRent)
    {
        var playerPkms = gameData.pokemons;
        string otherStr = "";
        for (int i = 0; i < playerPkms.Count; i++)
        {
            // When the rent monster's hashId matches a team member, the text is
            // "hashId,hp,lv,icon" using that member's hp and level; with duplicate hashIds the
            // last match wins, and no match gives an empty string.
            if(playerPkms[i].hashId == pkmRent.hashId)//查询对应的精灵是否存在
            {
                Debug.Log("出租精灵的头像   ==========" + pkmRent.GetDatabase().icon);
                otherStr = playerPkms[i].hashId+","+playerPkms[i].hp+","+playerPkms[i].lv+ "," + pkmRent.GetDatabase().icon;
            }
        }
        return otherStr;
    }

    /// <summary>
    /// 打包的时候  
    /// 精灵id + “，” + 精灵等级 +“,”+ 精灵进化阶段以为天界之两被 + 排序 + 神兽id
    /// 神兽为至宝的时候需要头像
    /// 头像 + 神兽   "000,101"
    /// </summary>
    /// <returns></returns>
    private string GetBadgeId(GameData gameData)
    {
        // Loop bound; it must stay equal to the length of the array below.
        int num = 9;
        // Every item id here that the player holds at least one of is appended in array order,
        // comma separated; holding none gives an empty string.
        int[] badgeId = new int[9] {3029,3030,3031,3032,3100,3102,3103,3162,3176 };
        
        string badgeStr = string.Empty;
        for (int i = 0; i < num; i++)
        {//检查是否拥有对应的徽章
            if (gameData.GetItemAmount(badgeId[i], false) > 0)
            {
                badgeStr = SplicingStr(badgeStr, badgeId[i].ToString());
            }
        }
        return badgeStr;
    }

    /// <summary>
    /// 打包的时候
    /// 精灵id + “，” + 精灵等级 +“,”+ 精灵进化阶段+“,”+(神兽id)(头像id加神兽id) 以为天界之两被 +排序
    /// 返回出去的时候 神兽为至宝的时候需要 
    /// 头像id+神兽id+"000,101"
    /// </summary>
    /// <returns></returns>
    private string GetAnimalId(GameData gameData)
    {
        // Entry i pairs with the i-th flag added below, so both lists must keep the same order and
        // length.
        int[] animalId = new int[] { 10073, 10070, 10071, 10072, 10089, 10108, 10127,10178 };
        string animalStr = string.Empty;
        List<bool> curAnimalState = new List<bool>();
        curAnimalState.Add(gameData.isChallangeWoodCelestialMonster);
        curAnimalState.Add(gameData.isChallangeWaterCelestialMonster);
        curAnimalState.Add(gameData.isChallangeWindCelestialMonster);
        curAnimalState.Add(gameData.isChallangeFireCelestialMonster);
        curAnimalState.Add(gameData.isChallangeMachineCelestialMonster);
        curAnimalState.Add(gameData.isChallangeThunderCelestialMonster);
        curAnimalState.Add(gameData.isChallangeSoilCelestialMonster);
        curAnimalState.Add(gameData.isChallangeWrestleCelestialMonster);
        // If only the first and third flags are set, the result is "10073,10071".
        for (int i = 0; i < curAnimalState.Count; i++)
        {
            if (curAnimalState[i])
            {
                animalStr = SplicingStr(animalStr, animalId[i].ToString());
            }
        }
        return animalStr;
    }
    /// <summary>
    /// 逗号+动态的数据
    /// string strCombain = “,” + targetStr
    /// 可进行相应的扩展
    /// 
    /// </summary>
    /// <param name="strCombain"></param>
    /// <param name="targetStr"></param>
    /// <returns></returns>
    private string SplicingStr(string strCombain, string targetStr, string splicingFlag = ",")
    {
        // ("", "3029") gives "3029" and ("3029", "3030") gives "3029,3030"; the separator is added
        // only once the string is non-empty.
        if (strCombain != string.Empty)
        {
            strCombain = strCombain + splicingFlag + targetStr;
        }
        else
        {
            strCombain = targetStr;
        }
        return strCombain;
    }

    /// <summary>
    /// （弃用函数）
    /// </summary>
    /// <param name="strArr"></param>
    private void LoadRentPkmPanel(string[] strArr)
    {
        if (strArr == null)
            return;
        
    }

    /// <summary>
    /// 获取玩家目前所拥有的精灵的最高等级
    /// </summary>
    /// <returns></returns>
	private int SortLevel()
    {
        // The value starts from the first member's level, so the team must not be empty; the
        // initial 1 is always overwritten, and ties leave the value unchanged.
        int maxLv = 1;
        List<PokemonData> allList = DataManager.I.currData.pokemons;
        maxLv = allList[0].lv;
        for (int i = 0; i < allList.Count; i++)
        {
            if (allList[i].lv >= maxLv)
            {
                maxLv = allList[i].lv;
            }
        }
        return maxLv;
    }

    /// <summary>
    /// 字符串分割
    /// </summary>
    /// <param name="strData"></param>
    /// <returns></returns>
    public string[] CombainToArr(string strData)
    {
        // Commas split the text and empty pieces are dropped, so "a,,b," gives two entries.
        return strData.Split(new char[1] { ',' }, StringSplitOptions.RemoveEmptyEntries);
    }

    /// <summary>
    /// 将精灵数据库转成一个string数组,用来发送给服务器
    /// </summary>
    /// <param name="pkrd">精灵租借的数据库</param>
    /// <returns></returns>
    private string[] CombinData(PokemonRentDB pkrd)
    {
        // Fixed ten-slot order, from the user id through the individual values.
        string[] combainInfo = new string[10];
        combainInfo[0] = pkrd.userId.ToString();
        combainInfo[1] = pkrd.elvesId.ToString();
        combainInfo[2] = pkrd.elvesLevel.ToString();
        combainInfo[3] = pkrd.currentExp.ToString();
        combainInfo[4] = pkrd.intimacyExp.ToString();
        combainInfo[5] = pkrd.elvesCharacter.ToString();
        combainInfo[6] = pkrd.skills;
        combainInfo[7] = pkrd.abilityValues;
        combainInfo[8] = pkrd.effortValues;
        combainInfo[9] = pkrd.individualValues;
        return combainInfo;
    }

    /// <summary>
    /// 打包上传技能数据
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private string CombinSkillId(int num,List<SkillData> param)
    {
        var str = string.Empty;
        // Joins the first num skill hashIds with '#' and no trailing separator, so hashes 11, 12
        // and 13 give "11#12#13"; num 0 gives "", and num larger than the list throws.
        for (int i = 0; i < num; i++)
        {
            if (i == num-1)
            {
                str += param[i].hashId;
            }
            else
            {
                str = str + param[i].hashId+"#";
            }
        }
        return str;
    }
    /// <summary>
    /// 打包上传能力值(6)
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private string CombinAbility(int num,PokemonAbility param)
    {
        var str = string.Empty;
        // Uses the same joining for ability parameters 0 to num-1; the upload passes 6.
        for (int i = 0; i < num; i++)
        {
            if (i == num - 1)
            {
                str += param.GetAbilityParam(i);
            }
            else
            {
                str = str + param.GetAbilityParam(i) + "#";
            }
        }
        return str;
    }
    /// <summary>
    /// 打包个体值6/努力值
    /// </summary>
    /// <param name="param"></param>
    /// <returns></returns>
    private string CombinValue(PokemonAbility param)
    {
        // Always six values, in the order health, attack, defence, specific attack, specific
        // defence and speed.
        return param.health.ToString()+"#"+ param.attack.ToString() + "#" + param.defence.ToString() + "#" + 
            param.specificAttack.ToString() + "#" + param.specificDefence.ToString() + "#" + param.speed.ToString();
    }
    #endregion
}
