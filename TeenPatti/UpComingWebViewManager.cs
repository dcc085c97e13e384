using UnityEngine;

/// <summary>
/// The betting web pages (upcoming matches, complete bet history) under the betting title bar:
/// a WebViewManager that the betting screen opens without clearing the browser's cache.
/// </summary>
public class UpComingWebViewManager : WebViewManager
{
    /// <summary>
    /// Passes false, so the pages open without clearing the browser cache.
    /// </summary>
    public void openView()
    {
        openView(false);
    }
}
