/*
 * A roadside NPC stops the player when they step into its line of sight. A coroutine polls
 * InterceptPlayer every 0.05 seconds, then locks input and plays an exclamation mark. After the
 * mark, HandleIntercept walks the NPC up to the player and runs a dialog. The player is then
 * pushed back one tile, the NPC returns to its tile, and polling restarts. The shared distance
 * field connects the check to the walk lengths, and setting loadData.ignoreBlock (by paying) ends
 * all blocking.
 */
using UnityEngine;
using System.Collections;

/// <summary>独行寺小丑</summary>
public class BlockTheWay : MonoBehaviour {

    /// <summary>
    /// Tiles counted along blockadeDir; the player is caught only at a distance from 1 up to this
    /// value.
    /// </summary>
    public int horizon; ///<拦截视野	
    public RoleDir blockadeDir; ///<拦截方向	

    private NPCBase target;
    private GameUIControl uiControl;
    /// <summary>
    /// Written by InterceptPlayer whenever the player shares the watched row or column, then read
    /// by HandleIntercept to size the approach and the return walk.
    /// </summary>
    private int distance; ///玩家和小丑之间的距离

    void Start()
    {
        uiControl = GameUIControl.Instance;
        target = GetComponent<NPCBase>();
        StartCoroutine(PlayerSearch());
    }

    IEnumerator PlayerSearch()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.05f);
            // The loop breaks after one interception and is restarted only from the push-back
            // callback, so at most one interception runs at a time.
            if (!target.loadData.ignoreBlock && InterceptPlayer())
            {
                uiControl.NotAllowControl();

                MapManager.Instance.GetExcalmatoryMark().Play(target, () =>
                {
                    HandleIntercept();
                });

                break;
            }
        }
    }

    /// <summary>拦住玩家后的处理</summary>
    void HandleIntercept()
    {
        PlayerControl player = PlayerControl.Instance;

        // 小丑面向玩家.
        target.TowardToRole(player);

        MoveCtrlNode node = new MoveCtrlNode();
        // The NPC walks distance - 1 tiles so it stops next to the player; e.g. distance 3 gives 2
        // tiles, and distance 1 gives a zero-length move.
        node.moveDatas.Add(new MoveCtrlData(target.roleDir, distance - 1, 0.1f));

        target.StartMove(node, () =>
        {
            // The player's heading is saved before turning them, so the push-back goes against the
            // way they were walking.
            RoleDir dir = player.roleDir;
            player.TowardToRole(target);

			System.Action dialogEnd = delegate
			{
				// Once the fee is paid, control is simply returned: no push-back, and the search
				// coroutine is not restarted.
				if(target.loadData.ignoreBlock)
				{
					uiControl.AllowControl();
					return;
				}
				
                // 按角色面向的反面缓慢地走一小段距离.
                MoveCtrlNode _node = new MoveCtrlNode();
                _node.moveDatas.Add(new MoveCtrlData(dir, -1, 0.1f));
                
                player.StartMove(_node, () =>
                {
                    // dir is reused to keep the NPC's facing, which is restored after it walks
                    // back.
                    dir = target.roleDir;
                    System.Action _moveEnd = delegate
                    {
                        target.SetDirection(dir);
                        StartCoroutine(PlayerSearch());
                        uiControl.AllowControl();
                    };
                    
                    // 如果玩家之前是更靠近小丑的方向走回来, 那么需要调头再走回去.
                    if (distance > 1)
                    {
                        // Reversing the approach node walks the NPC back over the same distance -
                        // 1 tiles; with distance 1 it never moved, so this is skipped.
                        node.Reverse();
                        target.StartMove(node, _moveEnd);
                    }
                    else
                    {
                        _moveEnd();
                    }
                });
			};

			if(target.nameKey == "k10099" || target.nameKey == "k10100" || target.nameKey == "k10101"){
				// Three name keys get a paid passage: 2000 gold for the first two and 1000 for the
				// third.
				int pay = 1000;
				if(target.nameKey == "k10099"){
					pay = 2000;
				}else if(target.nameKey == "k10100"){
					pay = 2000;
				}else if(target.nameKey == "k10101"){
					pay = 1000;
				}

				System.Action accept = delegate {

					// ignoreBlock is set before dialogEnd, so dialogEnd takes its early return and
					// the player passes.
					if(DataManager.I.currData.GetGold() >= pay)
					{
						target.loadData.ignoreBlock = true;
						DataManager.I.currData.ChangeGold(-pay);
						GameUIControl.Instance.AllowControl();
                        dialogEnd();
					}else{
						// Without enough gold, a notice box opens on the next frame, and closing
						// it leads to the normal push-back.
						LogicHelper.WaitOneFrame(delegate{
							UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get("k900027"), delegate {
								GameUIControl.Instance.AllowControl();
								dialogEnd();
							});
						});
					}

				};

				System.Action cancel = delegate {
					GameUIControl.Instance.AllowControl();
					dialogEnd();
				};

				int id = -1;
				if(target.nameKey == "k10099"){
					id = 40419;
				}else if(target.nameKey == "k10100"){
					id = 40420;
				}else if(target.nameKey == "k10101"){
					id = 40421;
				}

				GameUIControl.Instance.NotAllowControl();
				MonoSingleton<UIDialogMenu>.Instance.Open(id,delegate {
					string k = string.Empty;
					if(target.nameKey == "k10099"){
						k = "k900037";
					}else if(target.nameKey == "k10100"){
						k = "k900037";
					}else if(target.nameKey == "k10101"){
						k = "k900036";
					}
					// The choice box opens after the dialog menu closes; accept tries to pay,
					// cancel pushes the player back.
					UISingleton<UIConfirmationBox>.Instance.Show(Localization.Get(k), accept, cancel);
				});

			}else{
				target.fixedData.PlayDialog(NPCDialogType.Default, dialogEnd);
			}

        });
    }

    /// <summary>搜寻拦截目标并处理</summary>
    bool InterceptPlayer()
    {
		PlayerControl player = PlayerControl.Instance;

        if (player == null)
            return false;

        // E.g. with up, the NPC at tY 5, the player at tY 8 in the same column and horizon 3,
        // distance is 3 and the player is caught.
        switch (blockadeDir)
        {
            case RoleDir.up:
                if (player.tX == target.tX) //小丑上下左右的角色 都会被拦截
                {
                    distance = player.tY - target.tY; //玩家和小丑的距离
                    if (distance > 0 && distance <= horizon)
                    {
                        return true;
                    }
                }
                break;
            case RoleDir.down:
                if (player.tX == target.tX) //小丑上下左右的角色 都会被拦截
                {
                    distance = target.tY - player.tY; //玩家和小丑的距离
                    if (distance > 0 && distance <= horizon)
                    {
                        return true;
                    }
                }
                break;
            case RoleDir.left:
                if (player.tY == target.tY) //小丑上下左右的角色 都会被拦截
                {
                    distance = target.tX - player.tX; //玩家和小丑的距离
                    if (distance > 0 && distance <= horizon)
                    {
                        return true;
                    }
                }
                break;
            case RoleDir.right:
                if (player.tY == target.tY) //小丑上下左右的角色 都会被拦截
                {
                    distance = player.tX - target.tX; //玩家和小丑的距离
                    if (distance > 0 && distance <= horizon)
                    {
                        return true;
                    }
                }
                break;
        }
        
        return false;
    }
}
