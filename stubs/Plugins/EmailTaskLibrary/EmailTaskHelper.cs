// Stand-in of the Windows-Phone mail helper (EmailTaskLibrary.EmailTaskHelper): there is no mail
// composer here; it logs the mail and sends nothing.
using UnityEngine;

namespace EmailTaskLibrary
{
    public static class EmailTaskHelper
    {
        public static void ComposeEmail(string subject, string body, string to, string cc, string bcc)
        {
            Debug.Log("Email not sent: \"" + subject + "\" to " + to);
        }
    }
}
