#region File Information

//*********************************************************************
// File:            XrtdFactory.cs
//
// Date Created:    10/15/08
//
// Description:     This file defines a class which contains factory 
//                  methods for RTD communication.
//*********************************************************************

#endregion

#region Using clauses

using System;
using System.Diagnostics;
using System.Globalization;
using System.Collections.Specialized;
using Privifen.Library.Communications.Xrtd;

#endregion

namespace RTD
{
    /// <summary>
    /// Factory class for building XRTD components.
    /// </summary>
    public class XrtdFactory
    {
        /// <summary>
        /// The property name for the agent protocol.
        /// </summary>
        private const string protocolParamName = "Protocol";

        /// <summary>
        /// Static factory method for creating an XRTD client.
        /// </summary>
        /// <param name="transport">
        /// A string used to specify the transport to be used.
        /// </param>
        /// <returns>
        /// An XRTD client or <c>null</c>.
        /// </returns>
        public static IXrtdAgent CreateAgent(string transport)
        {
            Uri uri;

            // A malformed or relative address makes the Uri constructor throw; the error is traced
            // and null is returned.
            try
            {
                uri = new Uri(transport);
                switch (uri.Scheme)
                {
                    // Tcp, telnet and http all fall through to the same stream agent built from
                    // the full transport string.
                    case "tcp":
                        goto case "telnet";

                    case "telnet":
                        goto case "http";

                    case "http":
                        return new XrtdTcpAgentEx(transport);

                    // A udp address gets the datagram agent; the whole transport string is passed
                    // so the agent can read its own settings from it.
                    case "udp":
                        return new XrtdUdpAgentEx(transport);

                    case "wmsg":
                        return new XrtdWmsgAgent();

                    case "pipe":
                        return new XrtdPipeAgent();

                    case "rs232":
                        return new XrtdRs232AgentEx(transport);

                    // An unknown scheme returns null rather than throwing, so callers must check
                    // the result.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("XrtdFactory/CreateAgent: " + ex.Message);
            }

            return null;
        }

        /// <summary>
        /// Create the agent protocol adapter.
        /// </summary>
        /// <param name="uri">
        /// The URI used to initialize the XRTD agent.
        /// </param>
        /// <returns></returns>
        public static IAgentProtocolAdapter CreateAgentAdapter(string uri)
        {
            try
            {
                NameValueCollection queryParams =
                    XrtdSource.GetUriQueryParameters(uri);
                string protocol = queryParams[protocolParamName];

                //Returns null if parameter is not found
                if (string.IsNullOrEmpty(protocol)) return null;

                CompareInfo compare =
                    CultureInfo.CurrentCulture.CompareInfo;

                // Prefix matching means any value starting with xrtd, in any case, selects this
                // adapter.
                if (compare.IsPrefix(protocol, "xrtd",
                    CompareOptions.IgnoreCase))
                {
                    return new XrtdAgentAdapter();
                }
                else if (compare.IsPrefix(protocol, "rtd",
                    CompareOptions.IgnoreCase))
                {
                    return new ErtdAgentAdapter();
                }
                else
                {
                    // If query contains a full type name, then get the type
                    // and create an instance of it dynamically.
                    Type type = Type.GetType(protocol);
                    // An unresolvable type name falls back to the standard adapter instead of
                    // failing.
                    if (type == null) return new ErtdAgentAdapter();

                    // If the named type does not implement the interface, the cast yields null; a
                    // missing default constructor throws and is caught below.
                    return Activator.CreateInstance(type)
                        as IAgentProtocolAdapter;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("XrtdFactory/CreateAgentAdapter - Default to ErtdAgentAdapter - " +
                    ex.ToString());
                return new ErtdAgentAdapter();
            }
        }
    }
}
