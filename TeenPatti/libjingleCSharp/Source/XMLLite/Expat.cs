/*
 * Adapts the .NET XmlReader into an expat-style push parser running on a separate thread. Parse
 * appends incoming bytes to a stream read by the parser thread, and its first call posts MSG_INIT.
 * That thread then creates the reader and loops over nodes, posting each start tag, end tag and
 * text run back to the thread that built the object. OnMessage raises StartElement, EndElemnt and
 * CharacterData when those messages arrive, so subscribers receive them on the creating thread.
 * Whitespace, comments and most other node types produce nothing, and a malformed document ends
 * the read loop.
 */
using System;
using System.IO;

using System.Xml;
using libjingleCSharp.Source.talk_base;
using libjingleCSharp.Source.XMLLite;
using System.Collections.Generic;

namespace libjingleCSharp.Source.XMLLite
{
    /// <summary>
    /// Start of an element: its qualified tag name and its attributes keyed by their qualified
    /// names.
    /// </summary>
    public class StartElementEventArgs : EventArgs
    {
        public string name;
        public Dictionary<string, string> atts;

        public StartElementEventArgs(string name, Dictionary<string, string> atts)
        {
            this.name = name;
            this.atts = atts;
        }
    }

    public class EndElementEventArgs : EventArgs
    {
        public string name;

        public EndElementEventArgs(string name)
        {
            this.name = name;
        }
    }

    /// <summary>
    /// Text of one text node; ParseURL always passes 0 for len.
    /// </summary>
    public class CharacterDataEventArgs : EventArgs
    {
        public string text;
        public int len;

        public CharacterDataEventArgs(string name, int len)
        {
            this.text = name;
            this.len = len;
        }
    }

    /// <summary>
    /// Parts of the XML declaration; ParseURL fills version and enc from attributes and passes 0
    /// for standalone.
    /// </summary>
    public class XmlDeclEventArgs : EventArgs
    {
        public string version;
        public string enc;
        public int standalone;

        public XmlDeclEventArgs(string version, string enc, int standalone)
        {
            this.version = version;
            this.enc = enc;
            this.standalone = standalone;
        }
    }

    public class Expat : System.IDisposable, MessageHandler
    {
        /// <summary>
        /// Message ids. MSG_INIT is posted to the parser thread; the others are posted to the
        /// creating thread.
        /// </summary>
        private const int MSG_INIT = 0;
        private const int MSG_STARTELEMENT = 1;
        private const int MSG_ENDELEMENT = 2;
        private const int MSG_CHARDATA = 3;
        private const int MSG_XMLDECL = 4;

        System.Xml.XmlReader reader_;
        private XmlParser parser_;
        /// <summary>
        /// Shared by the two threads: Parse writes into it from the caller, and the reader consumes
        /// it on the parser thread.
        /// </summary>
        MyInputStream stream_;
        TalkThread parserThread_;
        /// <summary>
        /// Captured in the constructor; every parse event is posted here, so the object must be
        /// built on the thread that consumes parse events.
        /// </summary>
        TalkThread xmppThread_;

        public Expat(XmlParser parser)
        {
            this.parser_ = parser;
            xmppThread_ = libjingleCSharp.Source.talk_base.ThreadManager.CurrentThread();
            parserThread_ = new TalkThread(null, "Parser Thread");
            parserThread_.Start();
            stream_ = new MyInputStream(parserThread_);

        }

        public event EventHandler<StartElementEventArgs> StartElement;

        /// <summary>
        /// Raised for each end tag, and also right after the start of a self-closing element.
        /// </summary>
        public event EventHandler<EndElementEventArgs> EndElemnt;

        public event EventHandler<CharacterDataEventArgs> CharacterData;

        public event EventHandler<XmlDeclEventArgs> XmlDecl;

        /// <summary>
        /// Stops the parser thread unless Dispose has already stopped and cleared it.
        /// </summary>
        ~Expat()
        {
            if (parserThread_ != null)
            {
                parserThread_.Stop();
                parserThread_ = null;
            }
        }

        protected virtual void OnStartElement(StartElementEventArgs e)
        {
            if (StartElement != null)
                StartElement(this, e);
        }

        protected virtual void OnEndElement(EndElementEventArgs e)
        {
            if (EndElemnt != null)
                EndElemnt(this, e);
        }

        protected virtual void OnCharacterData(CharacterDataEventArgs e)
        {
            if (CharacterData != null)
                CharacterData(this, e);
        }

        protected virtual void OnXmlDecl(XmlDeclEventArgs e)
        {
            if (XmlDecl != null)
                XmlDecl(this, e);
        }

        /// <summary>
        /// Set on the first Parse call so MSG_INIT is posted only once. reader_ alone cannot guard
        /// this, because it is assigned later on the parser thread.
        /// </summary>
        bool readerBool_;

        /// <summary>
        /// Writes len bytes starting at offset 0 into the shared stream. The reader consumes them
        /// on the parser thread, not inside this call.
        /// </summary>
        public void Parse(byte[] bytes, int len)
        {
            // Write it to my stream
            stream_.Write(bytes, 0, len);

            if (reader_ == null && readerBool_ == false)
            {
                readerBool_ = true;
                parserThread_.Post(this, MSG_INIT, null);
            }

            return;
        }

