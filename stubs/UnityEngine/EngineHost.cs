// Stand-in only: the entry the host and tests use to run the engine's frames (not part of the engine's API).
using System;
using System.IO;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Fixed frame delta in seconds.</summary>
        public const float FrameDelta = 1f / 60f;

        private static string s_resources_root;

        /// <summary>Folder that Resources.Load reads; defaults to the Resources folder beside the program.</summary>
        public static string ResourcesRoot
        {
            get { return s_resources_root ?? Path.Combine(AppContext.BaseDirectory, "Resources"); }
            set { s_resources_root = value; }
        }

        /// <summary>Set once Application.Quit has been called.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Runs one frame: Start, FixedUpdate, Update, Invoke, coroutines, LateUpdate, OnGUI, end of frame, destroys.</summary>
        public static void Frame()
        {
            FrameLoop.RunFrame();
        }

        public static void Frames(int n)
        {
            for (int i = 0; i < n; i++) FrameLoop.RunFrame();
        }

        /// <summary>Destroys every object and clears the stand-in's statics (for tests).</summary>
        public static void Reset()
        {
            FrameLoop.Reset();
            Time.reset();
            PlayerPrefs.reset();
            Resources.reset();
            Screen.reset();
            RenderSettings.reset();
            GUI.reset();
            SceneManagement.SceneManager.reset();
            QuitRequested = false;
            s_resources_root = null;
        }
    }
}
