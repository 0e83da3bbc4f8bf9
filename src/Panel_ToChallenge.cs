/*
 * Gives a button that hides this panel and fast-travels the player to a fixed map point. Once
 * travel completes, it returns control and deletes the panel.
 */
using UnityEngine;

public class Panel_ToChallenge : MonoBehaviour {
    public GameObject btnGoto;
	// Use this for initialization
	void Awake () {
        UIEventListener.Get(btnGoto).onClick = HandleBtnGoto;
	}

    private void HandleBtnGoto(GameObject go)
    {
        FastTravelPoint point = new FastTravelPoint();
        point.mapArea = MapAreaType.TM_Fire;
        point.gameArea = GameAreaType.FI_T1;
        point.roleDir = RoleDir.down;
        point.x = 135;
        point.y = 56;
        this.gameObject.SetActive(false);

        // The panel is already hidden at this point; player control comes back only in the
        // completion callback.
        MapManager.Instance.FastTravel(point, delegate
        {
            GameUIControl.Instance.AllowControl();
            GameUIControl.Instance.DeletePanel(this.gameObject);
        }, null);
        
    }
}
