/*
 * Makes a fighting NPC stop a player who walks into its line of sight on the tile grid, then
 * starts a battle. Start decides once whether this NPC searches. If it does, the NPC's moveFinish
 * callback and a polling coroutine both call TrySearch. TrySearch checks UI and game state, and
 * InterceptPlayer tests the straight line the NPC faces. On a hit, a chain of callbacks waits for
 * the player's step to end, plays the exclamation mark, walks the NPC up to the player and passes
 * it to searchEnd. The static waiting flag is shared by every instance, so only one interception
 * runs at a time.
 */
using UnityEngine;
using System.Collections;
using Logic.Role;

public class FightSearch : MonoBehaviour
{
    /// <summary>
    /// Search range in tiles along the facing direction; a value of zero or below means Start never
    /// enables searching.
    /// </summary>
    public int horizon;

    private NPCBase target;

    // 侦测到玩家之后通知对应的模块执行相应的功能.
    private System.Action<NPCBase> searchEnd;

    /// <summary>
    /// 当前是否处于探测到玩家的等待状态.
    /// </summary>
    public static bool waiting { get; private set; }

	/// <summary>
	/// Detaches Moved from the NPC so its move-end callback no longer reaches this destroyed
	/// component.
	/// </summary>
	void OnDestroy()
	{
		if(target != null)
		{
			target.moveFinish = null;
			target = null;
		}

		searchEnd = null;
	}


    /// <summary>
    /// 启动时检查NPC是否为可战斗对象, 是的话开始搜寻玩家.
    /// </summary>
    IEnumerator Start()
    {
        // Waits one frame; the number itself has no effect in a Unity coroutine.
        yield return 10;
        
        target = GetComponent<NPCBase>();
        
        if (target == null)
        {
            Debug.LogWarning("[Error]");
        }
        else if (horizon > 0)
        {
            string key = target.nameKey;
            NPCCData npccd = RoleManager.Instance.GetNPCDataInCurrArea(target.nameKey);

			// Only fight-type NPCs of the current area start searching, and only if their saved
			// state still allows a rewarded battle and they have not escaped.
			if (npccd != null && npccd.roleFunType == RoleFunType.Fight)
            {
                NPCLoadData npcld = DataManager.I.currData.GetNPCLoadData(key);


				if (npcld != null && npcld.battleState == NPCBattleState.BattleAndGetAwards && !npcld.isEscaped)
                {
					//搜寻
                    searchEnd = FightTalk.Instance.AfterFight;

                    // From here, a search runs after each move of the NPC and every 0.05 seconds
                    // while it stands.
                    target.moveFinish = Moved;
                    StartCoroutine(Standing());
                }
            }
        }
    }


    /// <summary>
    /// 角色移动结束后的回调函数.
    /// </summary>
    void Moved()
    {
        TrySearch();
    }


