using UnityEngine;

/// <summary>
/// The in-app web page (help, about, support, policies, promotions, tournament lobby): a title bar
/// over the page, which WebBrowserLibrary.WebBrowserHelper (part 009) shows.
/// </summary>
public class WebViewManager : MonoBehaviour
{
	public UILabel title;

	public string Url { get; set; }

	public void openView(bool clearCache)
	{
		WebBrowserLibrary.WebBrowserHelper browser = WebBrowserLibrary.WebBrowserHelper.Instance;
		if (clearCache) {
			browser.ClearCookiesAndCache();
		}
		// Removing first keeps a single handler however often the view is opened.
		browser.OnError -= OnBrowserError;
		browser.OnError += OnBrowserError;
		// Shown before navigating, because an immediate error calls closeView from inside
		// NavigateToUrl and must not be undone afterwards.
		gameObject.SetActive(true);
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
		Debug.LogError("WebViewManager: cannot open " + Url + ": " + e.data_);
		closeView();
	}
}
