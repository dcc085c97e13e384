// Stand-in of the Zenbedor payment page (a billing service, not rebuilt): the page is not here, so
// ShowBrowser answers at once as a cancelled payment; nothing is paid and nothing is sent.
using System;
using Zenbedor;

namespace ZenbedorWindowsPhone
{
    public class Payment : PaymentPortable
    {
        public Payment(string serviceID, string serviceSecret)
            : base(serviceID, serviceSecret)
        {
        }

        public override event EventHandler<PaymentEventArgs> Completed;

        protected override string GetMobileOperator()
        {
            return "FAKE";
        }

        protected override string GetOSName()
        {
            return "FAKE";
        }

        protected override string GetOSVersion()
        {
            return "FAKE";
        }

        protected override string GetSDKVersion()
        {
            return "FAKE";
        }

        protected override string GetUserIdentifier()
        {
            return "FAKE";
        }

        /// <summary>
        /// e must be a PaymentEventArgs or the cast throws. With no subscriber nothing happens.
        /// </summary>
        protected override void PaymentCompleted(object sender, EventArgs e)
        {
            if (Completed != null)
                Completed(this, (PaymentEventArgs)e);
        }

        /// <summary>
        /// Answers synchronously: Completed subscribers get the cancelled result before ShowBrowser
        /// returns, and no page is shown.
        /// </summary>
        protected override void ShowBrowser()
        {
            PaymentCompleted(this, PaymentEventArgs.GetCancelledEvent("The payment page is not available.", false));
        }
    }
}
