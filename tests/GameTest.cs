// Starts the game the way the README's start command does: the server stand-in on this machine (here
// in-process, on free ports) and the host's first scene, in a data folder of the test's own; then drives
// it with the host's commands. The engine is one per process, so tests run one at a time, each as a
// fresh start of the game (the game's static state set back as a new process would have it).
using System;
using System.IO;
using GameServer;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly StringWriter Output = new StringWriter();

        protected readonly Shell Shell;

        /// <summary>
        /// The folder is unique to each test, so one test's saves and remembered login never reach
        /// another. Dispose deletes it.
        /// </summary>
        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        protected readonly ServerHost Server;

        protected GameTest()
        {
            Shell = new Shell(Output);
            Application.DataFolder = DataFolder;
            EngineLoop.RethrowExceptions = true;
            Server = ServerHost.StartLocal();
            Start();
        }

        // A new start of the game on the same data folder and server.
        protected void Start()
        {
            // These statics outlive a scene load. Without this reset, the previous start's
            // account, loading flags, friend lists and gift data would carry into the new start.
            GameData.currentAcc = null;
            DataManager.I = new DataManager();
            HandleLoadScene.bLoading = false;
            HandleLoadScene.bLoadSave = false;
            friendshiti.friendId.Clear();
            friendshiti.friendIcon.Clear();
            friendshiti.friendName.Clear();
            ChatSave.I = new ChatSave();
            Giftshiti.I = new Giftshiti();
            Panel_Mall.openbg = false;
            Countdown.isNet = false;
            Scenes.Boot();
            // A fifth of a second lets the first scene come up before any command is sent.
            EngineLoop.Run(0.2f);
        }

        protected void Run(string commands)
        {
            // Each line is one host command. An empty string still runs one empty command, because
            // Split returns one empty element.
            foreach (string line in commands.Split('\n'))
            {
                Shell.Execute(line);
            }
        }

        protected string Show()
        {
            return Shell.Show();
        }

        // The text of the confirmation box while it is open, else null.
        protected string Dialog()
        {
            UIConfirmationBox box = UISingleton<UIConfirmationBox>.Instance;
            // Returns null when no box exists or it is closed. An open box must have root/labBody,
            // or the lookup fails.
            return box != null && box.opening ? box.transform.Find("root/labBody").GetComponent<UILabel>().text : null;
        }

        // The text of the active label or input at the end of the path.
        protected string Label(string path)
        {
            foreach (GameObject root in EngineLoop.Roots)
            {
                foreach (UILabel label in root.GetComponentsInChildren<UILabel>())
                {
                    // Matching on a "/" boundary keeps "ID" from matching "loginID". In each root,
                    // labels are searched before inputs, and the first match wins.
                    if (PathOf(label.transform).EndsWith("/" + path))
                    {
                        return label.text;
                    }
                }
                foreach (UIInput input in root.GetComponentsInChildren<UIInput>())
                {
                    if (PathOf(input.transform).EndsWith("/" + path))
                    {
                        return input.value;
                    }
                }
            }
            return null;
        }

        private static string PathOf(Transform t)
        {
            // The path runs from the scene root down, as "Panel/root/lab".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        // A save slot as the world would write it.
        protected static void SaveLocally(string name)
        {
            DataManager.I.currData = new GameData();
            DataManager.I.SaveData(name);
        }

        // Logs in as ann@x.com, makes the named local saves, and starts the game again to its main buttons.
        protected void EnterWithSaves(params string[] names)
        {
            Register("ann@x.com", "secret1");
            Login("ann@x.com", "secret1");
            foreach (string name in names)
            {
                SaveLocally(name);
            }
            // The saves are written after logging in. The restart makes the title screen read them
            // as a new launch would.
            Start();
            Run("click m_BtnReturnLogin\nwait 0.2");
        }

        // Logs in, keeps the data as a local save slot and loads it from the title screen into the world.
        protected void EnterWorld(GameData data)
        {
            Register("ann@x.com", "secret1");
            Login("ann@x.com", "secret1");
            DataManager.I.currData = data;
            DataManager.I.SaveData("slot");
            Start();
            // Title, continue, choose the slot, load and accept. The last wait lets the world
            // scene finish loading.
            Run("click m_BtnReturnLogin\nwait 0.2\nclick btnContinue\nwait 0.2\nclick btn_Load\nclick btnAccept\nwait 0.5");
        }

        // Walks along the row to column x, a step a press, then turns up (dy 1) or down (dy -1).
        protected void GoTo(int x, int dy)
        {
            // dx is -1, 0 or 1 and is fixed before the loop, so the walk only goes one way along
            // the row.
            int dx = Math.Sign(x - PlayerControl.Instance.tX);
            while (PlayerControl.Instance.tX != x)
            {
                Run("press crosskey " + 50 * dx + " 0 0.2\nwait 0.3");
            }
            // The short press only turns the player, so whatever is above or below is what the A
            // button acts on.
            Run("press crosskey 0 " + 50 * dy + " 0.05\nwait 0.1");
        }

        protected void Register(string account, string password)
        {
            Run("click btnLogup\ntype logupID " + account + "\ntype logupPWD " + password + "\ntype logupConfrimPWD " + password
                + "\nclick btnToLogup\nwait 0.2\nclick btnAccept");
        }

        protected void Login(string account, string password)
        {
            Run("type loginID " + account + "\ntype loginPWD " + password + "\nclick btnToLogin\nwait 0.2");
        }

        public void Dispose()
        {
            // The engine is reset before the server stops, then the data folder is deleted. The
            // folder may never have been created if nothing was saved.
            EngineLoop.Reset();
            Server.Stop();
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
        }
    }
}
