/*
 * Holds an array of event arguments passed in at construction.
 */
namespace TeenPatti.NetworkInterface
{
	internal class JabberEvent
	{
		public JabberEvent (params object[] obj)
		{
			parameters = obj;
		}
		//the parameter array
		protected internal object[] parameters { get; protected set; }
	}
}
