// Stand-in of UnityEngine.SceneManagement and UnityEngine.SocialPlatforms: the game imports these
// namespaces and calls nothing in them (levels are loaded through Application.LoadLevel).
namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
    }
}
