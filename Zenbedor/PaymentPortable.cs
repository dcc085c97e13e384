// Stand-in of the Zenbedor payment SDK (a billing service, not rebuilt): Show opens the payment page
// (ShowBrowser), whose answer comes back through Completed; the other members do nothing.
namespace Zenbedor
{
    using Zenbedor.model;
    using System;
    using System.Collections.Generic;

    //
    // Summary:
    //     Base UI class that starts the Payment Activity and handles automation to check
    //     for payments on resume of the app.
    public abstract class PaymentPortable
    {
        protected readonly bool autoCheckPendingPayments;
        protected bool paymentInProgress;

        public PaymentPortable()
        {
        }

        public PaymentPortable(string serviceID, string serviceSecret)
        {
        }

        /// <summary>
        /// Static: one value shared by every instance, so a second writer replaces the first one's
        /// id.
        /// </summary>
        public static string CurrentPaymentPublicID { get; set; }

        public static MainViewModel ViewModel { get; private set; }

        public event EventHandler<PaymentEventArgs> PaymentCheckCompleted;

        public void AddParameter(string key, string value)
        {
        }

        public void CheckPaymentStatus(string public_id)
        {
        }

        public void ClearParameters()
        {
        }

        public static long GetTimeStamp()
        {
            return 0;
        }

        protected void PollPendingPayments()
        {
        }

        public void SetParameters(List<KeyValuePair<string, string>> parameters)
        {
        }

        /// <summary>
        /// Opens nothing itself: what is shown, and when Completed is raised, is up to the
        /// subclass's ShowBrowser.
        /// </summary>
        public void Show()
        {
            ShowBrowser();
        }

        protected void UpdateViewModelURLData()
        {
        }

        /// <summary>
        /// Abstract, so each subclass stores its own handlers and must raise Completed itself.
        /// </summary>
        public abstract event EventHandler<PaymentEventArgs> Completed;

        protected internal abstract string GetMobileOperator();

        protected internal abstract string GetOSName();

        protected internal abstract string GetOSVersion();

        protected internal abstract string GetSDKVersion();

        protected internal abstract string GetUserIdentifier();

        /// <summary>
        /// Has the EventHandler shape, so a subclass can subscribe it to an event directly.
        /// </summary>
        protected abstract void PaymentCompleted(object sender, EventArgs e);

        protected abstract void ShowBrowser();
    }
}
