/*
 * Represents an XMPP address as node, domain and resource parts held in one Data object, either
 * built from parts or parsed from "node@domain/resource" text. Str joins the parts back into that
 * text form, and ToString and GetHashCode both use it. IsValid, IsBare and IsFull classify the
 * address by whether the domain and resource are present. Equals compares each part in turn and
 * treats null and empty alike. Node, Domain, Resource and IsEmpty read data_ with no check, so
 * they need an instance whose data_ was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using libjingleCSharp.Source.XMPP;

using libjingleCSharp.Source.XMLLite;






namespace libjingleCSharp.Source.XMPP
{
    public class Jid
    {
        /*JID*/
        private Data data_;
        /// <summary>
        /// An empty domain leaves data_ null, which makes IsValid, IsBare and IsFull all false and
        /// makes Str return an empty string.
        /// </summary>
        public  Jid (string node_name, string domain_name, string resource_name)
        {
            if (domain_name.Length == 0)
            {
                data_ = null;
                return;
            }

            data_ = new Data(node_name, domain_name, resource_name);
        }

        public Jid (string Jidstring)
        {
            if (Jidstring == null)
            {
                return;
            }

            int index_of_ampersent = Jidstring.IndexOf("@", 0);

            /*Remove resource name if any*/

            int index_of_slash = Jidstring.IndexOf("/",0);

            string resource_name;

            if (index_of_slash < 0)
                resource_name = string.Empty;
            else
            {
                // The resource is everything after the first slash, so any later '/' or '@' stays
                // inside the resource.
                resource_name = Jidstring.Substring(index_of_slash+1,Jidstring.Length-index_of_slash-1);
            }

            if(!resource_name.Equals(string.Empty))
            {
                // The '@' is searched again on the shortened string, so an '@' that was only
                // inside the resource is not taken as the node separator.
                Jidstring = Jidstring.Remove(index_of_slash);
                index_of_ampersent = Jidstring.IndexOf("@", 0);
            }

            /*Remove node name if any*/
            string node_name;

            if (index_of_ampersent < 0)
                node_name = string.Empty;
            else
            {
                node_name = Jidstring.Substring(0, index_of_ampersent);
            }

            if (!node_name.Equals(string.Empty))
            {
                // Dropping the node and its '@' leaves only the domain text in Jidstring.
                Jidstring = Jidstring.Remove(0, index_of_ampersent + 1);
            }


            string domain_name = Jidstring;
            if (domain_name.Equals(string.Empty))
            {
                data_ = null;
            }
            data_ = new Data(node_name, domain_name, resource_name);           
        }

        public libjingleCSharp.Source.XMPP.Data _Data
        {
            get { return data_; }
            set { data_ = value; }
        }

        /// <summary>
        /// Shifts only 'A'..'Z' by the gap between the cases, so 'Q' (81) becomes 'q' (113); every
        /// other value comes back unchanged.
        /// </summary>
        private static int AsciiToLower(int x)
        {
            return (x <= 'Z' && x >= 'A') ? (x + ('a' - 'A')) : x;
        }

        /// <summary>
        /// The "@" and "/" separators are added only when the node or the resource is non-empty.
        /// For example, node "", domain "d" and resource "r" give "d/r".
        /// </summary>
        public string Str()
        {
            if (!IsValid) 
                return string.Empty;

            StringBuilder builder = new StringBuilder();

            if (!string.IsNullOrEmpty(data_.node_name_))
            {
                builder.Append(data_.node_name_);
                builder.Append("@");
            }
            builder.Append(data_.domain_name_);

            if (!string.IsNullOrEmpty(data_.resource_name_))
            {
                builder.Append("/");
                builder.Append(data_.resource_name_);
            }

            return builder.ToString();
        }

        public bool IsValid { get { return (data_ != null && !(string.IsNullOrEmpty(data_.domain_name_))); } }

        public bool IsBare { get { return (IsValid && string.IsNullOrEmpty(data_.resource_name_)); } }

        public bool IsFull { get { return (IsValid && !string.IsNullOrEmpty(data_.resource_name_)); } }

        /// <summary>
        /// Returns this same instance when it is already bare, so both share one Data and setting
        /// Resource on the result also changes this Jid.
        /// </summary>
        public Jid BareJid
        {
            get
            {
                if (!IsValid)
                    return new Jid(XmlConstants.STR_EMPTY);

                if (!IsFull)
                    return this;

                return new Jid(data_.node_name_, data_.domain_name_, XmlConstants.STR_EMPTY);
            }
        }

        /// <summary>
        /// Compares only Domain and Node with case-sensitive ordinal string equality and ignores
        /// the resource.
        /// </summary>
        public bool BareEquals(Jid myJid)
        {
            if (myJid == null)
                return false;

            if (!(this.Domain.Equals(myJid.Domain)))
                return false;

            if (!(this.Node.Equals(myJid.Node)))
                return false;

            return true;
        }

        public string Node { get { return data_.node_name_; } }

        public string Domain { get { return data_.domain_name_; } }

        /// <summary>
        /// The setter writes into the shared Data object, so it also affects any Jid handed out by
        /// BareJid that is this same instance.
        /// </summary>
        public string Resource {
            get { return data_.resource_name_; }
            set { data_.resource_name_ = value; }
        }

        /// <summary>
        /// True only when all three parts are null or empty.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                if( string.IsNullOrEmpty(data_.node_name_) && 
                    string.IsNullOrEmpty(data_.domain_name_) &&
                    string.IsNullOrEmpty(data_.resource_name_))
                    return true;

                return false;
            }
        }

        /// <summary>
        /// Matches Equals: Equals treats null and empty parts alike, and Str skips both, so equal
        /// Jids produce the same string.
        /// </summary>
        public override int GetHashCode()
        {
            return Str().GetHashCode();
        }

        public override string ToString()
        {
            return this.Str();
        }
        /// <summary>
        /// Used in Sets
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(Object obj)
        {
            // For each of node, domain and resource in turn, two non-empty values must match
            // exactly, one empty and one non-empty fails, and two empty (null or "") values pass.
            if (!(obj  is Jid))
                return false;

            Jid other = (Jid)obj;

            if (!string.IsNullOrEmpty(other.data_.node_name_) && !string.IsNullOrEmpty(data_.node_name_))
            {
                if (!other.data_.node_name_.Equals(data_.node_name_))
                    return false;
            }
            else if ((!string.IsNullOrEmpty(other.data_.node_name_) && string.IsNullOrEmpty(data_.node_name_) ||
                (string.IsNullOrEmpty(other.data_.node_name_) && !string.IsNullOrEmpty(data_.node_name_))))
            {
                return false;
            }


            if (!string.IsNullOrEmpty(other.data_.domain_name_) && !string.IsNullOrEmpty(data_.domain_name_))
            {
                if (!other.data_.domain_name_.Equals(data_.domain_name_))
                    return false;
            }
            else if ((!string.IsNullOrEmpty(other.data_.domain_name_) && string.IsNullOrEmpty(data_.domain_name_) ||
                (string.IsNullOrEmpty(other.data_.domain_name_) && !string.IsNullOrEmpty(data_.domain_name_))))
            {
                return false;
            }


            if (!string.IsNullOrEmpty(other.data_.resource_name_) && !string.IsNullOrEmpty(data_.resource_name_))
            {
                if (!other.data_.resource_name_.Equals(data_.resource_name_))
                    return false;
            }
            else if ((!string.IsNullOrEmpty(other.data_.resource_name_) && string.IsNullOrEmpty(data_.resource_name_) ||
                (string.IsNullOrEmpty(other.data_.resource_name_) && !string.IsNullOrEmpty(data_.resource_name_))))
            {
                return false;
            }

            return true;            
        }
    }   
}
