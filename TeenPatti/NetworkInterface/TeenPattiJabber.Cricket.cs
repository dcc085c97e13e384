/*
 * Relays results of the cricket-poker, bet, withdraw-money and clear-notifications requests to
 * this class's public events. Each of the nine private handlers takes the args it receives and
 * re-raises them unchanged through the matching event, with this object as the sender instead of
 * the original one. All nine follow the same pattern, so a new result type needs only a handler
 * and an event of the same shape.
 */
using System;
using TeenPatti.Structs;
using libjingleCSharp.Source.talk_base.TalkEventArgs;
using libjingleCSharp.Source.XMPP;

namespace TeenPatti.NetworkInterface
{
    partial class TeenPattiJabber : libjingleCSharp.Source.engine.Jabber
    {

        private void WithdrawMoneySuccess(object sender, GenericEventArgs1<string> e)
        {
            // Copying the delegate to a local before the null check means a subscriber removed on
            // another thread between the check and the call cannot cause a NullReferenceException.
            EventHandler<GenericEventArgs1<string>> temp = OnWithdrawMoneySuccess;
            if (temp != null)
            {
                // Passing this rather than sender lets subscribers see the jabber object as the
                // source, and the event args object is passed on unchanged.
                temp(this, e);
            }
        }

        private void WithdrawMoneyError(object sender, GenericEventArgs1<string> e)
        {
            EventHandler<GenericEventArgs1<string>> temp = OnWithdrawMoneyError;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        private void SetBetSuccess(object sender, GenericEventArgs1<SetBetResult> e)
        {
            EventHandler<GenericEventArgs1<SetBetResult>> temp = OnSetBetSuccess;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        private void SetBetError(object sender, GenericEventArgs1<string> e)
        {
            EventHandler<GenericEventArgs1<string>> temp = OnSetBetError;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        private void ClearNotificationsSuccess(object sender, GenericEventArgs1<string> e)
        {
            EventHandler<GenericEventArgs1<string>> temp = OnClearNotificationsSuccess;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        private void ClearNotificationsError(object sender, GenericEventArgs1<string> e)
        {
            EventHandler<GenericEventArgs1<string>> temp = OnClearNotificationsError;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        private void GetCrickPokerGameInfoSuccess(object sender, GenericEventArgs1<CricketInfoStruct> e)
        {
            EventHandler<GenericEventArgs1<CricketInfoStruct>> temp = OnGetCrickPokerGameInfoSuccess;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        private void CrickPokerPlaySuccess(object sender, GenericEventArgs1<CricketInfoStruct> e)
        {
            EventHandler<GenericEventArgs1<CricketInfoStruct>> temp = OnCrickPokerPlaySuccess;
            if (temp != null)
            {
                temp(this, e);
            }
        }

        /// <summary>
        /// The win result carries a CricketWinStruct, unlike the game-info and play results, which
        /// both carry a CricketInfoStruct.
        /// </summary>
        private void CrickPokerWinSuccess(object sender, GenericEventArgs1<CricketWinStruct> e)
        {
            EventHandler<GenericEventArgs1<CricketWinStruct>> temp = OnCrickPokerWinSuccess;
            if (temp != null)
            {
                temp(this, e);
            }
        }
    }
}