        /// <summary>
        /// Runs on the parser thread from MSG_INIT and pulls nodes until Read returns false or the
        /// reader throws, posting an event for each relevant node.
        /// </summary>
        private void ParseURL()
        {
            try
            {
                while (reader_.Read())
                {
                    switch (reader_.NodeType)
                    {
                        case System.Xml.XmlNodeType.Text:
                            string text = reader_.Value;
                            CharacterDataEventArgs args = new CharacterDataEventArgs(text, 0);
                            TypedMessageData<CharacterDataEventArgs> data = new TypedMessageData<CharacterDataEventArgs>(args);
                            this.xmppThread_.Post(this, MSG_CHARDATA, data);
                            break;
                        case System.Xml.XmlNodeType.Whitespace:
                        case System.Xml.XmlNodeType.Comment:
                            break;

                        case System.Xml.XmlNodeType.Document:
                        case System.Xml.XmlNodeType.DocumentFragment:
                        case System.Xml.XmlNodeType.DocumentType:
                            break;

                        case System.Xml.XmlNodeType.Element:
                            // Read before the attribute loop, because moving the reader onto an
                            // attribute changes what IsEmptyElement reports.
                            bool isEmpty = reader_.IsEmptyElement;
                            Dictionary<string, string> atts = new Dictionary<string, string>();


                            String namespaceURI = reader_.NamespaceURI;
                            String name = reader_.Name;

                            if (reader_.HasAttributes)
                            {
                                for (int index = 0; index < reader_.AttributeCount; index++)
                                {
                                    reader_.MoveToAttribute(index);
                                    atts.Add(reader_.Name, reader_.Value);
                                }
                            }

                            TypedMessageData<StartElementEventArgs> Sargs = new TypedMessageData<StartElementEventArgs>(new StartElementEventArgs(name, atts));
                            this.xmppThread_.Post(this, MSG_STARTELEMENT, Sargs);

                            // A self-closing tag produces no EndElement node, so the end is posted
                            // here to keep each start paired. For example, presence written as a
                            // self-closing tag gives a start event followed by an end event.
                            if (isEmpty)
                            {

                                TypedMessageData<EndElementEventArgs> Eargs = new TypedMessageData<EndElementEventArgs>(new EndElementEventArgs(name));
                                this.xmppThread_.Post(this, MSG_ENDELEMENT, Eargs);
                            }

                            break;

                        case System.Xml.XmlNodeType.EndElement:
                            string eName = reader_.Name;
                            TypedMessageData<EndElementEventArgs> EDargs = new TypedMessageData<EndElementEventArgs>(new EndElementEventArgs(eName));
                            this.xmppThread_.Post(this, MSG_ENDELEMENT, EDargs);

                            break;

                        case System.Xml.XmlNodeType.EntityReference:
                            break;

                        case System.Xml.XmlNodeType.EndEntity:
                            break;

                        case System.Xml.XmlNodeType.None:
                            break;

                        case System.Xml.XmlNodeType.Entity:
                            break;

                        case System.Xml.XmlNodeType.Notation:
                        case System.Xml.XmlNodeType.SignificantWhitespace:
                            break;

                        case System.Xml.XmlNodeType.XmlDeclaration:

                            // The first attribute is read as the version, and any later one is
                            // read into encoding.
                            string version = string.Empty;
                            string encoding = string.Empty;
                            if (reader_.HasAttributes)
                            {
                                for (int i = 0; i < reader_.AttributeCount; i++)
                                {
                                    reader_.MoveToAttribute(i);
                                    if (i == 0)
                                        version = reader_.Value;
                                    else
                                        encoding = reader_.Value;
                                }
                            }
                            TypedMessageData<XmlDeclEventArgs> declData = new TypedMessageData<XmlDeclEventArgs>(new XmlDeclEventArgs(version, encoding, 0));
                            break;

                        default:
                            break;
                    }
                }
            }
            catch (XmlException e)
            {
                // After logging, the loop does not resume, so no further events are posted from
                // this reader.
                System.Console.WriteLine("error occured: " + e.Message);
            }
        }


        #region MessageHandler

        /// <summary>
        /// Dispatches by message id on the thread that receives the message. MSG_INIT starts the
        /// read loop on the parser thread, and the rest raise events on the creating thread.
        /// </summary>
        public void OnMessage(Message pmsg)
        {
            switch (pmsg.messageID)
            {
                case MSG_INIT:
                    // The reader decodes the stream as UTF-8 and is created only after the first
                    // bytes have been written.
                    this.reader_ = System.Xml.XmlReader.Create(new StreamReader(this.stream_, System.Text.Encoding.UTF8));
                    ParseURL();
                    break;

                case MSG_STARTELEMENT:
                    TypedMessageData<StartElementEventArgs> elArgs = (TypedMessageData<StartElementEventArgs>)pmsg.pdata;
                    this.OnStartElement(elArgs.data());
                    break;

                case MSG_ENDELEMENT:
                    TypedMessageData<EndElementEventArgs> endArgs = (TypedMessageData<EndElementEventArgs>)pmsg.pdata;
                    this.OnEndElement(endArgs.data());
                    break;

                case MSG_CHARDATA:
                    TypedMessageData<CharacterDataEventArgs> charArgs = (TypedMessageData<CharacterDataEventArgs>)pmsg.pdata;
                    this.OnCharacterData(charArgs.data());
                    break;

                case MSG_XMLDECL:
                    TypedMessageData<XmlDeclEventArgs> declArgs = (TypedMessageData<XmlDeclEventArgs>)pmsg.pdata;
                    this.OnXmlDecl(declArgs.data());
                    break;
            }
        }

        /// <summary>
        /// Stops the parser thread and clears the field, so a later finalizer run does nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.parserThread_ != null)
            {
                parserThread_.Stop();
                parserThread_ = null;
            }
        }

        #endregion     
    }
}
