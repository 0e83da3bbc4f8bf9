// Stand-in for the battle engine's fight manager (FightManager): here it only keeps the stage positions that
// FightScenes lays the pokemon out by, for one, two or three pokemon a side (a share of the way between the
// stage's left and right points for the first, and the step to the next).
using System.Collections.Generic;

public class FightManager
{
    private static FightManager s_Instance;

    public static FightManager Instance
    {
        get
        {
            if (s_Instance == null)
            {
                s_Instance = new FightManager();
            }
            return s_Instance;
        }
    }

    public List<PositioningNode> ourPosCtrlNodes = new List<PositioningNode>
    {
        new PositioningNode { startPos = 0.5f, offest = 0f },
        new PositioningNode { startPos = 0.25f, offest = 0.5f },
        new PositioningNode { startPos = 0.1f, offest = 0.4f },
    };

    public List<PositioningNode> enemyPosCtrlNodes = new List<PositioningNode>
    {
        new PositioningNode { startPos = 0.5f, offest = 0f },
        new PositioningNode { startPos = 0.75f, offest = 0.5f },
        new PositioningNode { startPos = 0.9f, offest = 0.4f },
    };
}
