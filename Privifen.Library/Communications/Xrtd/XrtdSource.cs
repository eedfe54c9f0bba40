/*
 * Base class for Xrtd sources. It stores a transport URI string, classifies the URI scheme, gives
 * each instance a process-wide increasing ID, and forwards received bytes and requests to the
 * ReceiveBytes and Dispatcher delegates set by its owner. Subclasses implement Listen and Stop.
 * The static Create chooses a subclass from the URI scheme, and CreateAdapter chooses a protocol
 * adapter from the transport's Protocol query parameter. Equality and hashing follow Transport
 * ignoring case, so two instances with the same transport are equal whatever their IDs.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

using Privifen.Library.Communications.Xrtd.Adapters;

namespace Privifen.Library.Communications.Xrtd
{
	public abstract class XrtdSource
	{
        /// <summary>
        /// Looked up in a collection that ignores case, so "?protocol=rtd" also matches.
        /// </summary>
        const string protocolParamName = "Protocol";

        private string transport;

        /// <summary>
        /// When this is left null, DispatchRequest returns null for every request.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public RequestDispatcher Dispatcher;

        [System.Xml.Serialization.XmlIgnore]
        public ReceiveBytesEvent ReceiveBytes;

        /// <summary>
        /// Taken from NextSourceId in both constructors, so two instances never share an ID within
        /// a process.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        public readonly long ID;
        /// <summary>
        /// Seeded with the clock ticks when the class is first initialised. Each new instance then
        /// takes the next value.
        /// </summary>
        private static long currentId = DateTime.Now.Ticks;

        /// <summary>
        /// Only the Transport setter writes this field. If parsing fails, it keeps its previous
        /// value.
        /// </summary>
        private XrtdScheme scheme;

        #region Constructors
        public XrtdSource()
        {
            this.ID = NextSourceId();
        }
        public XrtdSource(string transport)
        {
            this.ID = NextSourceId();
            this.Transport = transport;
        }
        #endregion Constructors

        #region Abstract and Virtuals
        public abstract bool Listen();
        public abstract void Stop();
        #endregion Abstract and Virtuals

        #region Transport
        public string Transport
        {
            get
            {
                return transport;
            }
            set
            {
                // The value is stored before it is parsed, so a malformed or null string still
                // becomes Transport. The parse error only goes to the console, and Scheme keeps
                // its earlier value.
                transport = value;
                try
                {
                    Uri uri = new Uri(transport);
                    if (uri.Scheme == "telnet")
                        scheme = XrtdScheme.Telnet;
                    else if (uri.Scheme == "tcp")
                        scheme = XrtdScheme.Tcp;
                    else if (uri.Scheme == "udp")
                        scheme = XrtdScheme.Udp;
                    else if (uri.Scheme == "http")
                        scheme = XrtdScheme.Http;
                    else if (uri.Scheme == "wmsg")
                        scheme = XrtdScheme.Wmsg;
                    else if (uri.Scheme == "pipe")
                        scheme = XrtdScheme.Pipe;
                    else if (uri.Scheme == "rs232")
                        scheme = XrtdScheme.Rs232;
                    else
                        scheme = XrtdScheme.Terminal;
                }
                catch (Exception e)
                {
                     Console.WriteLine(e.Message);
                }
            }
        }
        #endregion Transport

        public XrtdScheme Scheme
        {
            get
            {
                return scheme;
            }
        }

        #region Object Load and Request Dispatch
        public virtual void Load(XmlNode node)
        {
            // Goes through the Transport setter, so Scheme follows the loaded value.
            XmlNode attrib = node.Attributes.GetNamedItem("transport");
            // A node without a transport attribute leaves the current Transport in place.
            if (attrib != null)
                Transport = attrib.Value;
        }
        public virtual XrtdResponse DispatchRequest(XrtdRequest request)
        {
            // The Dispatcher receives this source as its sender. A null result means no response,
            // which callers such as the serial source skip.
            if (Dispatcher != null)
                return Dispatcher(this, request);
            return null;
        }

        public void NotifyReceiveBytes(byte[] data, int size)
        {
            if (ReceiveBytes != null)
                ReceiveBytes(data, size);
        }
        #endregion Object Load and Request Dispatch

        #region Static Factory Methods
        /// <summary>
        /// Telnet, tcp and http all share XrtdTcpSource. Any other scheme, Terminal included,
        /// returns null rather than throwing, while a malformed URI string throws from the Uri
        /// constructor.
        /// </summary>
        public static XrtdSource Create(string sourceUri)
		{
			Uri uri = new Uri(sourceUri);
			switch(uri.Scheme)
			{
                case "telnet": case "tcp": case "http":
                    return new XrtdTcpSource(sourceUri);
                case "udp":
                    return new XrtdUdpSource(sourceUri);
                case "wmsg":
                    return new XrtdWmsgSource(sourceUri);
                case "pipe":
                    return new XrtdPipeSource(sourceUri);
                case "rs232":
                    return new XrtdRs232Source(sourceUri);
			}
			return null;
		}
		#endregion Static Factory Methods

        #region Xrtd Static Methods
		public static int Compare(XrtdSource srcA, XrtdSource srcB)
		{
			// Uses the same case-insensitive rule on Transport as Equals.
			return string.Compare(srcA.Transport, srcB.Transport, true);
		}
        /// <summary>
        /// Tests the host against a dotted numeric IPv4 pattern. Names such as "localhost" do not
        /// match, so ResolveAddress sends them to DNS.
        /// </summary>
        public static bool IsIpAddress(string host)
        {
            Regex re = new Regex("^(?:(?:25[0-5]|2[0-4]\\d|[01]\\d\\d|\\d?\\d)(?(\\.?\\d)\\.)){4}$");
            if (re.IsMatch(host))
                return true;

            return false;
        }
        public static IPAddress ResolveAddress(string host)
		{
            if (IsIpAddress(host))
                return IPAddress.Parse(host);

            // Only the first IPv4 entry is returned, and null comes back when DNS lists only other
            // address families. A lookup failure throws from Dns.GetHostEntry.
            IPHostEntry dnsEntry = Dns.GetHostEntry(host);
            foreach (IPAddress ip in dnsEntry.AddressList)
            {
                if (ip.AddressFamily == AddressFamily.InterNetwork)
                    return ip;
            }
            return null;
		}
        /// <summary>
        /// Creates a NameValueCollection of the query string parameters sent with the Uri as a string
        /// </summary>
        /// <param name="uriString">The Uri</param>
        /// <returns>A collection of query strings</returns>
        public static NameValueCollection GetUriQueryParameters(string uriString)
        {
            Uri uri = new Uri(uriString);
            return GetUriQueryParameters(uri);
        }

        /// <summary>
        /// Creates a NameValueCollection of the query string parameters sent with the Uri
        /// </summary>
        /// <param name="uri">The Uri</param>
        /// <returns>A collection of query strings</returns>
        public static NameValueCollection GetUriQueryParameters(Uri uri)
        {
            // The case-insensitive comparer lets "Baud" and "baud" address the same entry.
            NameValueCollection queryParameters = new NameValueCollection(
                StringComparer.Create(CultureInfo.CurrentCulture, true));

            // Uri.Query starts with '?', so the first segment is empty and gets dropped. Segments
            // without exactly one '=' are skipped: "flag" and "a=b=c" add nothing. A repeated key
            // keeps its last value.
            string[] querySegments = uri.Query.Split('?', '&');
            foreach (string segment in querySegments)
            {
                string[] parts = segment.Split('=');
                if (parts.Length == 2)
                {
                    queryParameters[parts[0]] = parts[1];
                }
            }
            return queryParameters;
        }

        /// <summary>
        /// Creates a protocol adapter based on the Uri
        /// </summary>
        public IProtocolAdapter CreateAdapter()
        {
            IProtocolAdapter adapter = null;
            try
            {
                NameValueCollection parms = GetUriQueryParameters(Transport);

                // Store the protocol incase we need creat the adapter based on its full protocol name
                string protocol = parms[protocolParamName];
                // A missing or empty Protocol falls back to XrtdStandard.
                if (protocol == null || protocol.Length < 1)
                    return new XrtdStandard(this);

                CompareInfo compare = CultureInfo.CurrentCulture.CompareInfo;
                // Matching is by prefix, ignoring case, so "XRTD2" gives XrtdStandard and
                // "rtd-legacy" gives LegacyRtd.
                if (compare.IsPrefix(protocol, "xrtd", CompareOptions.IgnoreCase))
                    adapter = new XrtdStandard(this);
                else if (compare.IsPrefix(protocol, "rtd", CompareOptions.IgnoreCase))
                    adapter = new LegacyRtd(this);
                else if (compare.IsPrefix(protocol, "dataview", CompareOptions.IgnoreCase))
                    adapter = new DataView(this);
                else
                {
                    // Any other value is treated as a type name and constructed with this source
                    // as its only argument. A name that does not resolve gives XrtdStandard. A
                    // type that is not an IProtocolAdapter makes the as cast return null, and that
                    // null is returned.
                    Type protocolType = Type.GetType(protocol);
                    if (protocolType == null)
                        adapter = new XrtdStandard(this);
                    else
                        adapter = Activator.CreateInstance(protocolType, new object[] { this }) as IProtocolAdapter;
                }
            }
            catch(Exception e)
            {
                // Any failure, such as a type without a constructor taking one source, is traced
                // and falls back to XrtdStandard.
                Trace.WriteLine("XrtdSource - Default to XrtdStandard - " + e.ToString());
                adapter = new XrtdStandard(this);
            }

            return adapter;
        }
        #endregion Xrtd Static Methods

        #region method Overhead
        public static bool operator ==(XrtdSource xrtdSourceA, XrtdSource xrtdSourceB)
        {
            // object.Equals handles null on either side before it calls the Equals override below.
            return object.Equals(xrtdSourceA, xrtdSourceB);
        }

        public static bool operator !=(XrtdSource xrtdSourceA, XrtdSource xrtdSourceB)
        {
            return !object.Equals(xrtdSourceA, xrtdSourceB);
        }

        public override bool Equals(object compare)
        {
            // Compares the Transport strings ignoring case, so any object whose ToString matches
            // counts as equal, whatever its type.
            if (0 == string.Compare(this.ToString(), compare.ToString(), true, CultureInfo.InvariantCulture))
                return true;
            return false;
        }

        public override int GetHashCode()
        {
            // Lower-casing keeps the hash consistent with the case-insensitive Equals.
            return this.ToString().ToLower(CultureInfo.InvariantCulture).GetHashCode();
        }

        public override string ToString()
        {
            return this.Transport;
        }
        #endregion method Overhead

        static long NextSourceId()
        {
            // Interlocked keeps IDs distinct when sources are built on several threads at once.
            return Interlocked.Increment(ref currentId);
        }
    }
}
