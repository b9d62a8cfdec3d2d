/*
 * Base class for the engine tests. Each test gets a fresh engine, its own persistent-data folder
 * under the temp path, and its console output captured into Log. Dispose puts the console back,
 * resets the engine again and deletes the folder. Parallel runs are turned off for the whole
 * assembly because every test swaps process-wide state: Console.Out and an environment variable.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Welravia.Tests
{
    /// <summary>A fresh engine with its own persistent-data folder; Start boots the host as the start command does.</summary>
    public abstract class EngineTest : IDisposable
    {
        /// <summary>
        /// The GUID in "N" form is 32 hex digits with no dashes, so each test gets a folder name of
        /// its own.
        /// </summary>
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "welravia-" + Guid.NewGuid().ToString("N"));
        protected readonly StringWriter output = new StringWriter();
        readonly TextWriter console = Console.Out;

        protected EngineTest()
        {
            // This runs before PlayerPrefs.Reload and Engine.Reset, so anything they read from the
            // persistent-data path already points at this test's folder.
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
            PlayerPrefs.Reload();
            Engine.Reset();
            PixelCrushers.DialogueSystem.Localization.Language = "";
            PixelCrushers.DialogueSystem.DialogueManager.ResetDatabase(PixelCrushers.DialogueSystem.DatabaseResetOptions.RevertToDefault);
            PixelCrushers.DialogueSystem.DialogueManager.StopConversation();
            // Output is captured only after the resets, so anything they print goes to the
            // previous writer and not into Log.
            Console.SetOut(output);
        }

        protected Example.Host Start()
        {
            var host = new Example.Host();
            host.Boot();
            return host;
        }

        protected static string Layout(string name)
        {
            var dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "example"))) dir = Path.GetDirectoryName(dir);
            return Path.Combine(dir, "example", "layouts", name);
        }

        protected string Log { get { return output.ToString(); } }

        public void Dispose()
        {
            // The saved writer is restored first, so output from the reset and the cleanup below
            // no longer goes into this test's capture.
            Console.SetOut(console);
            Engine.Reset();
            PlayerPrefs.Reload();
            // The folder is deleted only if it exists, and its contents are deleted with it.
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
        }
    }
}
