// Stand-in of the Zenbedor payment SDK's answer: a payment's id and status, and the cancelled answer.
namespace Zenbedor
{
    using Zenbedor.model;
    using System;
    using System.Collections.Generic;

    //
    // Summary:
    //     Event argument class for the Completed and PaymentCheckCompleted events.
    public class PaymentEventArgs : EventArgs
    {
        public string amount;
        public string btm_url;
        public string country;
        public string cuid;
        public string currency;
        public string error_message;
        public bool is_navigation_error;
        public string mobile_operator;
        public string price;
        public string public_id;
        public bool retry;
        public string revenue;
        public string sender;
        public string service_id;
        public string sig;
        public string status;
        public string test;
        public string user_share;

        public PaymentEventArgs(List<Parameters> data)
        {
        }

        /// <summary>
        /// Sets just the id and the status; every other field keeps its default, null or false.
        /// </summary>
        public PaymentEventArgs(string public_id, string status)
        {
            this.public_id = public_id;
            this.status = status;
        }

        public static PaymentEventArgs GetCancelledEvent(string message, bool isNavigationError)
        {
            // A cancelled answer carries no payment, so public_id is null here; code reading it
            // must allow for that.
            PaymentEventArgs e = new PaymentEventArgs(null, PaymentStatus.Cancelled);
            e.error_message = message;
            e.is_navigation_error = isNavigationError;
            return e;
        }

        public string GetValue(string key)
        {
            return "FAKE";
        }
    }
}
