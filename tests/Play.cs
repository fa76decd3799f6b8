using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in and the GameSparks service are one state per process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the example's scenes and drives them with the example's own commands.</summary>
static class Play
{
    static Play() => Scenes.Register();

    // Each test starts on its own PlayerPrefs file, service file and Random seed; a load is a new start.
    public static void Load(string scene, int seed = 1, string prefs = null, string players = null)
    {
        Host.Reset();
        PlayerPrefs.FilePath = prefs ?? NewFile();
        GameSparks.Api.Service.FilePath = players ?? NewFile();
        UnityEngine.Random.InitState(seed);
        Host.LoadScene(scene);
    }

    public static string NewFile() => Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

    public static string Run(params string[] lines) => string.Concat(lines.Select(Commands.Run));

    public static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();
}