    /// <summary>
    /// 在角色站着的情况下检侧玩家.
    /// </summary>
    /// <returns>The standing.</returns>
    IEnumerator Standing()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
			// A successful search ends the polling. After that, only Moved triggers new searches,
			// because Standing is never restarted.
			if(TrySearch())
			{
				break;
			}
        }
    }


    /// <summary>
    /// 尝试搜寻玩家.
    /// </summary>
    bool TrySearch()
    {
        // 主界面未收起时, 不进行搜寻
        if (Panel_Main.Instance != null && !Panel_Main.Instance.IsFolding())
            return false;

        if (GameUIControl.Instance != null && GameUIControl.Instance.loadMask.activeSelf)
            return false;

        //充值界面打开时
        if (Panel_ActMall.Instance != null)
            return false;

        //当前玩家是否在搜寻范围内
		if (!InterceptPlayer())
			return false;

        // 如果在等待侦测状态的话, 不进行搜寻.
        if (waiting)
            return false;

        // 如果正在战斗的话, 不进行搜寻.
        if (BattleMgr.Instance != null && BattleMgr.Instance.battling)
            return false;

        // 如果玩着走着传送到下一个地图了, 则不搜寻.
        if (MapManager.goingToBornPoint)
            return false;

        // Set before any callback runs, so every FightSearch rejects new searches until
        // startBattle clears it.
        waiting = true;
        
        PlayerControl player = PlayerControl.Instance;
        target.StopMove();
        
        // 与玩家开始战斗.
        System.Action startBattle = delegate()
        {
            GameUIControl.Instance.AllowControl();
			//打开调整关卡界面
            if (searchEnd != null)
            {
                searchEnd(target);
            }
			// Re-attaches Moved to the NPC's move-end callback so it can search again later.
			target.moveFinish = Moved;
            waiting = false;
            // If the search came through Moved, Standing is still polling, and it is stopped here.
            base.StopAllCoroutines();
        };
        
        // 播放拦截者头顶上的动画标记完毕的处理.
        System.Action playExcalmatoryMarkEnd = delegate()
        {
            //玩家和目标的距离
            int distance = DistanceTo(player, target);
            
            // 播放拦截动画.
            MoveCtrlNode node = new MoveCtrlNode();
            node.playStyle = PlayStyle.Once;

            // 角色与拦截者面对面.
            target.TowardToRole(player);
            player.TowardToRole(target);

            // 播放拦截动画
            MoveCtrlData data = new MoveCtrlData(target.roleDir, distance, 0.1f);
            node.moveDatas.Add(data);
            target.StartMove(node, startBattle);
        };
        
        // 玩家走完最后一格时, 播放拦截动画.
        System.Action moveFinish = delegate()
        {
            MapManager.Instance.GetExcalmatoryMark().Play(target, playExcalmatoryMarkEnd);
            // Clears the player's callback so later steps do not replay the interception.
            player.moveFinish = null;
        };
        
        // Player input stays blocked from here until startBattle calls AllowControl.
        GameUIControl.Instance.NotAllowControl();
        
        // 如果玩家还未走到下一个点了, 那么等玩家走完这一格子后再处理.
        if (player.bMove)
        {
            // A player who is mid-step finishes that step first, and the interception starts from
            // the whole tile.
            player.moveFinish = moveFinish;
        }
        else
        {
            moveFinish();
        }

        // True tells Standing to stop polling.
        return true;
    }


    /// <summary>
    /// 拦截玩家.
    /// </summary>
    bool InterceptPlayer()
    {
        MapManager mapMgr = MapManager.Instance;
	    PlayerControl player = PlayerControl.Instance;

	    if (player == null)
            return false;

	    // Looks only along the NPC's facing. The player must share its column or row and stand 1
	    // to horizon tiles in front. Every tile strictly between them must pass CheckNodePass. For
	    // up, a target at (5,3), a player at (5,6) and horizon 4 give distance 3, so (5,4) and
	    // (5,5) are checked. An adjacent player needs no check.
	    switch (target.roleDir)
	    {
            case RoleDir.up:
                if (player.tX == target.tX) //小丑上下左右的角色 都会被拦截
                {
                    // Up means a larger tY, so the player's tY minus the NPC's must be positive.
                    int distance = player.tY - target.tY; //玩家和小丑的距离
                    if (distance > 0 && distance <= horizon)
                    {
                        for (int i = 1; i < distance; ++i)
                        {
                            if (!mapMgr.CheckNodePass(target.tX, target.tY + i))
                                return false;
                        }
                        return true;
                    }
                }
                break;

            case RoleDir.down:
                if (player.tX == target.tX) //小丑上下左右的角色 都会被拦截
                {
                    // Down is the mirror case: the player has the smaller tY.
                    int distance = target.tY - player.tY; //玩家和小丑的距离
                    if (distance > 0 && distance <= horizon)
                    {
                        for (int i = 1; i < distance; ++i)
                        {
                            if (!mapMgr.CheckNodePass(target.tX, target.tY - i))
                                return false;
                        }
                        
                        return true;
                    }
                }
                break;

            case RoleDir.left:
                if (player.tY == target.tY) //小丑上下左右的角色 都会被拦截
                {
                    // Left means a smaller tX, so the NPC's tX minus the player's must be
                    // positive.
                    int distance = target.tX - player.tX; //玩家和小丑的距离
                    if (distance > 0 && distance <= horizon)
                    {
                        for (int i = 1; i < distance; ++i)
                        {
                            if (!mapMgr.CheckNodePass(target.tX - i, target.tY))
                                return false;
                        }
                        
                        return true;
                    }
                }
                break;

            case RoleDir.right:
                if (player.tY == target.tY) //小丑上下左右的角色 都会被拦截
                {
                    int distance = player.tX - target.tX; //玩家和小丑的距离
                    if (distance > 0 && distance <= horizon)
                    {
                        for (int i = 1; i < distance; ++i)
                        {
                            if (!mapMgr.CheckNodePass(target.tX + i, target.tY))
                                return false;
                        }
                        
                        return true;
                    }
                }
                break;
        }

        // Other facing values, or a player out of line, are never intercepted.
        return false;
    }
    
    
    /// <summary>
    /// 计算两个角色的顶点之间距离.
    /// </summary>
    /// <returns>The to.</returns>
    /// <param name="thisR">This r.</param>
    /// <param name="otherR">Other r.</param>
    public static int DistanceTo(RoleBase thisR, RoleBase otherR)
    {
        // Returns the count of tiles strictly between two aligned roles, e.g. tY 6 and tY 3 give
        // 2, so adjacent roles give 0.
        if (thisR != otherR)
        {
		    if (thisR.tX == otherR.tX)
		    {
			    if (thisR.tY > otherR.tY)
			    {
				    return thisR.tY - otherR.tY - 1;
			    }
		        else if (thisR.tY < otherR.tY)
			    {
				    return otherR.tY - thisR.tY - 1;
			    }
		    }
		    else if (thisR.tY == otherR.tY)
		    {
			    if (thisR.tX > otherR.tX)
			    {
				    return thisR.tX - otherR.tX - 1;
			    }
		        else if (thisR.tX < otherR.tX)
			    {
				    return otherR.tX - thisR.tX - 1;
			    }
		    } 
		    else
		    {
                // Roles on neither the same row nor the same column log this warning and fall
                // through to 0. The same role, or two roles on one tile, also give 0.
                Debug.LogWarning("[Error] 角色" + thisR.name + "和角色" + otherR.name + "不在同一條線上");
		    }
        }
	
        return 0;
    }
}
