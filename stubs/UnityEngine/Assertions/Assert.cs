// Stands in for the engine's UnityEngine.Assertions (the files name the namespace; no assertion of it is called).
namespace UnityEngine.Assertions
{
    public static class Assert
    {
    }
}
