/*
 * Holds one contact's presence state: the show mode, the status text, the nick, the photo hash,
 * the priority and capability flags. It turns this state into display text. ShowStatus maps
 * availability and show to a fixed label. The private QuietStatus/ExplicitStatus chain prefers the
 * contact's own trimmed status text and falls back to that label. Equals and the < and > operators
 * give two separate comparisons: Equals checks identity-related presence fields, while the
 * operators rank two statuses by video capability, then phone capability, then show order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using libjingleCSharp.Source.XMPP;
using libjingle.Source.talk_base;
using libjingleCSharp.Source.XMLLite;

namespace libjingleCSharp.Source.engine
{
    public class Status : IEquatable<Status>
    {

        /// <summary>
        /// The declaration order matters. checkPhoneCapability compares these values numerically,
        /// from SHOW_NONE (0) up to SHOW_CHAT (6).
        /// </summary>
        public enum Show {
            SHOW_NONE,
            SHOW_OFFLINE,
            SHOW_XA,
            SHOW_AWAY,
            SHOW_DND,
            SHOW_ONLINE,
            SHOW_CHAT
        } ;

        /// <summary>
        /// Every string field is set to empty except version_ and sent_time_, which stay null. jid_
        /// also stays null until the jid property is set.
        /// </summary>
        public Status()
        {
            pri_ = 0;
            show_ = Show.SHOW_NONE;
            available_ = false;
            e_code_ = 0;
            phone_capability_ = false;
            video_capability_ = false;
            fileshare_capability_ = false;
            know_capabilities_ = false;
            is_google_client_ = false;
            feedback_probation_ = false;
            status_ = String.Empty;
            nick = String.Empty;
            e_str_ = String.Empty;
            photo_hash_ = String.Empty;
        }

        public Jid jid
        {
            get { return jid_; }
            set { jid_ = value; }
        }

        public int Priority
        {
            get { return pri_; }
            set { pri_ = value; }
        }

        public Show show
        {
            get { return show_; }
            set { show_ = value; }
        }

        public string status
        {
            get { return status_; }
            set { status_ = value; }
        }

        public bool Available
        {
            get { return available_; }
            set { available_ = value; }
        }

        public int error_code
        {
            get { return e_code_; }
            set { e_code_ = value; }
        }

        public string error_string
        {
            get { return e_str_; }
            set { e_str_ = value; }
        }

        public bool know_capabilities
        {
            get { return know_capabilities_; }
            set { know_capabilities_ = value; }
        }

        public bool phone_capability
        {
            get { return phone_capability_; }
            set { phone_capability_ = value; }
        }

        public bool video_capability
        {
            get { return video_capability_; }
            set { video_capability_ = value; }
        }

        public bool fileshare_capability
        {
            get { return fileshare_capability_; }
            set { fileshare_capability_ = value; }
        }

        public bool is_google_client
        {
            get { return is_google_client_; }
            set { is_google_client_ = value; }
        }

        public string Version
        {
            get { return version_; }
            set { version_ = value; }
        }

        public bool feedback_probation
        {
            get { return feedback_probation_; }
            set { feedback_probation_ = value; }
        }

        public string sent_time
        {
            get { return sent_time_; }
            set { sent_time_ = value; }
        }

        public string nick
        {
            get { return nick_; }
            set { nick_ = value; }
        }

        public string photo_hash
        {
            get { return photo_hash_; }
            set { photo_hash_ = value; }
        }

        private Jid jid_;
        private int pri_;
        private Show show_;
        private String status_;
        private String nick_;
        private String photo_hash_;
        private bool available_;
        private int e_code_;
        private String e_str_;
        private bool feedback_probation_;
        private bool know_capabilities_;
        private bool phone_capability_;
        private bool video_capability_;
        private bool fileshare_capability_;
        private bool is_google_client_;
        private String version_;
        private String sent_time_;

        private bool HasQuietStatus()
        {
            if (String.IsNullOrEmpty(status_))
                return false;

            return !String.IsNullOrEmpty(QuietStatus());
        }

        /// <summary>
        /// Returns empty for two specific canned messages, tied to resources containing the checked
        /// substrings, so that those automatic texts are treated as no status. Any other text is
        /// whitespace-normalised. This method reads jid_.Resource, so jid must be set first.
        /// </summary>
        private string QuietStatus()
        {
            if (jid_.Resource.IndexOf("Psi") != -1)
            {
                if ((status_ == ("Online")) || (status_.IndexOf("Auto Status") != -1))
                    return XmlConstants.STR_EMPTY;
            }

            if (jid_.Resource.IndexOf("Gaim") != -1 && status_ == ("Sorry, I ran out for a bit!"))
                return XmlConstants.STR_EMPTY;

            return TrimStatus(status_);
        }

        /// <summary>
        /// Collapses every run of characters at or below the space character (spaces and control
        /// characters) into one space, and drops leading and trailing runs. Trace for "  a  b ":
        /// the leading spaces are skipped, 'a' is copied, one space is written, 'b' is copied, and
        /// the trailing space is written and then removed by count--, giving "a b". Input that is
        /// empty or all whitespace gives "".
        /// </summary>
        private string TrimStatus(string status_)
        {
            StringBuilder strBuilder = new StringBuilder(status_);
            int count = 0;
            bool incr = true;
            for (int i = strBuilder.Length, j = 0; j < i; j++)
                if ((strBuilder[j] <= ' ') && (strBuilder[j] >= '\0'))
                {
                    if (incr)
                        continue;
                    strBuilder[count] = ' ';
                    count++;
                    incr = true;
                }
                else
                {
                    strBuilder[count] = strBuilder[j];
                    count++;
                    incr = false;
                }
            // The loop always writes a single space after a run, so a string ending in whitespace
            // leaves one extra space here, and it is dropped.
            if (incr && count > 0)
                count--;
            strBuilder.Remove(count, strBuilder.Length - count);
            return strBuilder.ToString();
        }

        /// <summary>
        /// Returns the contact's own text when there is any, and otherwise the generic label from
        /// ShowStatus.
        /// </summary>
        private string ExplicitStatus()
        {
            string str = QuietStatus();
            if (str == String.Empty)
                str = ShowStatus();
            return str;
        }

        /// <summary>
        /// Unavailable always reads "Offline", whatever show holds. When available, SHOW_NONE,
        /// SHOW_OFFLINE and SHOW_ONLINE all fall to "Available".
        /// </summary>
        public string ShowStatus()
        {
            string str1;
            if (!available_)
                str1 = "Offline";
            else
                switch (show)
                {
                    case Show.SHOW_AWAY:
                        str1 = "Away";
                        break;
                    case Show.SHOW_XA:
                        str1 = "Idle";
                        break;
                    case Show.SHOW_DND:
                        str1 = "Busy";
                        break;
                    case Show.SHOW_CHAT:
                        str1 = "Chat";
                        break;
                    default:
                        str1 = "Available";
                        break;
                }
            return str1;
        }



        /// <summary>
        /// When exactly one side has phone capability, the result is true only if the other side
        /// has it. Otherwise the lower show value wins: AWAY (3) against ONLINE (5) gives true. An
        /// equal show also gives true.
        /// </summary>
        public bool checkPhoneCapability(Status inStatus)
        {
            if (phone_capability != inStatus.phone_capability)
            {
                if (phone_capability)
                    return false;
                else
                    return true;
            }
            if (show != inStatus.show)
                return (show < inStatus.show);

            return true;
        }

        /// <summary>
        /// Priority, availability, capabilities and version are not compared, so a change in only
        /// those fields counts as equal.
        /// </summary>
        public bool Equals(Status inStatus)
        {
            if ((show_ == inStatus.show) && (status_.Equals(inStatus.status)) && (nick_.Equals(inStatus.nick))
                && (String.Equals(photo_hash_, inStatus.photo_hash)) && (jid_.Equals(inStatus.jid)))
                return true;
            return false;
        }

        /// <summary>
        /// Only a video advantage on the left side decides the result outright (false). In every
        /// other case the phone capability and show order decide. Statuses with the same
        /// capabilities and the same show give true for both a &lt; b and b &lt; a.
        /// </summary>
        public static bool operator <(Status oldStatus, Status newStatus)
        {
            if (oldStatus.video_capability == newStatus.video_capability)
                return oldStatus.checkPhoneCapability(newStatus);
            if (oldStatus.video_capability)
                return false;
            return oldStatus.checkPhoneCapability(newStatus);
        }

        /// <summary>
        /// Defined by swapping the operands of &lt;, so it carries the same ordering rules.
        /// </summary>
        public static bool operator >(Status oldStatus, Status newStatus)
        {
            return (newStatus < oldStatus);
        }
    }
}
