/*
 * Declares an empty class whose only constructor does nothing.
 */
namespace FakeWebBrowserLibrary
{
	public class BrowserPlaceholder
	{
		public BrowserPlaceholder()
		{
		}
	}
}
