// Stand-in for the player character's buff effects on the map (the glow a strengthening item leaves on the
// role sprite), which belong to the overworld's 3-D effects that are not here. It keeps the effect playing.
using UnityEngine;

public class RoleBfx : MonoBehaviour
{
    public RankTypeCount current;

    public bool playing;

    public void RoleFX(RankTypeCount type)
    {
        current = type;
        playing = true;
    }
}
