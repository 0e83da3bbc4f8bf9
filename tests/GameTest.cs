// Starts the game the way the host does, in a data folder of the test's own, and drives it with the host's
// commands. The engine is one per process, so tests run one at a time.
using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public abstract class GameTest : IDisposable
    {
        protected readonly Shell Shell = new Shell(new StringWriter());

        protected readonly string DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Application.DataFolder = DataFolder;
            EngineLoop.RethrowExceptions = true;
            Scenes.Boot();
        }

        protected void Run(string commands)
        {
            foreach (string line in commands.Split('\n'))
            {
                Shell.Execute(line);
            }
        }

        public void Dispose()
        {
            EngineLoop.Reset();
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
        }
    }
}
