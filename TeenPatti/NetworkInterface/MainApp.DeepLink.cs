/*
 * Turns a deep-link query string into one in-app action, and drives the main app's login and
 * network-change paths. DeepLinkAction splits the query into key/value pairs and closes the
 * rating, chip-purchase and profile views. It then acts on the first recognised key, checking keys
 * in a fixed order. The login methods fill m_config and hand off to DoLogin, which starts the XMPP
 * login only when logged out, not already logging in, and online. OnNetworkChange logs out when
 * connectivity drops and reuses the login path when it returns, while invite and coupon codes from
 * links or other callers all end in applyInviteCode.
 */
using libjingleCSharp.Source.engine;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using TeenPatti.Data;
using TeenPatti.Helpers;
using TeenPatti.Structs;
using TeenPatti.UiScripts;
using TeenPatti.UiScripts.GameScreens;
using TeenPatti.Utils;
using UnityEngine;

namespace TeenPatti.NetworkInterface
{
	public sealed partial class MainApp : MonoBehaviour, INotifyPropertyChanged
	{
		/// <summary>
		/// Returns true when a recognised key was handled. It returns false when logged out, when
		/// the query is null or empty, or when no key matches. It also returns false when
		/// play_tournament or play_six_patti carries an empty value, because those branches fall
		/// through to the final return.
		/// </summary>
		public bool DeepLinkAction(string queryParam)
		{
			// When logged out, the stored deep link stays as it is, because the clearing below
			// runs only past this check.
			if (this.isLoggedOut())
			{
				return false;
			}
			bool result = false;
			if (string.IsNullOrEmpty(queryParam))
			{
				result = false;
			}
			else
			{
				// The stored link is cleared before parsing, so it is gone even when no key below
				// matches.
				AppSettings.Instance.DeepLink = string.Empty;
				Dictionary<string, string> dictionary = new Dictionary<string, string>();
				// Example: "open_sku=gold&x" gives {open_sku: "gold", x: ""}. A repeated key keeps
				// its last value, and for "a=b=c" only "b" is kept as the value of a.
				string[] array = queryParam.Split(new char[]
				{
					'&'
				});
				for (int i = 0; i < array.Length; i++)
				{
					string text = array[i];
					string key = null;
					string value = string.Empty;
					if (text.Contains("="))
					{
						string[] array2 = text.Split(new char[]
						{
							'='
						});
						// A pair with nothing before the '=', such as "=5", leaves key null and is
						// skipped below.
						if (!string.IsNullOrEmpty(array2[0]))
						{
							key = array2[0];
						}
						if (!string.IsNullOrEmpty(array2[1]))
						{
							value = array2[1];
						}
					}
					else
					{
						key = text;
					}
					if (key != null)
					{
						dictionary[key] = value;
					}
				}
				// The overlays are closed for every link that gets this far, including links whose
				// key matches no branch.
				MainActivity component = MainApplication.mApp.mainPanel.GetComponent<MainActivity>();
				if (component != null)
				{
					component.OnCloseRatingDialogue();
					component.OnCloseBuyChipsDialoguePressed();
					component.closeUserProfile();
				}
				// Only the first matching key in this chain is acted on. For example,
				// "tpcinvite=X&play_public" redeems X and never joins a table.
				string text2 = null;
				if (dictionary.TryGetValue("play_tournament", out text2))
				{
					if (!string.IsNullOrEmpty(text2))
					{
						// short.Parse bounds the id to -32768..32767 before it is widened into the
						// shared value_url field.
						this.value_url = (int)short.Parse(text2);
						MainApplication.mApp.dialogJoinTournament.SetActive(true);
						return true;
					}
				}
				else if (dictionary.TryGetValue("tpcinvite", out text2))
				{
					string text3 = null;
					// If the link has no type parameter, text3 stays null and the coupon goes out
					// with a null type.
					dictionary.TryGetValue("type", out text3);
					RedeemCouponStruct redeemCouponStruct = new RedeemCouponStruct();
					redeemCouponStruct.couponCode = text2;
					redeemCouponStruct.couponType = text3;
					this.applyInviteCode(redeemCouponStruct);
					return true;
				}
				else if (dictionary.TryGetValue("play_six_patti", out text2))
				{
					if (!string.IsNullOrEmpty(text2))
					{
						this.value_url = (int)short.Parse(text2);
						m_mainApp.Join6PattiTournamentTable(this.value_url);
						MainApplication.mApp.dialogJoin6PattiTournament.SetActive(true);
						return true;
					}
				}
				else if (dictionary.TryGetValue("open_six_patti", out text2))
				{
					// The dialog opens whether or not a level is given; when one is given, its
					// panel is set to that level.
					MainApplication.mApp.dialogJoin6PattiTournament.SetActive(true);
					if (!string.IsNullOrEmpty(text2))
					{
						this.value_url = (int)short.Parse(text2);
						MainApplication.mApp.dialogJoin6PattiTournament.GetComponent<Join6PattiTournamentDialog>().setPanelInfoOnLevel(this.value_url);
					}
					return true;
				}
				else if (dictionary.TryGetValue("open_sku", out text2))
				{
					if (!string.IsNullOrEmpty(text2))
					{
						string sku = text2;
						MainApplication.mApp.showStore(sku, true);
					}
					return true;
				}
				else if (dictionary.TryGetValue("open_product_store", out text2))
				{
					MainApplication.mApp.showStore(null, true);
					return true;
				}
				else if (dictionary.TryGetValue("open_diamond_product_store", out text2))
				{
					MainApplication.mApp.showStore(null, false);
					return true;
				}
				else if (dictionary.TryGetValue("open_offer_wall", out text2))
				{
					string text4 = text2;
					// Only the value "tapjoy" opens an offer wall; any other value is still
					// reported as handled.
					if (text4 == "tapjoy")
					{
						MonoSingleton<TapjoyIntegration>.Instance.ShowPlacementInApp();
					}
					return true;
				}
				else if (dictionary.TryGetValue("open_webview_inside", out text2))
				{
					if (!string.IsNullOrEmpty(text2))
					{
						string text5 = text2;
						// The value is decoded first. It is then accepted only as an absolute http
						// or https URL whose host is game.example or ends in .game.example;
						// anything else is dropped but still returns true.
						text5 = Util.decodeUrl(text5);
						Uri uri;
						if (!Uri.TryCreate(text5, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)
							|| (uri.Host != "game.example" && !uri.Host.EndsWith(".game.example")))
						{
							return true;
						}
						WebViewManager component2 = MainApplication.mApp.goWebview.GetComponent<WebViewManager>();
						component2.Url = text5;
						component2.openView(true);
						component2.setTitle(string.Empty);
						MainApplication.mApp.goWebview.SetActive(true);
					}
					return true;
				}
				else if (dictionary.TryGetValue("open_webview_outside", out text2))
				{
					if (!string.IsNullOrEmpty(text2))
					{
						string text6 = text2;
						text6 = Util.decodeUrl(text6);
						// The decoded URL goes to Application.OpenURL as it is.
						Application.OpenURL(text6);
					}
					return true;
				}
				else if (dictionary.TryGetValue("play_public", out text2))
				{
					Util.ShowSceneLoadingDialog("Joining Table..");
					m_mainApp.joinTable(null, null);
					return true;
				}
				else if (dictionary.TryGetValue("play_variation", out text2))
				{
					if (component != null)
					{
						component.OnVariationsClicked();
					}
					return true;
				}
				else if (dictionary.TryGetValue("play_vip", out text2))
				{
					// The VIP branches do nothing when the feature is not enabled, but they still
					// report the link as handled. IsVipTableModeEnabled is set to false before
					// OnVipTableBtnClick runs.
					if (m_mainApp.vipFeatureState == VipFeatureState.ENABLED)
					{
						AppSettings.Instance.IsVipTableModeEnabled = false;
						if (component != null)
						{
							component.OnVipTableBtnClick();
						}
					}
					return true;
				}
				else if (dictionary.TryGetValue("play_vip_public", out text2))
				{
					if (m_mainApp.vipFeatureState == VipFeatureState.ENABLED)
					{
						AppSettings.Instance.IsVipTableModeEnabled = false;
						if (component != null)
						{
							component.OnVipTableBtnClick();
						}
						Util.ShowSceneLoadingDialog("Joining Table..");
						m_mainApp.joinPremiumTable(null);
					}
					return true;
				}
				else if (dictionary.TryGetValue("play_vip_variation", out text2))
				{
					if (m_mainApp.vipFeatureState == VipFeatureState.ENABLED)
					{
						AppSettings.Instance.IsVipTableModeEnabled = false;
						if (component != null)
						{
							component.OnVipTableBtnClick();
							component.OnVariationsClicked();
						}
					}
					return true;
				}
				else if (dictionary.TryGetValue("invite_friends", out text2))
				{
					// These keys are recognised but take no action here, so such links count as
					// handled and stop the chain.
					return true;
				}
				else if (dictionary.TryGetValue("open_betting", out text2))
				{
					MainApplication.mApp.betting.SetActive(true);
					MainApplication.mApp.betting.GetComponent<BettingController>().enableBetScreenWithoutNotification();
					return true;
				}
				else if (dictionary.TryGetValue("join_table", out text2))
				{
					return true;
				}
				else if (dictionary.TryGetValue("send_gift", out text2))
				{
					return true;
				}
				else if (dictionary.TryGetValue("change_dealer", out text2))
				{
					return true;
				}
				else if (dictionary.TryGetValue("change_theme", out text2))
				{
					return true;
				}
				else if (dictionary.TryGetValue("apply_theme", out text2))
				{
					return true;
				}
				else if (dictionary.TryGetValue("change_language", out text2))
				{
					return true;
				}
				else if (dictionary.TryGetValue("open_share_dialog", out text2))
				{
					// The invite flow starts from a coroutine once msg_url is set, not at once.
					base.StartCoroutine(this.WaitAndStartInviteDialog());
					return true;
				}
				else if (dictionary.TryGetValue("redeem_coupon", out text2))
				{
					string couponCode = null;
					if (!string.IsNullOrEmpty(text2))
					{
						couponCode = text2;
						RedeemCouponStruct redeemCouponStruct2 = new RedeemCouponStruct();
						redeemCouponStruct2.couponCode = couponCode;
						this.applyInviteCode(redeemCouponStruct2);
					}
					return true;
				}
				else if (dictionary.TryGetValue("join_contest", out text2))
				{
					return true;
				}
				else if (dictionary.TryGetValue("rate_now", out text2))
				{
					if (component != null)
					{
						component.Rate();
					}
					return true;
				}
				else if (dictionary.TryGetValue("daily_bonus", out text2))
				{
					return true;
				}
				else if (dictionary.TryGetValue("turn_sound_off", out text2))
				{
					MainApplication.mApp.soundSettingsPanel.SetActive(true);
					AppSettings.Instance.IsGameSoundEnabled = false;
					MainApplication.mApp.soundSettingsPanel.GetComponent<SoundSettings>().UpdateDisbaleAllStatus();
					return true;
				}
				else if (dictionary.TryGetValue("turn_sound_on", out text2))
				{
					MainApplication.mApp.soundSettingsPanel.SetActive(true);
					AppSettings.Instance.IsGameSoundEnabled = true;
					MainApplication.mApp.soundSettingsPanel.GetComponent<SoundSettings>().UpdateDisbaleAllStatus();
					return true;
				}
				else
				{
					result = false;
				}
			}
			return result;
		}

