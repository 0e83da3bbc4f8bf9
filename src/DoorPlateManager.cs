/*
 * Shows a door-plate label once any area transition and loading panel have finished, and forwards
 * door-plate lookups to a data asset loaded from Resources. Setlab restarts a polling coroutine
 * that waits for both panels to be idle. It then either replays the existing plate panel's tweens
 * or loads the panel. ShowLab holds the label while it is on screen.
 */
using UnityEngine;
using System.Collections;

public class DoorPlateManager : MonoSingleton<DoorPlateManager>
{
    public static string currAreaStr = string.Empty;

    private DoorPlateDataMgr dataMgr;

    public DoorPlateItem doorItem { get; private set; } 

    private GameObject Quad;

    private string lab = string.Empty;

    public string ShowLab { get; private set; }


	public void Init()
	{
        if (dataMgr == null)
        {
            // Loaded only once; the lookup methods below read this asset, so Init must run before
            // them.
            dataMgr = Resources.Load<DoorPlateDataMgr>("DoorPlateDataMgr");
        }

        ShowLab = string.Empty;
	}



	void Start()
	{
        Quad = AreaTransition.Instance.panel.gameObject;	
	}

    public void Setlab(string lab)
    {
        // The string-based stop only matches a coroutine started by name, so a second call cancels
        // a plate that is still waiting and the newest label wins.
        StopCoroutine("SetLab2");
        this.lab = lab;
        StartCoroutine("SetLab2");
    }

    IEnumerator SetLab2()
    {
        while (true)
        {
            if (Quad.activeSelf)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else if (GameUIControl.Instance.ldPanel.bUse)
            {
                yield return new WaitForSeconds(0.1f);
            }
            else
            {
            	// Set before either branch, but cleared only by the alpha tween's finish callback
            	// in the existing-panel branch.
            	ShowLab = lab;
                if (UISingleton<Panel_DoorPlateShow>.Instance != null)
                {
                    Panel_DoorPlateShow doorPS = UISingleton<Panel_DoorPlateShow>.Instance;
                    // Hidden and reset before replaying so the position and alpha tweens start
                    // again from their beginning.
                    doorPS.root.SetActive(false);
                    
                    //reset
                    doorPS.Reset();

                    //根据地图不同显示不同的门牌颜色
                    if (TransferManager.Instance.currMapArea == MapAreaType.TM_Machinery)
                    {
                        doorPS.root_sp.color = Color.black;
                    }
                    else
                    {
                        doorPS.root_sp.color = Color.white;
                    }

                    doorPS.ta.SetOnFinished(CallBack);
                    doorPS.SetLab(lab, () => {
                        doorPS.ta.onFinished.Clear();
                        doorPS.root.SetActive(false);
                        ShowLab = string.Empty;
                    });
                    doorPS.root.SetActive(true);
                    doorPS.tp.PlayForward();
                    doorPS.ta.PlayForward();
                }
                else
                {
                    // No panel exists yet, so it is loaded after a short delay and its tweens are
                    // not started here.
                    yield return new WaitForSeconds(0.3f);
                    GameUIControl.Instance.LoadUINoMaskNP(GameUIType.Panel_DoorPlateTips, delegate (GameObject go) 
                    {
                        Panel_DoorPlateShow panel = go.GetComponent<Panel_DoorPlateShow>();

                        panel.SetLab(lab, () => 
                        {
                            panel.root.SetActive(false);
                        });
                    });
                }
                break;
            }
        }
    }
    
    public DoorPlateItem GetDoorPlateById(int doorId)
    {
        return dataMgr.GetDoorPlateById(doorId);
    }
	
	public DoorPlateItem GetDoorPlateByAreaAndEventId(GameAreaType type, int eventId)
    {
		return dataMgr.GetDoorPlateByAreaAndEventId(type, eventId);
	}
	
	
	public DoorPlateItem GetDoorPlateByType(GameAreaType type)
    {
        return dataMgr.GetDoorPlateByType(type);
    }

    public void CallBack()
    {
      
    }
}
