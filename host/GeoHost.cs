// The start: does the engine's part and no more. It creates the first scene's object (the one
// holding SysManagerDummyObj), points the web servers the client names at this machine, and runs
// the engine stand-in's frames; everything else is the client's own code.
using System;
using System.IO;
using UnityEngine;

public static class GeoHost
{
    /// <summary>Frames run when the command line gives no number.</summary>
    public const int DEFAULT_FRAMES = 600;

    /// <summary>Folder beside the program holding the web servers' files (copied from stubs/web).</summary>
    public static string DefaultWebRoot
    {
        get { return Path.Combine(AppContext.BaseDirectory, "web"); }
    }

    /// <summary>
    /// Points the client's web settings at folders of this machine, read as file:// addresses:
    /// www (shop, maintenance), cdn (versions, asset bundles) and auth under the given root.
    /// </summary>
    public static void PointWebAt(string _web_root)
    {
        ApplicationSettings.WebDomain = to_file_url(Path.Combine(_web_root, "www"));
        ApplicationSettings.CdnDomain = to_file_url(Path.Combine(_web_root, "cdn"));
        ApplicationSettings.AuthDomain = to_file_url(Path.Combine(_web_root, "auth"));
    }

    /// <summary>
    /// The first scene: one object holding SysManagerDummyObj, created as the engine loads a scene.
    /// </summary>
    public static GameObject CreateFirstScene()
    {
        create_startup_logo();
        GameObject scene_object = new GameObject("SysManagerDummyObj");
        scene_object.AddComponent(Type.GetType("SysManagerDummyObj, Geo", true));
        return scene_object;
    }

    /// <summary>
    /// The first scene's logo screen, which the client finds by name (StartUpLogoController).
    /// The scene is made in the engine's editor and not held in the repo, so its objects stand
    /// bare: the names and components the code reads, no art.
    /// </summary>
    private static void create_startup_logo()
    {
        GameObject root = new GameObject("StartUpLogo");
        root.AddComponent<UnityEngine.UI.Button>();
        foreach (string name in new string[] { "Logo_SYVALIX", "Logo_Garnorex", "Logo_CRI", "CautionStatement", "Logo_Fillter" })
        {
            GameObject child = new GameObject(name);
            child.transform.SetParent(root.transform);
            child.AddComponent<UnityEngine.UI.Image>();
        }
        new GameObject("HideFilter").transform.SetParent(root.transform);
    }

    /// <summary>
    /// Runs frames until the count is reached or the application asks to quit; returns the frames run.
    /// </summary>
    public static int Run(int _frames)
    {
        int count = 0;
        while (count < _frames && !EngineHost.QuitRequested)
        {
            EngineHost.Frame();
            count++;
        }
        return count;
    }

    public static int Main(string[] args)
    {
        int frames = DEFAULT_FRAMES;
        if (args.Length > 0 && !int.TryParse(args[0], out frames))
        {
            Console.Error.WriteLine("usage: GeoHost [frames]");
            return 2;
        }

        PointWebAt(DefaultWebRoot);
        CreateFirstScene();
        int run = Run(frames);
        Console.WriteLine("GeoHost: ran " + run + " frames" + (EngineHost.QuitRequested ? " (application quit)" : ""));
        return 0;
    }

    private static string to_file_url(string _path)
    {
        return new Uri(Path.GetFullPath(_path)).AbsoluteUri;
    }
}