		/// <summary>
		/// Checks msg_url once per frame, at the frame's end, and opens the invite flow on the main
		/// activity only after it becomes non-null. If it never gets set, the coroutine keeps
		/// waiting until it is stopped.
		/// </summary>
		private IEnumerator WaitAndStartInviteDialog()
		{
			while (this.msg_url == null)
			{
				yield return new WaitForEndOfFrame();
			}
			MainActivity mActivity = MainApplication.mApp.mainPanel.GetComponent<MainActivity>();
			if (mActivity != null)
			{
				mActivity.invitePressed();
			}
			yield break;
		}

		/// <summary>
		/// Runs only when logged out, and uses the stored guest id as both user name and password
		/// against the guest host. The guest-login event is logged even when there is no guest id
		/// and no login is tried.
		/// </summary>
		private void doLoginAsGuest()
		{
			if (!this.isLoggedOut())
			{
				return;
			}
			string guestId = AppSettings.Instance.GuestId;
			if (!string.IsNullOrEmpty(guestId))
			{
				this.m_config.User = guestId;
				this.m_config.Pass = guestId;
				this.m_config.Host = "guest.game.example";
				this.DoLogin();
			}
			AppsFlyerEventLogger.AddGuestLoginEvent(guestId);
		}

		/// <summary>
		/// Unlike the guest path, this sets the credentials and CurrentUser without checking the
		/// login state; DoLogin then decides whether a login actually starts. The user name is the
		/// account id prefixed with fb_.
		/// </summary>
		public void DoLoginAsFacebook()
		{
			this.m_config.User = "fb_" + AppSettings.Instance.FacebookAccountId;
			this.m_config.Pass = AppSettings.Instance.FacebookAccessToken;
			this.CurrentUser = new CurrentUser(Gender.Unknown, string.Empty, AppSettings.Instance.FacebookAccountId, null);
			this.DoLogin();
			AppsFlyerEventLogger.AddFacebookLoginEvent();
		}

