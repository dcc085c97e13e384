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

        protected override void PaymentCompleted(object sender, EventArgs e)
        {
        }

        protected override void ShowBrowser()
        {
        }
    }
}
