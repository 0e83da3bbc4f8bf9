/*
 * Keeps a persistent session object that holds the player's online state and sends friend,
 * assist-Pokémon, save-upload and profile requests through RemoteCommunicationMar. Most request
 * methods pack their arguments with ByteTool, start the Panel_NetWait spinner, and handle the
 * reply in a callback. That callback stops the spinner, skips a null reply, reads a leading status
 * field, and calls the failure callback for a nonzero status or the success callback with the
 * decoded fields. The Instance getter creates the object on first use and keeps it across scene
 * loads. Friend lists are written into the shared friendshiti lists, and the summary counts are
 * read from DataManager.I.currData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ProtoBuf;

public class NetVerUtil : MonoBehaviour
{
    /// <summary>
    /// Backing field for Instance. It is filled lazily by the getter rather than taken from a scene
    /// object.
    /// </summary>
    private static NetVerUtil                                m_Instance;
    [HideInInspector] public int                             playerId;

    public object currentData { get; set; }
    [HideInInspector]
    public SaveInfoModel serverSaveModel;
    [HideInInspector]
    public SaveInfoModel localSaveModel;
    [HideInInspector]
    public SaveInfoModel saveInfoModel       = new SaveInfoModel();
    [HideInInspector]
    public SaveInfoModel serverInfoModel     = new SaveInfoModel(); 

    /// <summary>
    /// Emptied and set to null in OnDestroy, so code reaching it after the object is destroyed sees
    /// null.
    /// </summary>
    [HideInInspector] public Dictionary<string, bool> shieldDic = new Dictionary<string, bool>();
    [HideInInspector]public List<string> shieldNotFriendChatIDList = new List<string>();

    [HideInInspector]
    public bool                            isNewGame;      //是否产生新存档
    [HideInInspector]
    public bool                            isDataDel;      //远程存档是否已删除

    /// <summary>
    /// Overwritten by GetFriendData from the friend-list reply, in both the no-friends and
    /// has-friends branches.
    /// </summary>
    public string userId = string.Empty;

    [HideInInspector]
    public uint currLineNum;

    [HideInInspector]
    public uint maxLineNum;

    [HideInInspector]
    public List<byte[]> dataArr = new List<byte[]>();            //拿取的所有文件额二进制值

    public List<ChatSave> csList = new List<ChatSave>();         //好友聊天消息列表

    [HideInInspector]
    public bool isHasGame;                                       //是否拥有远程存档

    //好友界面，“我的通讯录”3个红圈提示显示与否
    public List<bool> tipsCircleShowList = new List<bool>(){false,false,false};

    [SerializeField]
    public bool isSendInfoToServer;

    private RemoteCommunicationMar rmMar;

    /// <summary>
    /// rmMar is taken from RemoteCommunicationMar.Instance when AddComponent builds this component
    /// and is not refreshed later.
    /// </summary>
    private NetVerUtil() 
    {
        rmMar = RemoteCommunicationMar.Instance;
    }

    public static NetVerUtil Instance
    {
        get
        {
            // First access creates a GameObject named NetVerUtil, attaches this component and
            // marks it DontDestroyOnLoad, so one object persists across scene changes; later
            // accesses return that same object.
            if (m_Instance == null)
            {
                GameObject obj = new GameObject("NetVerUtil");
                m_Instance = obj.AddComponent<NetVerUtil>();
                DontDestroyOnLoad(obj);
            }
            return m_Instance;
        }
    }

    /// <summary>
    /// 增加好友
    /// </summary>
    /// <param name="successAction">成功回调</param>
    /// <param name="failureAction">失败回调</param>
    /// <param name="action">执行多个指定任务</param>
    /// <param name="assistUserId">协助宝可梦的好友ID</param>
    public void AddFriendAfterAssist(Action<string> successAction,
                                        Action<int> failureAction,
                                        Action action,
                                        string assistUserId)
    {
        // The payload is the friendRequest operation followed by the helper's user id.
        byte[] bArr = ByteTool.CombinData("is", Friendenum.friendRequest, assistUserId);
        Panel_NetWait.Instance.StartRotate();
        RemoteCommunicationMar.Instance.SendGameLogicMsg(bArr, GL_DAT_TYPE.DT_FRIENDS, (byte[] data) =>
        {
            Panel_NetWait.Instance.StopRotate();
            // A null reply only stops the spinner, and neither callback runs.
            if (data != null)
            {
                int pos = 0;
                List<object> objList = ByteTool.SplitData(ref pos, "4s", data);
                print(objList[1].ToString());
                // Success means the reply's string field equals "true", and that same string is
                // what successAction receives. Any other value passes the first field, converted
                // to int, to failureAction.
                if (objList[1].ToString() == "true")
                {
                    if (successAction != null)
                    {
                        successAction(objList[1].ToString());
                    }
                }
                else 
                {
                    if (failureAction != null)
                    {
                        failureAction(Convert.ToInt32(objList[0]));
                    }
                }
            }
        });
    }

    /// <summary>
    /// 发送数据到服务器
    /// </summary>
    /// <param name="glDatType"></param>
    /// <param name="operateType"></param>
    /// <param name="successAction"></param>
    /// <param name="failureAction"></param>
    /// <param name="action"></param>
    /// <param name="param"></param>
    public void SendDataToServer(GL_DAT_TYPE glDatType, int operateType, Action<string> successAction,
                                                                        Action<int> failureAction,
                                                                        Action action,
                                                                        params object[] param)
    {
        // The payload text depends on the channel. DT_ASSISTINPKM joins the params with commas and
        // no trailing comma, e.g. (12, "ab", 3) gives "12,ab,3". DT_ULSAVE serializes the whole
        // param array. Any other type sends an empty payload.
        string strAllByte = string.Empty;
        if (glDatType == GL_DAT_TYPE.DT_ASSISTINPKM)
        {                
            for (int i = 0; i < param.Length; i++)
            {
                if (i == param.Length - 1)
                {
                    strAllByte += param[i].ToString();
                }
                else
                {
                    strAllByte = strAllByte + param[i].ToString() + ",";
                }
            }
        }
        else if (glDatType == GL_DAT_TYPE.DT_ULSAVE)
        {
            strAllByte = JCUtils.SerializeNotEncrypt(param);
        }

        byte[] strAllByteArr = System.Text.Encoding.UTF8.GetBytes(strAllByte);
        if (glDatType == GL_DAT_TYPE.DT_ULSAVE)
        {
            // Only save uploads are LZMA-compressed, and only after UTF-8 encoding.
            strAllByteArr = ProjFileManager.CompressFileLZMAMemory(strAllByteArr);
        }

        int sendTypeNum = operateType;
        // The buffer holds 4 bytes for the operate type plus 4 more and the payload for the byte
        // block PushBytesToByteArr writes. For example, a 10-byte payload gives 18.
        int fullLen = 4 + (4 + strAllByteArr.Length);
        byte[] sendBuf = new byte[fullLen];
        // The push returns the next write offset, and that offset is reused as the start of the
        // byte block.
        sendTypeNum = ByteTool.PushInt32ToByteArr(sendBuf, 0, sendTypeNum);
        ByteTool.PushBytesToByteArr(sendBuf, sendTypeNum, strAllByteArr, strAllByteArr.Length);
        Panel_NetWait.Instance.StartRotate();
        rmMar.SendGameLogicMsg(sendBuf, glDatType, (byte[] dataArr) =>{
            Panel_NetWait.Instance.StopRotate();
            if (dataArr == null)
            {
                return;
            }
            ByteTool.PrintBytesValueD(dataArr);
            int confirmeOperateNum = 0;
            // The reply starts with an int32 status. 0 means success, and any other value is
            // handed to failureAction as the error code.
            int pos = ByteTool.PullInt32FromByteArr(dataArr, 0, out confirmeOperateNum);
            if (confirmeOperateNum != 0)
            {
                if (failureAction != null)
                {
                    failureAction(confirmeOperateNum);
                }
            }
            else if (successAction != null)
            {
                byte[] tempByte = null;
                // On success the byte block that follows the status is decoded as UTF-8 text for
                // successAction.
                ByteTool.PullBytesFromByteArr(dataArr, pos, out tempByte);
                string str = System.Text.Encoding.UTF8.GetString(tempByte, 0, tempByte.Length);
                successAction(str);
            }
            // action runs after either outcome, but not when the reply was null.
            if (action != null)
            {
                action();
            }
        });
    }

    /// <summary>
    /// 向好友请求获取宝可梦信息
    /// //1为请求自己的宝可梦，0请求好友的宝可梦
    /// </summary>
    /// <param name="successAction">成功回调</param>
    /// <param name="failureAction">失败回调</param>
    /// <param name="action">执行多个指定任务</param>
    /// <param name="typeReq">请求类型 0为请求好友宝可梦</param>
    /// <param name="level">好友标准等级</param>
    public void ReqGetPkmInfoForFriends(Action<string> successAction,
                                        Action<int> failureAction,
                                        Action action,
                                        int typeReq,
                                        int level)
    {
        // The request carries typeReq (0 asks for a friend's Pokémon, 1 for one's own, per the
        // summary) and the level.
        byte[] bArr = ByteTool.CombinData("ii", typeReq, level);
        Panel_NetWait.Instance.StartRotate();

        rmMar.SendGameLogicMsg(bArr, GL_DAT_TYPE.DT_ASSISTINPKM, (byte[] data) =>
        {
            Panel_NetWait.Instance.StopRotate();
            Debug.Log("好友的请求返回");            
            if (data == null)
            {
                return;
            }
            // Unlike in SendDataToServer, action runs before the status is checked, so it also
            // runs on failure.
            if (action != null)
            {
                action();
            }
            int pos = 0;
            List<object> status = ByteTool.SplitData(ref pos, "4", data);
            if (Convert.ToInt32(status[0]) != 0)
            {
                if (failureAction != null)
                {
                    failureAction(Convert.ToInt32(status[0]));
                }
                return;
            }
            if (successAction != null)
            {
                // The reply is parsed again from the start with a longer format, so the status is
                // re-read before the string that goes to successAction.
                pos = 0;
                List<object> fields = ByteTool.SplitData(ref pos, "4s", data);
                string str = fields[1].ToString();
                successAction(str);
            }
        });
    }

    /// <summary>
    /// 请求获取自己宝可梦的信息
    /// </summary>
    /// <param name="successAction"></param>
    /// <param name="failureAction"></param>
    /// <param name="action"></param>
    public void ReqToGetSelfPkm(Action<string> successAction,
                                    Action<int> failureAction,
                                    Action action)
    {
        // Request type 1 asks for the player's own assist Pokémon.
        byte[] request = ByteTool.CombinData("i", 1);
        Panel_NetWait.Instance.StartRotate();
        rmMar.SendGameLogicMsg(request, GL_DAT_TYPE.DT_ASSISTINPKM, (byte[] data) =>
        {
            Panel_NetWait.Instance.StopRotate();
            if (data == null)
            {
                return;
            }
            if (action != null)
            {
                action();
            }
            int pos = 0;
            List<object> status = ByteTool.SplitData(ref pos, "4", data);
            if (Convert.ToInt32(status[0]) != 0)
            {
                if (failureAction != null)
                {
                    failureAction(Convert.ToInt32(status[0]));
                }
                return;
            }
            if (successAction != null)
            {
                pos = 0;
                List<object> kind = ByteTool.SplitData(ref pos, "4i", data);
                // A second int in the reply selects the layout. 0 carries one string, and 1
                // carries ten values in fields 2 to 11 that are joined with commas. Any other
                // value calls no callback.
                if (Convert.ToInt32(kind[1]) == 0)
                {
                    pos = 0;
                    List<object> fields = ByteTool.SplitData(ref pos, "4is", data);
                    string str = fields[2].ToString();
                    successAction(str);
                }
                else if (Convert.ToInt32(kind[1]) == 1)
                {
                    pos = 0;
                    List<object> fields = ByteTool.SplitData(ref pos, "4isii44sssss", data);                            
                    string str = fields[2].ToString() + "," + fields[3].ToString() + "," + fields[4].ToString() + "," + fields[5].ToString() + "," + fields[6].ToString() + "," + fields[7].ToString() + "," + fields[8].ToString() + "," + fields[9].ToString() + "," + fields[10].ToString() + "," + fields[11].ToString();
                    successAction(str);
                }
            }
        });                 
    }

    /// <summary>
    /// 上传宝可梦信息到服务器
    /// </summary>
    /// <param name="successAction"></param>
    /// <param name="failureAction"></param>
    /// <param name="action"></param>
    public void UpLoadPkmToServer(Action<string> successAction,
                                    Action<int> failureAction,
                                    Action action,
                                    PokemonData pkmRent)
    {
        // The leading int 0 fills the request-type slot that ReqToGetSelfPkm sets to 1 and
        // ReqViewOtherSpace sets to 4. Four ints and five strings follow it.
        int petId = pkmRent.hashId;
        int petLev = pkmRent.lv;
        int petExp = pkmRent.GetExp();
        int fExp = (int)pkmRent.fExp;
        string temper = pkmRent.temper.ToString();
        // Skills are joined with '#', ability uses six parameters, and struggling and individual
        // values are each six stats joined with '#'.
        string skill = CombinSkillId(pkmRent.skillEquiped.Count, pkmRent.skillEquiped);
        string ability = CombinAbility(6, pkmRent.GetAbility());
        string struggling = CombinValue(pkmRent.struggling);
        string individaul = CombinValue(pkmRent.individual);           
        byte[] byteArr = ByteTool.CombinData("iiiiisssss", 0, petId, petLev, petExp, fExp, temper, skill, ability,
                                                                                                struggling, individaul);
        Panel_NetWait.Instance.StartRotate();
        RemoteCommunicationMar.Instance.SendGameLogicMsg(byteArr, GL_DAT_TYPE.DT_ASSISTINPKM, (byte[] data) =>
        {
            Panel_NetWait.Instance.StopRotate();
            if (data == null)
            {
                return;
            }
            if (action != null)
            {
                action();
            }
            int pos = 0;
            List<object> status = ByteTool.SplitData(ref pos, "4", data);
            if (Convert.ToInt32(status[0]) != 0)
            {
                if (failureAction != null)
                {
                    failureAction(Convert.ToInt32(status[0]));
                }
                return;
            }
            if (successAction != null)
            {
                pos = 0;
                List<object> fields = ByteTool.SplitData(ref pos, "4s", data);
                successAction(fields[1].ToString());
            }
        });
    }

    /// <summary>
    /// 请求查看其他用户的空间
    /// </summary>
    /// <param name="successAction"></param>
    /// <param name="failureAction"></param>
    /// <param name="action"></param>
    public void ReqViewOtherSpace(Action<string[]> successAction,
                                    Action<int> failureAction,
                                    Action action,
                                    string userID)
    {
        // Request type 4, carrying the target user id.
        byte[] request = ByteTool.CombinData("is", 4, userID);
       
        Panel_NetWait.Instance.StartRotate();
        rmMar.SendGameLogicMsg(request, GL_DAT_TYPE.DT_ASSISTINPKM, (byte[] otherData) =>
        {
            Panel_NetWait.Instance.StopRotate();
            if (otherData == null)
            {
                return;
            }
            if (action != null)
            {
                action();
            }
            int pos = 0;
            List<object> status = ByteTool.SplitData(ref pos, "4", otherData);
            if (Convert.ToInt32(status[0]) != 0)
            {
                if (failureAction != null)
                {
                    failureAction(Convert.ToInt32(status[0]));
                }
                return;
            }
            if (successAction != null)
            {
                pos = 0;
                // Fields 1 to 9 are taken in order. Field 3 is read as an int and then turned into
                // text, so startTime is a number string.
                List<object> fields = ByteTool.SplitData(ref pos, "4ssissssss", otherData);
                string name = fields[1].ToString();
                string consignData = fields[2].ToString();
                string startTime = fields[3].ToString();
                string gameTime = fields[4].ToString();
                string materialId = fields[5].ToString();
                string fashionId = fields[6].ToString();
                string pkmId1 = fields[7].ToString();
                string pkmId2 = fields[8].ToString();
                string pkmId3 = fields[9].ToString();
                // Empty Pokémon slots become the literal "Empty", so callers can test each of the
                // three slots against that word.
                if (pkmId1 == string.Empty)
                {
                    pkmId1 = "Empty";
                }
                if (pkmId2 == string.Empty)
                {
                    pkmId2 = "Empty";
                }
                if (pkmId3 == string.Empty)
                {
                    pkmId3 = "Empty";
                }
                string[] dataStr = new string[] { name, consignData, startTime, gameTime, materialId, fashionId,
                                                    pkmId1,pkmId2,pkmId3};
                successAction(dataStr);
            }
        });
    }

    /// <summary>
    /// 接收服务广播返回协议
    /// </summary>
    /// <param name="action"></param>
    public void ReturnReqViewOtherSpace(Action action,byte[] sendData)
    {
        // Sends sendData unchanged on the DT_ASSISTINPKM channel, and the reply callback does
        // nothing.
        rmMar.SendGameLogicMsg(sendData, GL_DAT_TYPE.DT_ASSISTINPKM, (byte[] otherData) =>
        {

        });
    }

    /// <summary>
    /// 提示信息
    /// </summary>
    /// <param name="errorCode">错误代码</param>
    public void GetInfoTips(int errorCode)
    {
        // Turns an error code into ConnectTips text and shows it in a confirmation box.
        ResultInfoTips(GetResultString(errorCode));
    }

    /// <summary>
    /// 获取错误码的信息
    /// </summary>
    /// <param name="errorCode"></param>
    /// <returns></returns>
    private string GetResultString(int errorCode)
    {
        // The cast reinterprets negative codes; for example, -1 becomes 4294967295.
        return ConnectTips.Instance.GetErrorInfo((uint)errorCode);
    }

    private void ResultInfoTips(string infoStr)
    {
        Panel_NetWait.Instance.StopRotate();
        // If the confirmation box is not loaded yet, it is loaded from the pool first and shown in
        // the load callback. The spinner is stopped in both cases.
        if (UISingleton<UIConfirmationBox>.Instance != null)
        {
            UISingleton<UIConfirmationBox>.Instance.Show(infoStr, () => { });
        }
        else
        {
            GameUIControl.Instance.LoadUIToPoolNP(GameUIType.pnl_confirmation, (GameObject pnl) =>
            {
                UISingleton<UIConfirmationBox>.Instance.Show(infoStr, () => { });
            });
        }
    }

    /// <summary>
    /// Returns a packet length for an operation. Ids 0 and 1 need 4 + 4 + payload bytes, as in
    /// SendDataToServer, id 2 needs only 4, and any other id gives 0.
    /// </summary>
    private int ConfirmOperateType(int operateId, byte[] saveStrArr)
    {
        int fullLen = 0;
        switch (operateId)
        {
            case 0:
            case 1:
                fullLen = 4 + (4 + saveStrArr.Length);
                break;
            case 2:
                fullLen = 4;
                break;
        }
        return fullLen;
    }

    /// <summary>
    /// Joins the hash ids of the first num skills with '#' and no trailing separator, e.g. 11, 22,
    /// 33 give "11#22#33". A num of 0 gives an empty string, and a num above the list count throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private string CombinSkillId(int num, List<SkillData> param)
    {
        string str = string.Empty;
        for (int i = 0; i < num; i++)
        {
            if (i == num - 1)
            {
                str += param[i].hashId;
            }
            else
            {
                str = str + param[i].hashId + "#";
            }
        }
        return str;
    }

    /// <summary>
    /// Uses the same joining for the first num ability parameters; UpLoadPkmToServer passes 6.
    /// </summary>
    private string CombinAbility(int num, PokemonAbility param)
    {
        string str = string.Empty;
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
    /// Always yields six '#'-separated stats in the order health, attack, defence, specificAttack,
    /// specificDefence, speed.
    /// </summary>
    private string CombinValue(PokemonAbility param)
    {
        return param.health + "#" + param.attack + "#" + param.defence + "#" + param.specificAttack + "#" + param.specificDefence + "#" + param.speed;
    }

    private void OnDestroy()
    {
        shieldDic.Clear();
        shieldDic = null;
    }


    /// <summary>
    /// 获取好友数据,加载好友界面
    /// </summary>
    /// <param name="loadChatBool"></param>
    public void GetFriendData(bool loadChatBool = true)
    {
        int datalen = 0;
        // Requests the friend list. This method starts no spinner.
        byte[] byt = ByteTool.CombinData("i", Friendenum.friendList);
        RemoteCommunicationMar.Instance.SendGameLogicMsg(byt, GL_DAT_TYPE.DT_FRIENDS, datas =>
        {
            if (datas != null)
            {
                // The three friendshiti lists are cleared as soon as any non-null reply arrives,
                // even one whose status turns out to be nonzero.
                friendshiti.friendId.Clear();
                friendshiti.friendIcon.Clear();
                friendshiti.friendName.Clear();

                int pos = 0;
                //成功状态(收到或者没收到好友消息都是0成功)与成功收到消息的回调标志
                List<object> objList = ByteTool.SplitData(ref pos, "4s", datas)  ;

                // Status 0 covers both having and not having friends, and the string field then
                // says which.
                if ((uint)objList[0] == 0)
                {
                    //是否已经收到好友
                    if (objList[1].ToString().Equals("false"))
                    {
                        // With no friends, parsing continues after the status and flag, and the
                        // next string is the user id.
                        List<object> idFields = ByteTool.SplitData(ref pos, "s", datas);
                        print("该用户还没有好友");
                        datalen = 0;
                        this.userId = (string)idFields[0];
                    }
                    else
                    {
                        //获取好友的总个数
                        int pos1 = 0;
                        // Re-parses from the start to read the friend count in the second field.
                        List<object> counts = ByteTool.SplitData(ref pos1, "44",datas);
                        datalen = Convert.ToInt32(counts[1]);

                        string bschar = "";
                        // The format gets one "b" per friend. For example, 3 friends make
                        // "44bbbs": two header fields, three byte blocks, and the user id last.
                        for (int i = 0; i < datalen; i++)
                        {
                            bschar += "b";
                        }

                        int pos2 = 0;
                        List<object> fields = ByteTool.SplitData(ref pos2, "44" + bschar + "s", datas);
                        this.userId = (string)fields[fields.Count - 1];
                        if ((uint)fields[0] == 0)
                        {
                            // Drops the two header fields so indices line up with the friend
                            // blocks. The final entry is the user id, and the loop below skips it.
                            fields.Remove(fields[0]);
                            fields.Remove(fields[0]);
                            for (int i = 0; i < fields.Count-1; i++)
                            {
                                int pos3 = 0;
                                // Each block holds an id, an icon and a name. An id already listed
                                // is updated in place; otherwise all three lists grow together,
                                // which keeps them index-aligned.
                                List<object> friendFields = ByteTool.SplitData(ref pos3, "sis", (byte[])fields[i]);                            
                                if (friendshiti.friendId.Contains(friendFields[0].ToString()))
                                {
                                    int index = friendshiti.friendId.IndexOf(friendFields[0].ToString());
                                    friendshiti.friendIcon[index] = (int)friendFields[1];
                                    friendshiti.friendName[index] = friendFields[2].ToString();
                                }
                                else
                                {
                                    friendshiti.friendId.Add(friendFields[0].ToString());
                                    friendshiti.friendIcon.Add((int)friendFields[1]);
                                    friendshiti.friendName.Add(friendFields[2].ToString());
                                }
                            }
                        }
                    }
                    // loadChatBool chooses between loading chat through Panel_Login and refreshing
                    // the contacts of an open friend panel that is not in add-friend mode.
                    if (loadChatBool)
                    {
                        Panel_Login.loadChat();
                    }
                    else
                    {
                        if (Panel_FriendSys.Instance != null && !Panel_FriendSys.Instance.isAddFriend)
                        {
                            Panel_FriendSys.Instance.InstanceContacts(datalen);
                        }
                    }
                }
            }
        });
    }


    /// <summary>
    /// 保存聊天记录
    /// </summary>
    /// <param name="self"></param>
    /// <param name="_friendId"></param>
    /// <param name="_strSend"></param>
    /// <param name="_time"></param>
    public void SaveChatMessage(bool self = false, string _friendId = "", string _strSend = "", string _time = "")
    {
        // Works on the shared ChatSave.I record. With self set, the sent message is first written
        // into that record.
        ChatSave cs = ChatSave.I;
        if (self)
        {
            cs.my_conten(_friendId, _strSend, _time);
        }

        // Every csList entry with the same myID is replaced by that record. If none matches,
        // csList is left as it is.
        for (int i = 0; i < NetVerUtil.Instance.csList.Count; i++)
        {
            if (NetVerUtil.Instance.csList[i].myID == cs.myID)
            {
                NetVerUtil.Instance.csList[i] = cs;
            }
        }

        Panel_Login.SetChatMessageAndEncryption();
    }


    /// <summary>
    /// 标红圈提示的显示与消逝
    /// </summary>
    public void SetTipsCircleState()
    {
        // Indices 0, 1 and 2 of tipsCircleShowList drive the recent, contacts and email circles.
        // Panel_FriendSys.Instance must be non-null when this is called.
        Panel_FriendSys.Instance.tips_recentlyCircle.SetActive(tipsCircleShowList[0]);
        Panel_FriendSys.Instance.tips_contactsCircle.SetActive(tipsCircleShowList[1]);
        Panel_FriendSys.Instance.tips_emailCircle.SetActive(tipsCircleShowList[2]);
    }

    /// <summary>
    /// 向服务器发送好友ID
    /// </summary>
    /// <param name="byteData"></param>
    public void GetOtherFriendInfo(byte[] byteData)
    {
        // Parsing starts at byte 8, skipping the first eight bytes, and reads a ulong friend id
        // followed by a chat id string.
        int pos = 8;
        List<object> objList = ByteTool.SplitData(ref pos, "8s", byteData);
        ulong friendID = (ulong)objList[0];
        string chatID = (string)objList[1];
        // Forwards both ids together with this player's summary string. The reply is not read.
        byte[] byte_array = ByteTool.CombinData("i8ss", Friendenum.otherFriendInfo, friendID, chatID,GetUser_PkmLv_HzCount_SsCount());
      
        RemoteCommunicationMar.Instance.SendGameLogicMsg(byte_array, GL_DAT_TYPE.DT_FRIENDS, (byte[] data) =>
        {
            if (data != null)
            {
            }
        });
    }

    /// <summary>
    /// 拼接字符串 宝可梦最高等级，获取的徽章数，获取的神兽数
    /// </summary>
    /// <returns></returns>
    private string GetUser_PkmLv_HzCount_SsCount()
    {
        int pkmLv = GetPkmHightestLevel();
        int hzCount = GetHuizhangCount();
        int ssCount = GetShenshouCount();
        // For example, a highest level of 45, 6 badges and 2 challenges give "45#6#2".
        return pkmLv + "#" + hzCount + "#" + ssCount;
    }

    /// <summary>
    /// 获取徽章
    /// </summary>
    /// <returns></returns>
    public int GetHuizhangCount()
    {
        // Checks nine item ids and counts each one held at least once, giving a result from 0 to
        // 9.
        int[] item_id = new int[] { 3029, 3030, 3031, 3032, 3100, 3102, 3103, 3162, 3176 };
        int num = 0;
        for (int i = 0; i < item_id.Length; i++)
        {
            if (DataManager.I.currData.GetItemAmount(item_id[i]) > 0)
            {
                num++;
            }
        }
        return num;
    }

    /// <summary>
    /// 获取已经挑战的神兽数
    /// </summary>
    /// <returns></returns>
    public int GetShenshouCount()
    {
        // Counts ten challenge flags, giving a result from 0 to 10. The first eight are the flags
        // NetSaveInfo.GetCeleAmount counts.
        int ChallengeAnimalCOunt = 0;
        GameData currentData = DataManager.I.currData;
        if (currentData.isChallangeWoodCelestialMonster)
        {
            ChallengeAnimalCOunt++;
        }

        if (currentData.isChallangeWaterCelestialMonster)
        {
            ChallengeAnimalCOunt++;
        }

        if (currentData.isChallangeWindCelestialMonster)
        {
            ChallengeAnimalCOunt++;
        }

        if (currentData.isChallangeFireCelestialMonster)
        {
            ChallengeAnimalCOunt++;
        }

        if (currentData.isChallangeMachineCelestialMonster)
        {
            ChallengeAnimalCOunt++;
        }

        if (currentData.isChallangeThunderCelestialMonster)
        {
            ChallengeAnimalCOunt++;
        }

        if (currentData.isChallangeSoilCelestialMonster)
        {
            ChallengeAnimalCOunt++;
        }

        if (currentData.isChallangeWrestleCelestialMonster)
        {
            ChallengeAnimalCOunt++;
        }

        if (currentData.isChallangeLightCelestialMonster)
        {
            ChallengeAnimalCOunt++;
        }

        if (currentData.isChallangeDarkCelestialMonster)
        {
            ChallengeAnimalCOunt++;
        }
        return ChallengeAnimalCOunt;
    }


    /// <summary>
    /// 获取宝可梦最高等级
    /// </summary>
    /// <returns></returns>
    public int GetPkmHightestLevel()
    {
        // Takes the highest lv across the party and storage. With both lists empty the result is
        // 0.
        int pkmLv = 0;
        List<PokemonData> datas = DataManager.I.currData.pokemons;
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].lv > pkmLv)
            {
                pkmLv = datas[i].lv;
            }
        }

        datas = DataManager.I.currData.store;
        for (int i = 0; i < datas.Count; i++)
        {
            if (datas[i].lv > pkmLv)
            {
                pkmLv = datas[i].lv;
            }
        }
        return pkmLv;
    }
}//Script end
