using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The engine and the game's singletons are static: tests run one at a time.</summary>
[CollectionDefinition("Engine", DisableParallelization = true)]
public class EngineCollection { }

/// <summary>
/// A fresh engine per test: Engine.Reset with a new temporary persistent folder, and the game's
/// singleton statics (SingletonBase, MonoSingletonBase, SingletonMonoBehaviour) cleared.
/// Restart() starts the game again on the same folder, as a second launch does.
/// </summary>
public static class TestEnv
{
    public static string SaveFolder { get; private set; }

    public static void Fresh(int seed = 1)
    {
        SaveFolder = Path.Combine(Path.GetTempPath(), "dino-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(SaveFolder);
        Restart(seed);
    }

    public static void Restart(int seed = 1)
    {
        Engine.Reset(SaveFolder);
        UnityEngine.Random.InitState(seed);
        ResetSingletons();
    }

    /// <summary>
    /// A first start of the game as the start program does it: its scenes registered, MainScene
    /// loaded, and frames stepped until the main menu shows.
    /// </summary>
    public static void StartGame(bool reward = false, int seed = 1)
    {
        Fresh(seed);
        BuildSetting.Instance.showRedGift = reward;
        Scenes.Register();
        Engine.LoadScene(Scenes.Main);
        Engine.Run(2);
    }

    /// <summary>
    /// Runs one typed command of the start program and returns what it printed.
    /// </summary>
    public static string Type(string command)
    {
        StringWriter output = new StringWriter();
        Program.Command(command, output);
        return output.ToString();
    }

    static void ResetSingletons()
    {
        Type[] bases = { typeof(SingletonBase<>), typeof(MonoSingletonBase<>), typeof(SingletonMonoBehaviour<>) };
        foreach (Type type in typeof(PlayerData).Assembly.GetTypes())
        {
            for (Type b = type.BaseType; b != null; b = b.BaseType)
            {
                if (!b.IsGenericType || b.ContainsGenericParameters || Array.IndexOf(bases, b.GetGenericTypeDefinition()) < 0)
                    continue;
                foreach (FieldInfo f in b.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            }
        }
        // BuildSetting keeps its loaded asset in a static too; tests change its fields.
        typeof(BuildSetting).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        // A quit ends CoroutineManager's service for the process; a new launch starts without it.
        typeof(CoroutineManager).GetField("_applicationIsQuitting", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
    }
}
