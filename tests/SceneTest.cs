using System;
using System.IO;
using Services;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts the engine afresh with its own empty preferences file; the services run once.
/// </summary>
public abstract class SceneTest
{
    protected static readonly LocalServices Services = new LocalServices();
    static readonly string Prefs = Path.Combine(Path.GetTempPath(), "scene-test-prefs-" + Environment.ProcessId + ".json");

    protected SceneTest()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Prefs);
        File.Delete(Prefs);
        EngineHost.Reset();
    }

    /// <summary>
    /// Runs the example's commands, one a line.
    /// </summary>
    protected static string Run(string commands)
    {
        foreach (string line in commands.Split('\n'))
            Scene.Command(line.Trim());
        return EngineHost.Show();
    }

    protected static bl_StoreData StoreData
    {
        get { return (bl_StoreData)Resources.Load("StoreData", typeof(bl_StoreData)); }
    }
}
