// Stands in for the engine's UnityEngine.SocialPlatforms (the files name the namespace; nothing of it is called).
namespace UnityEngine.SocialPlatforms
{
    public interface ISocialPlatform
    {
    }
}
