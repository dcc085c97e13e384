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

		public static WebBrowserHelper Instance { get; private set; }
		static WebBrowserHelper()
		{
			Instance = new WebBrowserHelper();
		}
			
		public void NavigateToUrl(string Url)
		{
		}

		public void ClearCookiesAndCache()
		{
		}

		public WebBrowserHelper()
		{
		}
	}
}
