// Stand-in of the phone's web browser control (not on these machines): NavigateToUrl logs the page it
// would show; a URL that is not an absolute http or https address raises OnError, as a failed
// navigation does.
using System;
using System.IO.IsolatedStorage;

namespace WebBrowserLibrary
{
	public class GenericEventArgs1<T>: EventArgs
	{
		public T data_;
		public GenericEventArgs1(T data)
		{
			data_ = data;
		}
	}
	public class WebBrowserHelper
	{
		public event EventHandler<GenericEventArgs1<string>> OnBrowserNavigatedAquired;
		public event EventHandler<GenericEventArgs1<string>> OnError;
		public event EventHandler OnCompleted;

		/// <summary>
		/// One shared instance, made when the type is first used. WebViewManager subscribes to it.
		/// </summary>
		public static WebBrowserHelper Instance { get; private set; }
		static WebBrowserHelper()
		{
			Instance = new WebBrowserHelper();
		}
			
		public void NavigateToUrl(string Url)
		{
			Uri uri;
			// Null, relative and non-web addresses such as file or mailto fail here and raise
			// OnError with no page shown.
			if (!Uri.TryCreate(Url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
			{
				if (OnError != null)
					OnError(this, new GenericEventArgs1<string>("navigation failed"));
				return;
			}
			Console.WriteLine("WebBrowserHelper: showing " + uri);
		}

		public void ClearCookiesAndCache()
		{
		}

		public WebBrowserHelper()
		{
		}
	}
}
