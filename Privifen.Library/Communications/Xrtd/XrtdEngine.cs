using System;
using System.Collections;
using System.Reflection;
namespace Privifen.Library.Communications.Xrtd
{
    /// <summary>
    /// Represents a call handler that dispatches requests to registered sources for responses.
    /// </summary>
    public class XrtdEngine : IDisposable
    {
        /// <summary>
        /// Set by Start and never cleared here, so sources added later begin listening at once in
        /// AddSource.
        /// </summary>
        protected bool started = false;
        protected XrtdSourceCollection sources = new XrtdSourceCollection();
        protected Hashtable methodMap = new Hashtable();
        public DispatchRequestEvent RequestDispatched;
        /// <summary>
        /// Constructs a call handler to dispatch requests and return responses.
        /// </summary>
        public XrtdEngine()
        {
        }
        /// <summary>
        /// Starts the call handler so request packets can be sent to dispatcher for responses.
        /// </summary>
        public void Start()
        {
            // Locking sources keeps AddSource from changing the collection while this loop wires
            // and starts each source, and from starting a source that the loop starts too.
            lock (sources)
            {
                started = true;
                foreach (XrtdSource source in sources)
                {
                    // Every source is given the same dispatcher before it listens, so requests
                    // from any source reach DispatchRequest.
                    source.Dispatcher = new RequestDispatcher(DispatchRequest);
                    source.Listen();
                }
            }
        }
        /// <summary>
        /// Adds a source to the routing table for request messages.
        /// </summary>
        /// <param name="sourceUri">The address of the physical connection to listen for requests.</param>
        /// <returns>The source for this location that listens for request messages.</returns>
        public XrtdSource AddSource(string sourceUri)
        {
            return AddSource(XrtdSource.Create(sourceUri));
        }
        /// <summary>
        /// Adds a source to the routing table for request messages.
        /// </summary>
        /// <param name="newSource">An object that listens for request messages from a physical connection.</param>
        /// <returns>The object that will listen for messages.</returns>
        public XrtdSource AddSource(XrtdSource newSource)
        {
            XrtdSource result;
            lock (sources)
            {
                // A source equal to one already registered is not added twice; the registered
                // instance is returned instead and the new one is never started.
                result = FindSource(newSource);
                if (result != null)
                {
                    return result;
                }
                sources.Add(newSource);
                // Before Start, the source is only stored; Start later assigns its dispatcher and
                // calls Listen.
                if (started)
                {
                    newSource.Dispatcher = new RequestDispatcher(DispatchRequest);
                    newSource.Listen();
                }
                result = newSource;
            }
            return result;
        }
        /// <summary>
        /// Removes a source from the routing table for request messages.
        /// </summary>
        /// <param name="source">The object that is listening for messages on a physical connection.</param>
        public void RemoveSource(XrtdSource source)
        {
            if (source != null)
            {
                // Locked as in AddSource, so it does not race with Start or AddSource walking the
                // collection.
                lock (sources)
                {
                    sources.Remove(source);
                }
                source.Stop();
            }
        }
        /// <summary>
        /// Determines whether the specified source is in the routing table.
        /// </summary>
        /// <param name="newSource">The object that is listening for messages on a physical connection.</param>
        /// <returns>True if the source specified is in the routing table; false otherwise.</returns>
        public bool ContainsSource(XrtdSource newSource)
        {
            // Matching uses Equals, so two distinct source objects that compare equal count as the
            // same entry.
            foreach (XrtdSource source in sources)
            {
                if (source.Equals(newSource))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Gets a source in the routing table for request messages.
        /// </summary>
        /// <param name="newSource">The source to look for in the routing table.</param>
        /// <returns>The matching source if found or null if the source is not found.</returns>
        public XrtdSource FindSource(XrtdSource newSource)
        {
            foreach (XrtdSource source in sources)
            {
                if (source.Equals(newSource))
                {
                    return source;
                }
            }
            return null;
        }
        /// <summary>
        /// Stops the call handler and releases all registered receivers.
        /// </summary>
        public void Dispose()
        {
            // An exception from one source is only written to the console, and the remaining
            // sources are still disposed.
            lock (sources)
            {
                foreach (XrtdSource source in sources)
                {
                    try
                    {
                        // The dispatcher is cleared before disposal so that a disposed source no
                        // longer routes requests back into this engine.
                        source.Dispatcher = null;
                        if (source is IDisposable)
                        {
                            ((IDisposable)source).Dispose();
                        }
                    }
                    catch (Exception error)
                    {
                        Console.WriteLine(error.Message);
                    }
                }
            }
        }
        /// <summary>
        /// Returns a response to a specified request message.
        /// </summary>
        /// <param name="listener">The source that received the request.</param>
        /// <param name="request">The request message to be interpreted.</param>
        /// <returns>The reponse to the request.</returns>
        public XrtdResponse DispatchRequest(XrtdSource listener, XrtdRequest request)
        {
            // A null request yields a null response and RequestDispatched is not raised.
            if (request == null)
            {
                return null;
            }
            XrtdResponse response = null;
            try
            {
                if (request.UserAgent == null && Assembly.GetEntryAssembly() != null)
                {
                    request.UserAgent = string.Format("{0}/{1}", Assembly.GetEntryAssembly().GetName().Name, Assembly.GetEntryAssembly().GetName().Version);
                }
                // Host-based routing wins over method routing; the method map is only consulted
                // when the host gives no agent.
                IXrtdAgent agent = GetAgentFromHost(request.Host);
                if (agent == null)
                {
                    agent = GetAgentFromMethod(request.Method);
                    if (agent == null)
                    {
                        // When neither host nor method maps to an agent, a bare bad-request
                        // response is returned without raising RequestDispatched.
                        response = new XrtdResponse();
                        response.StatusCode = XrtdStatus.CodeBadRequest;
                        return response;
                    }
                }
                response = agent.DoRequest(request);
                if (response != null)
                {
                    // The response takes the request's scheme, and for Http an error page is built
                    // on it before it is returned.
                    response.Scheme = request.Scheme;
                    if (response.Scheme == XrtdScheme.Http)
                    {
                        response.BuildHttpErrorPage();
                    }
                }
                // Subscribers see the response even when it is null, because the agent may return
                // no data.
                if (RequestDispatched != null)
                {
                    RequestDispatched(listener, request, response);
                }
            }
            catch (Exception error)
            {
                // Exceptions are swallowed, so the caller gets whatever response was set before
                // the failure, possibly null.
                Console.WriteLine(error.Message);
            }
            return response;
        }
        /// <summary>
        /// Gets the agent mapped to a given request method.
        /// </summary>
        /// <param name="method">The method name of the request.</param>
        /// <returns>The agent mapped to the method or null if none is mapped.</returns>
        public IXrtdAgent GetAgentFromMethod(string method)
        {
            lock (methodMap)
            {
                // Keys are stored upper-cased, so a lookup for "get" finds an agent mapped as
                // "GET".
                return (method == null) ? null : methodMap[method.ToUpper()] as IXrtdAgent; 
            }
        }
        /// <summary>
        /// Creates an agent for the scheme given in a request host.
        /// </summary>
        /// <param name="host">The host of the request.</param>
        /// <returns>A new agent for the host's scheme or null if the scheme is not supported.</returns>
        public IXrtdAgent GetAgentFromHost(string host)
        {
            if (host == null)
            {
                return null;
            }
            // A host is matched case-insensitively; "localhost" and hosts without a colon never
            // select an agent.
            string lcHost = host.ToLower();
            if (lcHost == "localhost")
            {
                return null;
            }
            int colon = lcHost.IndexOf(':');
            if (colon < 0)
            {
                return null;
            }
            Type type;
            string scheme = lcHost.Substring(0, colon);
            if (scheme == XrtdScheme.Tcp.ToString().ToLower())
            {
                type = typeof(XrtdTcpAgent);
            }
            else if (scheme == XrtdScheme.Udp.ToString().ToLower())
            {
                type = typeof(XrtdUdpAgent);
            }
            else
            {
                type = null;
            }
            if (type == null)
            {
                return null;
            }
            // A new agent instance is created for every request that names a tcp or udp host;
            // agents are not cached.
            return Activator.CreateInstance(type) as IXrtdAgent;
        }
        /// <summary>
        /// Adds a map to an agent to handle all requests of a given method.
        /// </summary>
        /// <param name="method">The method name to be sent to the agent.</param>
        /// <param name="agent">The destination of the request.</param>
        public void MapMethod(string method, IXrtdAgent agent)
        {
            lock (methodMap)
            {
                if (method == null || agent == null)
                {
                    return;
                }
                // Hashtable.Add throws when the same method, in any case, is already mapped; call
                // UnmapMethod first to replace it.
                this.methodMap.Add(method.ToUpper(), agent);
            }
        }
        /// <summary>
        /// Removes a map from the routing table.
        /// </summary>
        /// <param name="method">The method name to be dropped.</param>
        public void UnmapMethod(string method)
        {
            lock (methodMap)
            {
                if (method == null)
                {
                    return;
                }
                this.methodMap.Remove(method.ToUpper());
            }
        }
    }
}
