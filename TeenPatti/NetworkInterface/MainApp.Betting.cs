/*
 * Betting side of MainApp: each request method reads a server address from BettingInfo and
 * forwards the call to m_jabber, passing null as the address when BettingInfo is null.
 * getNextMatchId and getMatchId choose which match from betMatchIdsStruct is shown, sharing state
 * through nextMatchId, currentMatchNO and the showCurrentBettingTeams flag. Exceptions raised on
 * worker threads are posted to Dispatcher as a message, and the card index parser turns
 * comma-separated text into offset integers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using UnityEngine;
using TeenPatti.Helpers;
using TeenPatti.Structs;

namespace TeenPatti.NetworkInterface
{
    public sealed partial class MainApp : MonoBehaviour, INotifyPropertyChanged
    {
        #region error handlers/recoveriers

        private void HandleException(Exception e)
        {
            ++m_numberOfJabberExceptionsOccured;
            MainApplication.mApp.alertDialogue.GetComponent<AlertDialog>().showDialogue("We faced a unrecoverable error" + Environment.NewLine + "Application will now exit");
            // QuitApp is looked up by its name string, so renaming that method silently stops the
            // exit; the five-second delay leaves the alert on screen before quitting.
            Invoke("QuitApp", 5);
        }

        public void QuitApp() {
            Application.Quit();
        }
        public void HandleExceptionOnThread(Exception e = null)
        {
            // The message id and exception are packed into one object array, which is then wrapped
            // as the single element of the array handed to BeginInvoke.
            object tempTuple = new object[] { CallbackMessages.MSG_EXCEPTION, e };
            Dispatcher.BeginInvoke(new object[] { tempTuple } );
        }
        #endregion

        internal void withdrawMoney()
        {
            String putBetServer = GetPutBetServer();
            m_jabber.withdrawMoney(putBetServer, betNotificationStruct);
        }

        internal void GetBetMatches()
        {
            var bettingserver = GetBettingServer();
            m_jabber.getBetMatches(bettingserver);
        }
        internal void GetBetNotificationCount()
        {
            var bettingserver = GetBettingServer();
            m_jabber.getBetNotificationCount(bettingserver);
        }
        internal void getNextMatchInfo() {
            String bettingserver = GetBettingServer();
            TeenPatti.Structs.MatchStruct nextMatchIdObj = getNextMatchId();           
            if (nextMatchIdObj != null)
                m_jabber.getMatchInfo(bettingserver, nextMatchIdObj.matchId);
            // nextMatchId is written as a side effect of getNextMatchId above, so this must run
            // after that call; it becomes empty when no next match exists.
            currentMatchNO = nextMatchId;
            
        }
        internal void placeBet(String m_matchId,String teamId,String teamOdd,String betAmt) {
            String putBetServer = GetPutBetServer();
            m_jabber.placeBet(putBetServer,m_matchId, teamId, teamOdd, betAmt);

        }
        /// <summary>
        /// The default match is returned unless the flag is set and there are several matches. The
        /// flag is cleared on the first such call, so currentMatchNO wins only once: ids [A,B],
        /// default A, currentMatchNO B and flag true gives B, and the next call gives A.
        /// </summary>
        internal String getMatchId(BetMatchIdsStruct betMatchIdsStruct) {
            if(!showCurrentBettingTeams || betMatchIdsStruct.m_matchIds.Count() == 1)
                return betMatchIdsStruct.m_defaultMatchId;
            
            showCurrentBettingTeams = false;
            if(!containCurrentMatch(betMatchIdsStruct.m_matchIds,currentMatchNO)) {
                return betMatchIdsStruct.m_defaultMatchId;                
            }
            return currentMatchNO;
        }

        private bool containCurrentMatch(List<MatchStruct> matches, string currentMatch) {
            if(matches == null)
                return false;
            bool val = false;
            foreach(var matchObj in matches) {
                // Only the stored id is trimmed; the comparison is exact and case-sensitive.
                if(matchObj.matchId.Trim().Equals(currentMatch)) {
                    val = true;
                    break;
                }
                else
                    val = false;
                  
            }
            return val;
        }
        /// <summary>
        /// Returns the entry after the default match, wrapping to the first. With [A,B,C] and
        /// default C, index 2 wraps to 0, giving A. With fewer than two matches, or a default
        /// missing from the list, it returns null and leaves nextMatchId empty.
        /// </summary>
        internal TeenPatti.Structs.MatchStruct getNextMatchId() {

            nextMatchId = String.Empty;
            if(betMatchIdsStruct == null || betMatchIdsStruct.m_matchIds.Count() <= 1) {
                
                return null;
            }
            int matchesSize = betMatchIdsStruct.m_matchIds.Count();

            int currentId = -1;
            for (int i = 0; i < matchesSize; i++)
            {
                if (betMatchIdsStruct.m_defaultMatchId.Equals(betMatchIdsStruct.m_matchIds[i].matchId))
                {
                    currentId = i;
                    break;
                }
            }

            if (currentId >= 0){
                if (currentId + 1 < matchesSize)
                    currentId++;
                else
                    currentId = 0;
            }
            nextMatchId = currentId < 0 ? string.Empty : betMatchIdsStruct.m_matchIds[currentId].matchId;
            return currentId < 0 ? null  : betMatchIdsStruct.m_matchIds[currentId];   
        }
        internal void getMyCurrentMatchBetHistory() {
            String bettingserver = GetBettingServer();
            m_jabber.getBetHistory(bettingserver, betMatchIdsStruct.m_defaultMatchId);
        }
        internal void getFrndsCurrentMatchBetHistory()
        {
            String bettingserver = GetBettingServer();
            m_jabber.getFriendsBetHistory(bettingserver, betMatchIdsStruct.m_defaultMatchId);
        }
        internal void getBetNotifications() {
            String bettingserver = GetBettingServer();
            m_jabber.getBetNotification(bettingserver);
        }
        internal void getMatchOdds(String matchId) {
            String bettingserver = GetBettingServer();
            m_jabber.getMatchOdds(bettingserver,matchId);
        }
        internal void clearNotification()
        {
            m_jabber.clearNotification(BettingInfo.bettingServer,betNotificationStruct);
        }

        internal String GetBettingServer()
        {
            return BettingInfo != null ? BettingInfo.bettingServer : null;
        }
        internal String GetPutBetServer()
        {
            return BettingInfo != null ? BettingInfo.putBetServer : null;
        }

        /// <summary>
        /// Split stops at five parts, so any text after the fourth comma stays in the fifth part. A
        /// part that fails to parse becomes 0, then 12 after the offset. "1,2,3" fills slots 0 to 2
        /// with 13, 14 and 15 and leaves later slots untouched. The array needs a slot for each
        /// part, up to five.
        /// </summary>
        public void parseCardIndexFromString(String cardIndexString, int[] cardIndexArray)
        {
            char[] seperator = { ',' };
            String[] arr = cardIndexString.Split(seperator, 5);
            int index = 0;
            foreach (String element in arr)
            {
                if (index < 5)
                {
                    Int32.TryParse(element, out var temp);                    
                    cardIndexArray[index] = temp + 12;
                    index++;
                }
            }
        }
    }
}
