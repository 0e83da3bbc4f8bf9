// The scenes' objects, as Unity's scene files would hold them: each scene that has code here gets its
// objects created when it is loaded.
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
            EngineLoop.LoadScene("Start");
            EngineLoop.Step();
        }

        private static void Create(string scene)
        {
            switch (scene)
            {
                case "Start":
                    GameObject uiRoot = new GameObject("UI Root");
                    Object.Instantiate(Resources.Load<GameObject>("pnl_confirmation"), uiRoot.transform);
                    break;
            }
        }
    }
}
