using System.Collections.Generic;
using Facebook.Unity;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Utils;
using UnityEngine;

/// <summary>
/// A Facebook token is saved but not the account it belongs to: asks Facebook again, then logs in
/// with the account it answers, or clears the saved login and goes back to the login screen.
/// </summary>
public class FacebookHelper
{
	private static FacebookHelper instance;

	public static FacebookHelper Instance {
		get {
			if (instance == null) {
				instance = new FacebookHelper();
			}
			return instance;
		}
	}

	public void checkForFacebookLogin(string accessToken)
	{
		FB.Init();
		List<string> permission = new List<string>();
		permission.Add("public_profile");
		permission.Add("email");
		permission.Add("user_friends");
		FB.LogInWithReadPermissions(permission, LoginCallback);
	}

	void LoginCallback(ILoginResult result)
	{
		// Needs an object tagged TAG_GAME_CONTROLLER that carries MainApplication. It is looked up
		// before the result is checked because both branches use it.
		MainApplication mApp = GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
		if (result.Error == null && FB.IsLoggedIn) {
			// Token and account id are stored before checkLogin is called, so they are in
			// AppSettings when it runs.
			AppSettings.Instance.FacebookAccessToken = result.AccessToken.TokenString;
			AppSettings.Instance.FacebookAccountId = result.AccessToken.UserId;
			MainApp.m_mainApp.SetLoggingInAsFacebook();
			mApp.checkLogin();
		} else {
			AppSettings.Instance.clearFbLoginCredentials();
			mApp.showLoginPanel();
		}
	}
}
