// Stand-in of UnityEngine.AssetBundle, WebCamTexture and Ping: no bundle, camera or network probe is
// here. A bundle holds no asset; a Ping sends nothing (no run may reach the address it names) and so
// is never done.
namespace UnityEngine
{
    public class AssetBundle : Object
    {
        public Object LoadAsset(string name)
        {
            return null;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }
    }

    public class WebCamTexture : Texture
    {
    }

    public sealed class Ping
    {
        public readonly string ip;

        public Ping(string address)
        {
            ip = address;
        }

        public bool isDone
        {
            get { return false; }
        }
    }
}
