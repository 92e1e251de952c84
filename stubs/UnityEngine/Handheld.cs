// Stands in for the engine's Handheld and GUIUtility: no movie player here (playing returns at once, as when the movie is cancelled) and the copy buffer is held in memory.
namespace UnityEngine
{
    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
        {
            Debug.Log("Handheld.PlayFullScreenMovie: " + path);
            return false;
        }
    }

    public enum FullScreenMovieControlMode
    {
        Full = 0,
        Minimal = 1,
        CancelOnInput = 2,
        Hidden = 3
    }

    public static class GUIUtility
    {
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }

    /// <summary>Camera parts that draw GUI elements and lens flares; nothing is drawn here.</summary>
    public sealed class GUILayer : Behaviour
    {
    }

    public sealed class FlareLayer : Behaviour
    {
    }
}
