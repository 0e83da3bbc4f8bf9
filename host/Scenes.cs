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

        // The objects kept across scenes: the account server's client, the resource managers, the awards, the shop, the item and feed tables.
        private static void CreateManagers()
        {
            GameObject connect = new GameObject("ConnectMgr", typeof(NetworkManager));
            Object.DontDestroyOnLoad(connect);
            GameObject resources = new GameObject("ResourceMgr", typeof(TextureMgr), typeof(AudioManager), typeof(ABundleLoad));
            Object.DontDestroyOnLoad(resources);
            GameObject awards = new GameObject("GetAwardsManager", typeof(GetAwardsManager), typeof(AchievementTool));
            Object.DontDestroyOnLoad(awards);
            GameObject items = new GameObject("ItemMgr", typeof(ItemMgr), typeof(AutoHPPPTool));
            Object.DontDestroyOnLoad(items);
            items.GetComponent<ItemMgr>().Init();
            GameObject feed = new GameObject("PokemonFeedMgr", typeof(PokemonFeedMgr));
            Object.DontDestroyOnLoad(feed);
            feed.GetComponent<PokemonFeedMgr>().Init();
            GameObject mall = new GameObject("MallManager", typeof(MallManager), typeof(OpenIABHandler));
            Object.DontDestroyOnLoad(mall);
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
                case "CreateRole":
                    CreateRole(uiRoot);
                    break;
                case "Play":
                    Play(uiRoot);
                    break;
            }
        }

        // The role-creation scene, whose own code is not here: a new player with a random name and his first pokemon, then the world.
        private static void CreateRole(GameObject uiRoot)
        {
            GameData data = new GameData();
            data.playerName = Panel("RandomName", uiRoot).GetComponent<RandomName>().GetRandomName((int)data.mType);
            data.CapturePokemon(PokemonMgr.Instance.GetPokemonDataInDB(10000).RandomPokemon(5));
            data.isPlayBattleTutorial = data.isPlayBattleTutorial2 = data.isPlayAllotExpTutorial = true;
            DataManager.I.currData = data;
            DataManager.I.currIndex = -1;
            LoadSceneManager.Instance.LoadSceneByName("Play");
        }

        // The world: the map with the player where the save left them, its managers, and the HUD over it.
        private static void Play(GameObject uiRoot)
        {
            GameObject world = new GameObject("World", typeof(DoorPlateManager), typeof(MapManager), typeof(RoleManager), typeof(BattleMgr), typeof(TileMapTipsMgr), typeof(FruitLandMgr), typeof(RoleBfx));
            new GameObject("Player", typeof(PlayerControl)).transform.SetParent(world.transform);
            world.AddComponent<PokemonChoasBattleMgr>();
            world.AddComponent<MissionManager>();
            world.AddComponent<WindLevelInfo>();
            GameObject clock = new GameObject("Panel_ComputationTime", typeof(Panel_ComputationTime), typeof(Countdown));
            clock.transform.SetParent(uiRoot.transform);
            Panel("AreaTransition", uiRoot);
            Panel("Panel_Control", uiRoot);
            Panel("Panel_Main", uiRoot);
            Panel("Panel_Chat", uiRoot);
            Panel("Panel_UseItems", uiRoot);
            Panel("Panel_Money", uiRoot);
            Panel("Panel_GetAwards", uiRoot);
            Panel("pnl_dialog", uiRoot);
            world.GetComponent<DoorPlateManager>().Init();
        }

        private static GameObject Panel(string prefab, GameObject uiRoot)
        {
            GameObject go = Object.Instantiate(Resources.Load<GameObject>(prefab), uiRoot.transform);
            go.name = prefab;
            return go;
        }
    }
}
