using System;
using System.IO;
using System.Linq;
using Rewired;
using Steamworks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the job tests: a fresh save folder, the game's scene builders, Steam off, and frames run
/// as the engine runs them.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected const float Step = 1f / 30f;
    readonly string dataFolder;

    protected GameTest()
    {
        dataFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataFolder);
        Application.persistentDataPath = dataFolder;
        Application.version = "1.0";
        SteamClientStandIn.Reset();
        Scenes.Register();
    }

    public void Dispose()
    {
        SteamClientStandIn.Reset();
        try { Directory.Delete(dataFolder, true); } catch (IOException) { }
    }

    protected static GameController gc => GameController.gc;

    protected static string ActiveScene => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;

    /// <summary>Runs frames of Step seconds until the given time has passed.</summary>
    protected static void Run(float seconds)
    {
        for (float t = 0f; t < seconds - 1e-4f; t += Step)
            Host.Frame(Step);
    }

    protected static void Frame()
    {
        Host.Frame(Step);
    }

    /// <summary>Presses the action for the next frame and runs that frame.</summary>
    protected static void Press(string action)
    {
        InputHost.Press(action);
        Frame();
    }

    protected static Material Mat(string name) => new Material(Shader.Find("Standard")) { name = name };

    /// <summary>A renderer with its material, as every seen object has in the scene.</summary>
    protected internal static MeshRenderer Mesh(GameObject go, string material = "")
    {
        MeshRenderer r = go.GetComponent<MeshRenderer>() ?? go.AddComponent<MeshRenderer>();
        r.material = Mat(material);
        return r;
    }

    protected static T Find<T>() where T : UnityEngine.Object
    {
        return UnityEngine.Object.FindObjectOfType<T>();
    }

    /// <summary>Starts in the main menu, clicks New Game and runs until the compound plays.</summary>
    protected static void StartNewGame()
    {
        Host.StartIn("main_menu");
        Frame();
        Find<UIMainMenu>().newGame.onClick.Invoke();
        Run(4.2f);
        Run(0.5f);
    }
}
