// Stand-in for the overworld's player control: the player as a RoleBase on MapManager's plain map. It walks
// one tile per MoveRole, faster when running or cycling, and tells "MOE_PLAYER_STEP" after each step.
using UnityEngine;

public class PlayerControl : RoleBase
{
    public static PlayerControl Instance { get; private set; }

    public PlayState playState = PlayState.idle;

    /// <summary>跑鞋</summary>
    public bool bRun;
    public bool bTransfer;
    public bool bPushing;
    public bool bFishing;
    public bool bSwim;

    /// <summary>跟随的角色（没有时为空）</summary>
    [System.NonSerialized]
    public RoleBase henchman;

    /// <summary>所在层，9 为行走层</summary>
    public int inLayer = 9;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public void ChangePlayState(PlayState state)
    {
        playState = state;
    }

    public void MoveRole(RoleDir dir)
    {
        bool cycling = playState == PlayState.bicycle || playState == PlayState.bicycle_idle;
        stepTime = cycling ? 0.1f : (bRun ? 0.15f : 0.25f);
        if (StepTo(dir) && cycling)
        {
            playState = PlayState.bicycle;
        }
    }

    protected override void OnStepEnd()
    {
        if (playState == PlayState.bicycle)
        {
            playState = PlayState.bicycle_idle;
        }
        EventManager.DispatchEvent("MOE_PLAYER_STEP", this);
    }
}
