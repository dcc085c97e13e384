/*
 * Drives the mini-casino admin requests and the cricket betting requests of MainApp. Each test
 * logs in as a guest, prepares the replies it needs with Reply before making the call, and runs
 * frames until an event handler sees the result. It then checks both the XML request sent, read
 * back with Request, and the state MainApp keeps. The casino tests share LoadCasinos, which fills
 * casinoInfo_ with two groups and two users that later tests change in place. The betting tests
 * build on PushBetStuff and LoadMatch, which set the betting servers and the default match m2 that
 * later requests are addressed to.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Poker.Structs;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.Utils;
using UnityEngine;
using Xunit;

namespace TeenPatti.Tests
{
    // The mini-casino admin and the cricket betting through MainApp (MainApplication beside it with an inactive
    // casino panel), logged in as a guest, against the server stand-in.
    [Collection("MainApp")]
    public class CasinoAndBettingTests : MainAppSession
    {
        /// <summary>
        /// The version and platform every call here passes; the group-info test checks that they
        /// appear in the request as the version and platform elements.
        /// </summary>
        private const string Version = "2.1";
        private const string Platform = "teenpattiliveandroid";
        /// <summary>
        /// The two group ids in the order the LoadCasinos reply lists them, so tests index the
        /// group list with 0 for Casino1 and 1 for Casino2.
        /// </summary>
        private const string Casino1 = "casino1@groups.localhost";
        private const string Casino2 = "casino2@groups.localhost";
        /// <summary>
        /// Created for each test instance and handed to MainApplication inactive, so the group-info
        /// test can tell by activeSelf that handling the reply opened it.
        /// </summary>
        private readonly GameObject casinoPanel_ = new GameObject("CasinoPanel");
        /// <summary>
        /// Filled by the OnManageCasinoInfoReceived handler in LoadCasinos and null until the group
        /// info has arrived, which is the condition LoadCasinos waits on.
        /// </summary>
        private miniCasinoAdminInfoStruct casinoInfo_;

        public CasinoAndBettingTests()
        {
            // Starting inactive makes the later activeSelf assertion meaningful, because only the
            // handling of the group info can have switched it on.
            casinoPanel_.SetActive(false);
            controller_.AddComponent<MainApplication>().casinoPanel = casinoPanel_;
        }

        public override void Dispose()
        {
            base.Dispose();
            // The panel is created without a parent, so it is removed here by itself after the
            // base session is torn down.
            UnityEngine.Object.DestroyImmediate(casinoPanel_);
        }

        // the admin's two casinos and their two users, as the manage-casino screen asks for them
        private void LoadCasinos()
        {
            // The login comes first, and the reply below is prepared before getAdminGroupInfo so
            // that it is ready when the request goes out.
            LogInAsGuest();
            // Group one is active with 5 invites and nothing pending; group two is inactive with 2
            // invites and 700 turnover pending. Both users are in group one: u1 has balance 1000,
            // limit 200 and 50 used; u2 has 3000, 400 and none used. Later tests change these
            // numbers.
            Reply("teenpatti_iq_admingroupinfo", "<query xmlns='teenpatti:iq:admingroupinfo'><groups>"
                  + "<group><group_id>" + Casino1 + "</group_id><group_name>Raj Club</group_name><group_balance>90000</group_balance>"
                  + "<invites_left>5</invites_left><is_active>1</is_active><pending_turnover>0</pending_turnover></group>"
                  + "<group><group_id>" + Casino2 + "</group_id><group_name>Night Club</group_name><group_balance>4000</group_balance>"
                  + "<invites_left>2</invites_left><is_active>0</is_active><pending_turnover>700</pending_turnover></group></groups><users>"
                  + "<user><user_id>u1</user_id><user_name>Amit</user_name><group_id>" + Casino1 + "</group_id><balance>1000</balance>"
                  + "<credit_limit>200</credit_limit><credit_used>50</credit_used><status>active</status><seat_no>1</seat_no></user>"
                  + "<user><user_id>u2</user_id><user_name>Sunil</user_name><group_id>" + Casino1 + "</group_id><balance>3000</balance>"
                  + "<credit_limit>400</credit_limit><credit_used>0</credit_used><status>active</status><seat_no>2</seat_no></user></users></query>");
            // The handler keeps the struct the event carries; the group-info test asserts it is
            // the very object MainApp holds as casinoInfo, so later changes show through this
            // reference too.
            mainApp_.OnManageCasinoInfoReceived += (s, e) => casinoInfo_ = e.data_;
            mainApp_.getAdminGroupInfo(Version, Platform, "all_groups", string.Empty);
            // The assertion fails with this message when RunFramesUntil does not report that the
            // event was seen.
            Assert.True(RunFramesUntil(() => casinoInfo_ != null), "OnManageCasinoInfoReceived not raised");
        }

        [Fact]
        public void GroupInfoBecomesTheCasinoInfoAndShowsTheCasinoPanel()
        {
            LoadCasinos();

            // The three arguments of getAdminGroupInfo appear in the request, in order, as
            // version, platform and info_type.
            Assert.Contains("<version>2.1</version><platform>teenpattiliveandroid</platform><info_type>all_groups</info_type>",
                            Request("teenpatti:iq:admingroupinfo"));
            // Same rather than Equal: the event hands out the stored struct itself.
            Assert.Same(mainApp_.casinoInfo, casinoInfo_);
            List<MiniCasinoAdminAllGroupsInfoStruct> groups = casinoInfo_.m_miniCasinoAdminAllGroupsInfoStruct;
            // ConvertAll keeps list order, so this also checks that the groups come in the reply's
            // order.
            Assert.Equal(new[] { "Raj Club", "Night Club" }, groups.ConvertAll(g => g.m_groupName));
            Assert.Equal(Casino2, groups[1].m_groupId);
            Assert.Equal("4000", groups[1].m_groupBalance);
            // An is_active of 0 reads as false; the settle and push tests later expect this group
            // to become active.
            Assert.False(groups[1].m_isActive);
            Assert.Equal("700", groups[1].m_pendingTurnOver);
            List<MiniCasinoAdminAllUsersInfoStruct> users = casinoInfo_.m_minicasinoAdminAllUsersInfoStruct;
            Assert.Equal(new[] { "Amit", "Sunil" }, users.ConvertAll(u => u.m_userName));
            Assert.Equal("u2", users[1].m_userId);
            Assert.Equal("3000", users[1].m_balance);
            Assert.Equal("400", users[1].m_creditLimit);
            // Index 0 here, because only the first user has credit used (50).
            Assert.Equal("50", users[0].m_creditUsed);
            Assert.Equal("2", users[1].m_seatNumber);
            Assert.True(casinoPanel_.activeSelf);
        }

        // a new coupon uses one of its casino's invites; regenerated, it keeps its place under the new code
        [Fact]
        public void CouponIsAddedToItsCasinoAndRegeneratedInPlace()
        {
            LoadCasinos();
            int retrieved = 0;
            // Counts events so that the coupon creation and the regeneration can each be waited
            // for: 1 after the first call, 2 after the second.
            mainApp_.OnInviteUserInfoRetrieved += (s, e) => retrieved++;
            Reply("teenpatti_iq_admingroupcreatecoupon", "<query xmlns='teenpatti:iq:admingroupcreatecoupon'><coupon_code>RAJ111</coupon_code>"
                  + "<deeplink>http://tp.example/RAJ111</deeplink><seat_no>3</seat_no><msg>Join my casino</msg></query>");

            // Only the group id is passed; the test finds it as the to attribute of the coupon
            // request.
            mainApp_.getAdminGroupCreateCoupon(Version, Platform, Casino1);

            Assert.True(RunFramesUntil(() => retrieved == 1), "no coupon");
            Assert.Contains("to=\"" + Casino1 + "\"", Request("teenpatti:iq:admingroupcreatecoupon"));
            // The LoadCasinos reply has no invites, so Single shows that exactly one entry was
            // added.
            MiniCasinoAdminAllUsersInviteInfoStruct coupon = Assert.Single(mainApp_.casinoInfo.m_minicasinoAllUsersInviteInfoStruct);
            Assert.Equal(Casino1, coupon.m_groupId);
            Assert.Equal("RAJ111", coupon.m_couponCode);
            Assert.Equal("3", coupon.m_seatNumber);
            Assert.Equal("Join my casino", coupon.m_message);
            // The coupon is charged to its own group: group one goes from 5 invites to 4, while
            // group two keeps 2.
            Assert.Equal("4", mainApp_.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct[0].m_invitesLeft);
            Assert.Equal("2", mainApp_.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct[1].m_invitesLeft);

            // The regenerate reply names both the old code RAJ111 and the new code RAJ222; the old
            // code is how the existing entry is found.
            Reply("teenpatti_iq_groupregenratecoupon", "<query xmlns='teenpatti:iq:groupregenratecoupon'><coupon_code>RAJ111</coupon_code>"
                  + "<new_coupon_code>RAJ222</new_coupon_code><deeplink>http://tp.example/RAJ222</deeplink><seat>3</seat></query>");
            mainApp_.getadminRegenerateCouponcode(Version, Platform, Casino1, "RAJ111");

            Assert.True(RunFramesUntil(() => retrieved == 2), "not regenerated");
            Assert.Contains("<coupon_code>RAJ111</coupon_code>", Request("teenpatti:iq:groupregenratecoupon"));
            // The coupon reference taken before regenerating now reads RAJ222, so the entry was
            // changed in place and not replaced by a new object.
            Assert.Equal("RAJ222", coupon.m_couponCode);
            Assert.Equal("http://tp.example/RAJ222", coupon.m_deeplink);
        }

        // the amounts the server confirms are added to the user it names
        [Fact]
        public void BalanceAndCreditLimitAreAddedToTheirUser()
        {
            LoadCasinos();
            // Taken before the updates, so the checks below read the same list and its entries;
            // the amounts must be written into those existing entries.
            List<MiniCasinoAdminAllUsersInfoStruct> users = mainApp_.casinoInfo.m_minicasinoAdminAllUsersInfoStruct;
            bool balance = false, credit = false;
            mainApp_.OnUserBalanceUpdateInfoRetrieved += (s, e) => balance = true;
            mainApp_.OnUserCreditLimitUpdateInfoRetrieved += (s, e) => credit = true;
            // Each reply echoes the player id and the same amount the request sends, 500 for the
            // balance and 300 for the credit limit.
            Reply("teenpatti_iq_groupadminupdateuserbalance", "<query xmlns='teenpatti:iq:groupadminupdateuserbalance'><player_id>u2</player_id><amount>500</amount></query>");
            Reply("teenpatti_iq_groupadminupdatecreditlimit", "<query xmlns='teenpatti:iq:groupadminupdatecreditlimit'><player_id>u2</player_id><amount>300</amount></query>");

            mainApp_.setUserBalance(Version, Platform, Casino1, "u2", "500");
            // Each update is waited for before the next call is made, so the two requests are
            // handled one after the other.
            Assert.True(RunFramesUntil(() => balance), "OnUserBalanceUpdateInfoRetrieved not raised");
            mainApp_.setUserCreditLimit(Version, Platform, Casino1, "u2", "300");
            Assert.True(RunFramesUntil(() => credit), "OnUserCreditLimitUpdateInfoRetrieved not raised");

            Assert.Contains("<player_id>u2</player_id><amount>500</amount>", Request("teenpatti:iq:groupadminupdateuserbalance"));
            Assert.Contains("<player_id>u2</player_id><amount>300</amount>", Request("teenpatti:iq:groupadminupdatecreditlimit"));
            // The amounts are added rather than set: u2's balance is 3000 + 500 = 3500 and its
            // limit 400 + 300 = 700, while u1 stays at 1000 and 200.
            Assert.Equal("3500", users[1].m_balance);
            Assert.Equal("700", users[1].m_creditLimit);
            Assert.Equal("1000", users[0].m_balance);
            Assert.Equal("200", users[0].m_creditLimit);
        }

        // a seat's balance withdrawal sends its own amount, also after the seat's credit limit slider has moved
        [Fact]
        public void BalanceWithdrawalSendsItsOwnAmountAfterACreditLimitMove()
        {
            LoadCasinos();
            // A seat row built by hand, in which every UILabel field of
            // ManageCasinoScreenItemScript gets its own child label object.
            GameObject row = new GameObject("Seat_2");
            // Each call makes a new Label child under the row and returns its UILabel.
            Func<UILabel> label = () => { GameObject o = new GameObject("Label"); o.transform.parent = row.transform; return o.AddComponent<UILabel>(); };
            ManageCasinoScreenItemScript seat = row.AddComponent<ManageCasinoScreenItemScript>();
            seat.seatNo = label(); seat.userName = label(); seat.userBal = label(); seat.creditLimit = label(); seat.creditLimitUsed = label();
            seat.sliderUserBal = label(); seat.addedBal = label(); seat.sliderCreditLimit = label(); seat.addedCreditLimit = label();
            // A single label's object serves as all five object references, and the action object
            // also gets a UIButton.
            seat.action = seat.overlay = seat.settleBtn = seat.balanceSliderPanel = seat.creditSliderPanel = label().gameObject;
            seat.action.AddComponent<UIButton>();
            // A CasinoDialog under the name Const.CASINO_DIALOG, whose manage screen is inactive
            // and whose casino balance label reads 90000, group one's balance.
            GameObject dialog = new GameObject(Const.CASINO_DIALOG);
            GameObject manageScreen = dialog.AddComponent<CasinoDialog>().manageScreenHolder = label().gameObject;
            manageScreen.SetActive(false);
            manageScreen.AddComponent<ManagCasinoScreen>().casinoBalText = manageScreen.GetComponent<UILabel>();
            manageScreen.GetComponent<UILabel>().text = "90000";
            // Fills the row with u2's values from LoadCasinos: seat 2, balance 3000, limit 400,
            // none used, in group one.
            seat.setValues("2", "Sunil", "3000", "400", "0", "u2", Casino1, "90000", "active", true);
            UISlider slider = label().gameObject.AddComponent<UISlider>();

            // The balance slider at 0.5 of u2's 3000 balance gives a withdrawal of 1500, which is
            // sent as amount -1500.
            slider.value = 0.5f;
            seat.onBalanceMinusSliderValueChange(slider.gameObject);
            // Moving the credit slider to 0.25 afterwards must not change the balance amount that
            // the add button sends.
            slider.value = 0.25f;
            seat.onCrediteMinusSliderValueChange(slider.gameObject);
            seat.onBalanceAddBtnClick();

            // The wait ends once a request in the balance-update namespace has gone out.
            Assert.True(RunFramesUntil(() => Received("teenpatti:iq:groupadminupdateuserbalance")), "balance not sent");
            Assert.Contains("<player_id>u2</player_id><amount>-1500</amount>", Request("teenpatti:iq:groupadminupdateuserbalance"));
            // The hand-built objects are not children of controller_, so they are destroyed here.
            UnityEngine.Object.DestroyImmediate(dialog);
            UnityEngine.Object.DestroyImmediate(row);
        }

        // the settled casino has no turnover pending and is active again
        [Fact]
        public void SettledRakeClearsItsCasinosPendingTurnover()
        {
            LoadCasinos();
            bool settled = false;
            mainApp_.OnAdminSettleRakeInfoRetrieved += (s, e) => settled = true;

            // The settle is asked for group two, the group with 700 pending that is inactive.
            mainApp_.adminSettleCasinofee(Version, Platform, Casino2);

            Assert.True(RunFramesUntil(() => settled), "OnAdminSettleRakeInfoRetrieved not raised");
            Assert.Contains("to=\"" + Casino2 + "\"", Request("teenpatti:iq:groupadminsettlerake"));
            // After the settle, group two's pending turnover goes from 700 to 0 and it is active,
            // while its balance of 4000 is unchanged.
            MiniCasinoAdminAllGroupsInfoStruct casino2 = mainApp_.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct[1];
            Assert.Equal("0", casino2.m_pendingTurnOver);
            Assert.True(casino2.m_isActive);
            Assert.Equal("4000", casino2.m_groupBalance);
        }

        // an error reply to an admin request leaves the casinos as they were
        [Fact]
        public void RefusedSettleAndCouponChangeNoCasino()
        {
            LoadCasinos();
            bool settled = false, coupon = false, balance = false;
            mainApp_.OnAdminSettleRakeInfoRetrieved += (s, e) => settled = true;
            mainApp_.OnInviteUserInfoRetrieved += (s, e) => coupon = true;
            mainApp_.OnUserBalanceUpdateInfoRetrieved += (s, e) => balance = true;
            // Error bodies are set for the settle and the coupon, and a normal body for the
            // balance update.
            Reply("teenpatti_iq_groupadminsettlerake", "<error>Not allowed</error>");
            Reply("teenpatti_iq_admingroupcreatecoupon", "<error>No invites</error>");
            Reply("teenpatti_iq_groupadminupdateuserbalance", "<query xmlns='teenpatti:iq:groupadminupdateuserbalance'><player_id>u2</player_id><amount>500</amount></query>");

            // The three requests are sent back to back, in the same order as the replies above.
            mainApp_.adminSettleCasinofee(Version, Platform, Casino2);
            mainApp_.getAdminGroupCreateCoupon(Version, Platform, Casino1);
            mainApp_.setUserBalance(Version, Platform, Casino1, "u2", "500");

            // the replies come in order: the balance's comes after the two refusals
            Assert.True(RunFramesUntil(() => balance), "OnUserBalanceUpdateInfoRetrieved not raised");
            Assert.False(settled, "a refused settle was taken for success");
            Assert.False(coupon, "a refused coupon was taken for success");
            // Both values are unchanged: group two still has 700 pending and group one still has 5
            // invites, so neither error was applied.
            Assert.Equal("700", mainApp_.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct[1].m_pendingTurnOver);
            Assert.Equal("5", mainApp_.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct[0].m_invitesLeft);
        }

        // the server pushes a casino's new money and state
        [Fact]
        public void GroupMoneyUpdatePushUpdatesItsCasino()
        {
            LoadCasinos();

            // An unrequested set iq for group two with balance 5200, an empty status element, 1
            // invite left and nothing pending.
            server_.Push("<iq type='set' id='group1' from='groups.localhost'><query xmlns='teenpatti:iq:groupmoneyupdate'><group_id>" + Casino2 + "</group_id>"
                         + "<balance>5200</balance><status/><invites_left>1</invites_left><registered_users>3</registered_users><pending_turnover>0</pending_turnover></query></iq>");

            // Fetched before any frame runs, so the wait below can only succeed if the push is
            // written into this existing struct.
            MiniCasinoAdminAllGroupsInfoStruct casino2 = mainApp_.casinoInfo.m_miniCasinoAdminAllGroupsInfoStruct[1];
            Assert.True(RunFramesUntil(() => casino2.m_groupBalance == "5200"), "casino not updated");
            // With an empty status element, group two, inactive before, ends up active.
            Assert.True(casino2.m_isActive);
            Assert.Equal("1", casino2.m_invitesLeft);
            Assert.Equal("0", casino2.m_pendingTurnOver);
        }

        // the betting servers come with the bet stuff the server pushes after login
        private void PushBetStuff()
        {
            LogInAsGuest();
            // The push comes from bets.localhost, and that sender becomes bettingServer;
            // put_bet_server gives the separate server that bets are placed on.
            server_.Push("<iq type='set' id='bet1' from='bets.localhost'><query xmlns='bet:iq:getbetstuff'><bet_data>"
                         + "<show_icon_on_lobby>true</show_icon_on_lobby><put_bet_server>putbet.localhost</put_bet_server>"
                         + "<min_chip_for_bet>1000</min_chip_for_bet><no_notification>2</no_notification><upcoming_match_url>http://tp.example/up</upcoming_match_url>"
                         + "<betting_rules><heading>How to bet</heading><rule>Pick a team</rule><rule>Bets close at the toss</rule></betting_rules>"
                         + "</bet_data></query></iq>");
            // bettingServer is null until the push is handled, so it serves as the signal that the
            // push has arrived.
            Assert.True(RunFramesUntil(() => mainApp_.BettingInfo.bettingServer != null), "no betting info");
        }

        // the betting screen's matches, then the default match's info
        private MatchInfoStruct LoadMatch()
        {
            PushBetStuff();
            MatchInfoStruct info = null;
            // Only the match-info event is waited on; the match id list is read from
            // betMatchIdsStruct afterwards.
            mainApp_.onGetMatchInfoSuccess += (s, e) => info = e.data1_;
            // The match ids name m2 as the default. The info reply is for m2, with India at 1.8,
            // Australia at 2.1, min bet 0.5, odds timeout 30 and betting allowed.
            Reply("bet_iq_getmatchids", "<query xmlns='bet:iq:getmatchids'><match_ids><default>m2</default><next_match_label>Next</next_match_label>"
                  + "<matches><match><match_id>m1</match_id><match_name>ENG v SA</match_name></match>"
                  + "<match><match_id>m2</match_id><match_name>IND v AUS</match_name></match></matches></match_ids></query>");
            Reply("bet_iq_getmatchInfo", "<query xmlns='bet:iq:getmatchInfo'><match><match_id>m2</match_id><name>IND v AUS</name>"
                  + "<bet_data><min_bet>0.5</min_bet><max_bet>10</max_bet><default_bet>2</default_bet><odds_timeout>30</odds_timeout></bet_data>"
                  + "<teams><team><team_id>IND</team_id><team_name>India</team_name><team_flag>http://tp.example/in.png</team_flag><team_odds>1.8</team_odds></team>"
                  + "<team><team_id>AUS</team_id><team_name>Australia</team_name><team_odds>2.1</team_odds></team></teams>"
                  + "<match_info><place>Mumbai</place><match_status>live</match_status><betting_allowed>true</betting_allowed></match_info></match></query>");
            // One call brings both: the match ids are fetched and then the default match's info,
            // asked for by m2, as the tests check from the requests.
            mainApp_.GetBetMatches();
            Assert.True(RunFramesUntil(() => info != null), "no match info");
            return info;
        }

        [Fact]
        public void BetStuffPushBecomesTheBettingInfo()
        {
            PushBetStuff();

            BetStuffStruct betting = mainApp_.BettingInfo;
            // bettingServer comes from the push's from attribute, and putBetServer from the
            // put_bet_server element.
            Assert.Equal("bets.localhost", betting.bettingServer);
            Assert.Equal("putbet.localhost", betting.putBetServer);
            Assert.True(betting.m_showIconOnLobby);
            // Numeric elements are parsed: min_chip_for_bet becomes 1000 and no_notification
            // becomes 2.
            Assert.Equal(1000, betting.minChipsToBet);
            Assert.Equal(2, betting.m_noNotification);
            Assert.Equal("http://tp.example/up", betting.m_upcomingMatchesUrl);
            Assert.Equal("How to bet", betting.bettingRules.heading);
            // The rules keep the order of the rule elements and exclude the heading.
            Assert.Equal(new[] { "Pick a team", "Bets close at the toss" }, betting.bettingRules.rules);
        }

        // the matches ask for the default match's info; its odds, asked again, replace the teams' odds
        [Fact]
        public void MatchesBringTheDefaultMatchsInfoAndItsOdds()
        {
            MatchInfoStruct info = LoadMatch();

            // The match ids go to the betting server taken from the bet-stuff push.
            Assert.Contains("to=\"bets.localhost\"", Request("bet:iq:getmatchids"));
            Assert.Equal(new[] { "ENG v SA", "IND v AUS" }, mainApp_.betMatchIdsStruct.m_matchIds.ConvertAll(m => m.matchName));
            // The info request names the default match m2, not the first listed match m1.
            Assert.Contains(">m2</match_id>", Request("bet:iq:getmatchInfo"));
            Assert.Equal("IND v AUS", info.m_matchInfo.matchName);
            // min_bet 0.5 becomes m_minBetPercent.
            Assert.Equal(0.5f, info.m_betData.m_minBetPercent);
            Assert.Equal(30, info.m_betData.m_oddsTimeout);
            Assert.Equal(new[] { "India", "Australia" }, info.m_teams.ConvertAll(t => t.m_teamName));
            Assert.Equal("Mumbai", info.m_matchDetails.m_place);
            Assert.True(info.m_matchDetails.bettingAllowed);

            MatchInfoStruct updated = null;
            // A second handler; the one LoadMatch added stays attached as well.
            mainApp_.onGetMatchInfoSuccess += (s, e) => updated = e.data1_;
            // This reply lists AUS before IND with new odds, a shorter timeout and betting paused
            // with a message.
            Reply("bet_iq_getmatchOdds", "<query xmlns='bet:iq:getmatchOdds'><match><match_id>m2</match_id><odds_timeout>15</odds_timeout>"
                  + "<match_status>innings break</match_status><betting_allowed>false</betting_allowed><betting_notallowed_msg>Paused</betting_notallowed_msg>"
                  + "<teams><team><team_id>AUS</team_id><team_odds>1.6</team_odds></team><team><team_id>IND</team_id><team_odds>2.4</team_odds></team></teams></match></query>");
            mainApp_.getMatchOdds("m2");

            Assert.True(RunFramesUntil(() => updated != null), "no odds");
            Assert.Contains(">m2</match_id>", Request("bet:iq:getmatchOdds"));
            // Odds are matched by team id, not by position: the teams stay in the order India,
            // Australia, so India gets 2.4 and Australia 1.6 even though the reply lists them the
            // other way round.
            Assert.Equal(new[] { "2.4", "1.6" }, updated.m_teams.ConvertAll(t => t.m_teamOdds));
            Assert.Equal(15, updated.m_betData.m_oddsTimeout);
            Assert.False(updated.m_matchDetails.bettingAllowed);
            Assert.Equal("Paused", updated.m_matchDetails.bettingNotAllowedMsg);
        }

        [Fact]
        public void BetIsPlacedOnTheTeamAtItsOddsAndPaid()
        {
            PushBetStuff();
            // Money is set to 20000 so the payment can be checked: 20000 - 5000 = 15000.
            mainApp_.CurrentUser.Money = 20000;
            SetBetResult result = null;
            mainApp_.onBetPlaceSuccess += (s, e) => result = e.data_;
            // The reply carries only the amount and a bet id, so the team in the result comes from
            // the placeBet call.
            Reply("bet_iq_putbet", "<query xmlns='bet:iq:putbet'><bet_amt>5000</bet_amt><bet_id>b9</bet_id></query>");

            // The arguments are match, team, odds and amount, written to the request as match_id,
            // team_id, bet_amt and bet_odds.
            mainApp_.placeBet("m2", "IND", "1.8", "5000");

            Assert.True(RunFramesUntil(() => result != null), "onBetPlaceSuccess not raised");
            string request = Request("bet:iq:putbet");
            // Bets go to the put-bet server, not to the betting server.
            Assert.Contains("to=\"putbet.localhost\"", request);
            Assert.Contains("<match_id>m2</match_id><team_id>IND</team_id><bet_amt>5000</bet_amt><bet_odds>1.8</bet_odds>", request);
            Assert.Equal(5000, result.m_betAmt);
            Assert.Equal("IND", result.m_teamId);
            Assert.Equal(15000, mainApp_.CurrentUser.Money);
        }

        // both histories are of the default match, their teams named from its info
        [Fact]
        public void MyAndMyFriendsBetHistoriesNameTheMatchsTeams()
        {
            // LoadMatch supplies the default match m2 and its teams' names and flags, which the
            // histories draw on.
            LoadMatch();
            List<BetHistoryInfoStruct> mine = null;
            List<FriendBetStruct> friends = null;
            mainApp_.onGetBetHistorySuccess += (s, e) => mine = e.data_;
            mainApp_.onGetFriendsBetHistorySuccess += (s, e) => friends = e.data_;
            // The summaries carry only team ids: IND for the player's own bets and AUS for the
            // friend's.
            Reply("bet_iq_getbethistory", "<query xmlns='bet:iq:getbethistory'><bets><bet_summary><team_id>IND</team_id><bet_count>2</bet_count>"
                  + "<total_bet_amt>3000</total_bet_amt><total_bet_amt_won>5400</total_bet_amt_won></bet_summary></bets></query>");
            Reply("bet_iq_getbethistoryfriends", "<query xmlns='bet:iq:getbethistoryfriends'><friends><friend><FId>fb77</FId>"
                  + "<bet_summary><team_id>AUS</team_id><bet_count>1</bet_count><total_bet_amt>800</total_bet_amt></bet_summary></friend></friends></query>");

            mainApp_.getMyCurrentMatchBetHistory();
            mainApp_.getFrndsCurrentMatchBetHistory();

            Assert.True(RunFramesUntil(() => mine != null && friends != null), "no histories");
            // The trailing quote keeps this key from also matching the friends namespace, which
            // starts with the same text.
            Assert.Contains(">m2</match_id>", Request("bet:iq:getbethistory\""));
            Assert.Contains(">m2</match_id>", Request("bet:iq:getbethistoryfriends"));
            BetHistoryInfoStruct bet = Assert.Single(mine);
            // IND is named India and given its flag from the match info, just as the friend's AUS
            // becomes Australia.
            Assert.Equal("India", bet.mTeamName);
            Assert.Equal("http://tp.example/in.png", bet.mTeamFlagUrl);
            Assert.Equal("2", bet.mBetCount);
            Assert.Equal("3000", bet.mTotalBetAmount);
            Assert.Equal("5400", bet.mTotalBetWonAmount);
            FriendBetStruct friend = Assert.Single(friends);
            Assert.Equal("fb77", friend.friendId);
            Assert.Equal("Australia", Assert.Single(friend.Bets).mTeamName);
            Assert.Equal("800", friend.Bets[0].mTotalBetAmount);
        }

        // the withdraw names the notified matches; what it brings joins the money and clears the notifications
        [Fact]
        public void NotifiedMatchesAreWithdrawn()
        {
            PushBetStuff();
            BetNotificationStruct notified = null;
            string withdrawn = null;
            mainApp_.onGetBetNotificationSuccess += (s, e) => notified = e.data_;
            mainApp_.onWithdrawMoneySuccess += (s, e) => withdrawn = e.data_;
            // Two notified matches: m1 lost a 1000 bet, and m2 won 7000 on a 3000 bet.
            Reply("bet_iq_getbetnotifications", "<query xmlns='bet:iq:getbetnotifications'><notifications>"
                  + "<match><match_id>m1</match_id><match_name>ENG v SA</match_name><bet_summary><team_name>England</team_name>"
                  + "<total_bet_amt>1000</total_bet_amt><total_bet_amt_won>0</total_bet_amt_won><bet_status>lost</bet_status></bet_summary></match>"
                  + "<match><match_id>m2</match_id><match_name>IND v AUS</match_name><bet_summary><team_name>India</team_name>"
                  + "<total_bet_amt>3000</total_bet_amt><total_bet_amt_won>7000</total_bet_amt_won><bet_status>won</bet_status></bet_summary></match>"
                  + "</notifications></query>");
            Reply("bet_iq_withdrawmoney", "<query xmlns='bet:iq:withdrawmoney'><withdraw_amount>7000</withdraw_amount></query>");

            mainApp_.getBetNotifications();

            Assert.True(RunFramesUntil(() => notified != null), "onGetBetNotificationSuccess not raised");
            Assert.Contains("to=\"bets.localhost\"", Request("bet:iq:getbetnotifications"));
            Assert.Equal(new[] { "m1", "m2" }, notified.bettingMatchList.ConvertAll(m => m.matchId));
            MatchSummryStruct won = Assert.Single(notified.bettingMatchList[1].TeamsBetSummary);
            Assert.Equal("India", won.teamName);
            Assert.Equal("7000", won.totalWonAmt);
            Assert.Equal("won", won.betStatus);

            // Set after the notifications so the withdrawal's effect is plain: 20000 + 7000 =
            // 27000.
            mainApp_.CurrentUser.Money = 20000;
            mainApp_.withdrawMoney();

            Assert.True(RunFramesUntil(() => withdrawn != null), "onWithdrawMoneySuccess not raised");
            string request = Request("bet:iq:withdrawmoney");
            Assert.Contains("to=\"putbet.localhost\"", request);
            // Both notified matches, the lost one and the won one, are named in order in the
            // withdraw request sent to the put-bet server.
            Assert.Contains("<match_id>m1</match_id><match_id>m2</match_id>", request);
            Assert.Equal(27000, mainApp_.CurrentUser.Money);
            // The notification count, 2 from the bet-stuff push, drops to 0.
            Assert.Equal(0, mainApp_.BettingInfo.m_noNotification);
            // The message shows the withdrawn amount with a thousands separator, as 7,000.
            Assert.Contains("7,000 chips withdrawn", withdrawn);
        }
    }
}
