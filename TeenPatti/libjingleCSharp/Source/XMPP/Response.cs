/*
 * Turns one raw reply of a BOSH transport into a Response. It decodes the bytes as UTF-8, parses
 * the body element, stores its attributes by local name, and re-serializes the child nodes as the
 * XMPP payload. It then picks a kind from the type attribute, the socket state and whether there
 * is a payload. Callers read the kind, the payload and the attributes through the getters.
 */
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace libjingleCSharp.Source.XMPP
{
    // The states of a BOSH session, in order.
    public enum SOCKET_STATE
    {
        NONE_STATE,
        SESSION_CREATE_INIT,
        SESSION_CREATED,
        TERMINATE_INIT,
        TERMINATED
    }

    // What a BOSH connection is doing: free, sending (push) or holding a request for data (pull).
    public enum CONNECTION_STATE
    {
        NA,
        PUSH_STATE,
        PULL_STATE,
        CONN_CLOSED
    }

    public enum RESP_TYPE
    {
        SESSION_CREATE_RESP,
        DATA_RESP,
        NODATA_RESP,
        TERMINATE_RESP,
        TERMINATE_ERR_RESP,
        RECOVERABLE_ERR_RESP
    }

    /// <summary>
    /// A BOSH response: the attributes of its &lt;body/&gt; and the XMPP data inside it.
    /// </summary>
    public class Response
    {
        private RESP_TYPE type_;
        private byte[] data_;
        private Dictionary<string, string> attrs_ = new Dictionary<string, string>();

        // null when the data is no BOSH body
        public static Response GetResponseMesg(byte[] data, int len, SOCKET_STATE state)
        {
            string text = Encoding.UTF8.GetString(data, 0, len);
            Response resp = new Response();
            // A reply beginning with HTTP_ERROR is classed as a fatal error before any parsing, so
            // it has no attributes or data.
            if (text.StartsWith("HTTP_ERROR"))
            {
                resp.type_ = RESP_TYPE.TERMINATE_ERR_RESP;
                return resp;
            }

            XElement body;
            try
            {
                body = XElement.Parse(text);
            }
            catch (XmlException)
            {
                return null;
            }
            foreach (XAttribute attr in body.Attributes())
            {
                // Keyed by local name only, so xmpp:version is stored as "version". A later
                // attribute with the same local name overwrites an earlier one.
                resp.attrs_[attr.Name.LocalName] = attr.Value;
            }
            StringBuilder payload = new StringBuilder();
            foreach (XNode node in body.Nodes())
            {
                // Each child is written unformatted and the results are joined, so two stanzas
                // come out back to back. An empty body leaves data_ null.
                payload.Append(node.ToString(SaveOptions.DisableFormatting));
            }
            if (payload.Length > 0)
            {
                resp.data_ = Encoding.UTF8.GetBytes(payload.ToString());
            }

            string type;
            resp.attrs_.TryGetValue("type", out type);
            // A terminate is an error only if it has a condition attribute. The type checks come
            // before the state check, so a terminate during session creation is still a terminate
            // and not a create response.
            if (type == "terminate")
                resp.type_ = resp.attrs_.ContainsKey("condition") ? RESP_TYPE.TERMINATE_ERR_RESP : RESP_TYPE.TERMINATE_RESP;
            else if (type == "error")
                resp.type_ = RESP_TYPE.RECOVERABLE_ERR_RESP;
            else if (state == SOCKET_STATE.SESSION_CREATE_INIT)
                resp.type_ = RESP_TYPE.SESSION_CREATE_RESP;
            else
                resp.type_ = (resp.data_ != null) ? RESP_TYPE.DATA_RESP : RESP_TYPE.NODATA_RESP;
            return resp;
        }

        public RESP_TYPE GetResponseType()
        {
            return type_;
        }

        public byte[] GetXmppData()
        {
            return data_;
        }

        public int GetXmppDataLength()
        {
            return (data_ == null) ? 0 : data_.Length;
        }

        public Dictionary<string, string> GetAttrs()
        {
            return attrs_;
        }
    }
}
