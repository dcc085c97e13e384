/*
 * Downloads an image in a coroutine that runs on the given MonoBehaviour. On success the bytes are
 * written over AppData.GIFTS_IMAGE; on failure the error is only logged and the old file stays.
 */
using System.Collections;
using TeenPatti.Data;
using UnityEngine;

namespace TeenPatti.Helpers
{
    //fetches the gifts image the store names and keeps it as AppData.GIFTS_IMAGE
    public static class ImageHelper
    {
        public static void DownloadImage(MonoBehaviour owner, string url)
        {
            // The coroutine belongs to owner, so the download stops if owner is destroyed or
            // deactivated before it finishes.
            owner.StartCoroutine(downloadImage(url));
        }

        private static IEnumerator downloadImage(string url)
        {
            WWW w = new WWW(url);
            yield return w;
            if (w.error == null)
            {
                FileHelper.WriteAllBytes(AppData.GIFTS_IMAGE, w.bytes);
            }
            else
            {
                Debug.LogError("Gifts image download failed: " + w.error);
            }
            w.Dispose(); w = null;
            // Runs after the WWW is disposed, so memory the download held can be released.
            Resources.UnloadUnusedAssets();
        }
    }
}
