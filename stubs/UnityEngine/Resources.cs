// Stand-in of UnityEngine.Resources: no prefab or asset is packed here, so Load finds no object;
// a texture or material asked for by type is a blank one.
using System;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object Load(string path)
        {
            Debug.Log("Resources.Load: no asset " + path);
            return null;
        }

        public static T Load<T>(string path) where T : Object
        {
            Object blank = null;
            if (typeof(T).IsAssignableFrom(typeof(Texture2D))) blank = new Texture2D(2, 2);
            else if (typeof(T).IsAssignableFrom(typeof(Material))) blank = new Material(Shader.Find("Diffuse"));
            if ((object)blank == null) return (T)Load(path);
            blank.name = path.Substring(path.LastIndexOf('/') + 1);
            return (T)blank;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            return new AsyncOperation { isDone = true };
        }
    }
}
