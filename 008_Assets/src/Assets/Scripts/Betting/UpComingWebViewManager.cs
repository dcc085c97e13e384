using UnityEngine;

/// <summary>
/// The betting web pages (upcoming matches, complete bet history) under the betting title bar,
/// shown by WebBrowserLibrary.WebBrowserHelper (part 009).
/// </summary>
public class UpComingWebViewManager : MonoBehaviour
{
    public UILabel title;

    public string Url { get; set; }

    public void openView()
    {
        WebBrowserLibrary.WebBrowserHelper browser = WebBrowserLibrary.WebBrowserHelper.Instance;
        browser.OnError -= OnBrowserError;
        browser.OnError += OnBrowserError;
        browser.NavigateToUrl(Url);
    }

    public void setTitle(string text)
    {
        title.text = text;
    }

    public void closeView()
    {
        WebBrowserLibrary.WebBrowserHelper.Instance.OnError -= OnBrowserError;
        gameObject.SetActive(false);
    }

    void OnBrowserError(object sender, WebBrowserLibrary.GenericEventArgs1<string> e)
    {
        Debug.LogError("UpComingWebViewManager: cannot open " + Url + ": " + e.data_);
        closeView();
    }
}
