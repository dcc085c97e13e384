/*
 * Carries one ad's image URL, action key, action data and deeplink.
 */
namespace TeenPatti.Structs
{
	public class AdInfoData {
		public string adimageurl;
		public string actionkey;
		public string actiondata;
		public string deeplinkURL;
	}
}
