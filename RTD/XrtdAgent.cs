/*
 * Base for the transport agents: the constructor stores the transport string and gets the matching
 * protocol adapter from XrtdFactory for DoRequest to use.
 */
using Privifen.Library.Communications.Xrtd;

namespace RTD
{
    public abstract class XrtdAgent : IXrtdAgent
    {
        protected string transport;
        protected IAgentProtocolAdapter adapter;
        public abstract XrtdResponse DoRequest(XrtdRequest request);
        public XrtdAgent(string transport)
        {
            this.transport = transport;
            this.adapter = XrtdFactory.CreateAgentAdapter(transport);
        }
    }
}
