using System;
using System.IO;
using UnityEngine;
using Xunit;

// The Unity stand-in's scene is shared state: tests run one at a time, each on a fresh scene.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One start of the example host on a copy of src/Resources, with its own persistent data folder,
/// so the checkout stays clean. Commands go through the host as typed ones do.
/// </summary>
public sealed class ExampleRun : IDisposable
{
    public readonly string Root;
    public ExampleScene Scene { get; private set; }
    public Host Host { get; private set; }
    readonly StringWriter _output = new StringWriter();

    public ExampleRun(string mode, Action<string> beforeStart = null)
    {
        Root = Path.Combine(Path.GetTempPath(), "example-run-" + Guid.NewGuid().ToString("N"));
        CopyFolder(Path.Combine(SourceFolder(), "Resources"), Path.Combine(Root, "data", "Resources"));
        Directory.CreateDirectory(Path.Combine(Root, "persistent"));
        Application.dataPath = Path.Combine(Root, "data");
        Application.persistentDataPath = Path.Combine(Root, "persistent");
        beforeStart?.Invoke(Application.persistentDataPath);
        Start(mode);
    }

    /// <summary>
    /// Starts the app afresh over the same files, as a second launch on the phone does.
    /// </summary>
    public void Start(string mode)
    {
        Simulation.Reset();
        Resources.ClearRegistered();
        Debug.Clear();
        Screen.width = 1080;
        Screen.height = 1920;
        Firebase.Analytics.FirebaseAnalytics.Reset();
        Firebase.RemoteConfig.FirebaseRemoteConfig.Reset();
        GooglePlayGames.PlayGamesPlatform.Reset();
        UnityEngine.Advertisements.Advertisement.Reset();
        UnityEngine.Purchasing.TestStore.Reset();
        Scene = mode == "game" ? (ExampleScene)GameScene.Build() : EditorScene.Build();
        Simulation.Step(2);
        Host = new Host(Scene, _output);
    }

    /// <summary>
    /// Runs the commands and gives what they printed.
    /// </summary>
    public string Do(params string[] commands)
    {
        _output.GetStringBuilder().Clear();
        foreach (string command in commands)
        {
            Host.Run(command);
        }
        return _output.ToString();
    }

    /// <summary>
    /// Reads the commands as the host reads standard input, to their end or the game's own quit,
    /// and gives what they printed.
    /// </summary>
    public string RunAll(string input)
    {
        _output.GetStringBuilder().Clear();
        Host.RunAll(new StringReader(input));
        return _output.ToString();
    }

    public string DataFile(string name)
    {
        return Path.Combine(Application.dataPath, "Resources", name);
    }

    public void AssertNoErrors()
    {
        Assert.True(Debug.ErrorCount == 0, string.Join("\n", Debug.Messages));
    }

    public void Dispose()
    {
        Simulation.Reset();
        try { Directory.Delete(Root, true); } catch (IOException) { }
    }

    static string SourceFolder()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
            {
                return Path.Combine(dir.FullName, "src");
            }
        }
        throw new DirectoryNotFoundException("src/Resources not found above " + AppContext.BaseDirectory);
    }

    static void CopyFolder(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string file in Directory.GetFiles(from))
        {
            File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
        }
        foreach (string dir in Directory.GetDirectories(from))
        {
            CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }
    }
}