		/// <summary>
		/// m_isLoggingIn keeps a second call from starting another login while one is under way.
		/// With no network nothing happens and the flag stays unset, so a later call can try again.
		/// </summary>
		public void DoLogin()
		{
			if (!this.isLoggedOut() || this.m_isLoggingIn)
			{
				return;
			}
			bool flag = Util.IsNetworkAvailable();
			if (flag)
			{
				this.m_isLoggingIn = true;
				this.m_jabber.DoLogin();
			}
		}

		/// <summary>
		/// isNetworkAvail must be text that bool.Parse accepts, such as "True" or "false" in any
		/// case. Listeners hear of the change before the logout or relogin runs.
		/// </summary>
		public void OnNetworkChange(string isNetworkAvail)
		{
			bool flag = bool.Parse(isNetworkAvail);
			EventHandler<GenericEventArgs1<bool>> onNetworkStateChange = this.OnNetworkStateChange;
			if (onNetworkStateChange != null)
			{
				onNetworkStateChange(this, new GenericEventArgs1<bool>(flag));
			}
			if (!flag)
			{
				this.DoLogout(false);
			}
			else
			{
				// Credentials already held in m_config allow a direct relogin; without them the
				// app falls back to its own login check.
				string user = this.m_config.User;
				string pass = this.m_config.Pass;
				if (!string.IsNullOrEmpty(user) && !string.IsNullOrEmpty(pass))
				{
					this.DoLogin();
				}
				else
				{
					MainApplication.mApp.checkLogin();
				}
			}
		}

		/// <summary>
		/// Redeems the code with no coupon type, unlike the tpcinvite link, which passes its type
		/// parameter.
		/// </summary>
		public void inviteCodeReceived(string invitecode)
		{
			RedeemCouponStruct redeemCouponStruct = new RedeemCouponStruct();
			redeemCouponStruct.couponCode = invitecode;
			this.applyInviteCode(redeemCouponStruct);
		}
	}
}
