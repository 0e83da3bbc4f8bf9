// The scenes' objects, as Unity's scene files would hold them: each scene that has code here gets its
// objects created when it is loaded. The managers that the game keeps across scenes are created once.
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        // Starts the game: a fresh engine loop with the first scene loaded and its first frame run.
        public static void Boot()
        {
            EngineLoop.Reset();
            EngineLoop.SceneLoaded = Create;
            CreateManagers();
            EngineLoop.LoadScene("Start");
            EngineLoop.Step();
        }

        // The objects kept across scenes: the account server's client, the resource managers, the awards.
        private static void CreateManagers()
        {
            GameObject connect = new GameObject("ConnectMgr", typeof(NetworkManager));
            Object.DontDestroyOnLoad(connect);
            GameObject resources = new GameObject("ResourceMgr", typeof(TextureMgr), typeof(AudioManager));
            Object.DontDestroyOnLoad(resources);
            GameObject awards = new GameObject("GetAwardsManager", typeof(GetAwardsManager));
            Object.DontDestroyOnLoad(awards);
        }

        private static void Create(string scene)
        {
            GameObject uiRoot = Object.Instantiate(Resources.Load<GameObject>("UIRoot"));
            uiRoot.name = "UI Root";
            Panel("pnl_confirmation", uiRoot);
            switch (scene)
            {
                case "Start":
                    Panel("Panel_Start", uiRoot);
                    break;
            }
        }

        private static void Panel(string prefab, GameObject uiRoot)
        {
            Object.Instantiate(Resources.Load<GameObject>(prefab), uiRoot.transform).name = prefab;
        }
    }
}
