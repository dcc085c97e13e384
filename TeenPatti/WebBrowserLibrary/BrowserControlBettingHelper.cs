/*
 * Declares two navigation events with string payloads and methods for layout, loading, scripting
 * and teardown; every body is empty, so calls change nothing and neither event is raised.
 */
using System;

namespace WebBrowserLibrary
{
	public class BrowserControlBettingHelper
	{
		public event EventHandler<GenericEventArgs1<string>> OnBrowserNavigated;
		public event EventHandler<GenericEventArgs1<string>> OnBrowserNavigationFailed;

		public BrowserControlBettingHelper()
		{
		}
		/// <summary>
		/// The Url argument is ignored; only the empty parameterless constructor runs.
		/// </summary>
		public BrowserControlBettingHelper(Uri Url) : this()
		{
		}
		public void SetMargins(double left, double top, double right, double bottom)
		{
		}
		public void SetVisibility(bool isVisible)
		{
		}
		public void LoadURL(string url) {
		}
		public void EvaluateJS(string js) {
		}
		public void Destroy() {
		}
	}
}
