namespace Privifen.Library.Communications.Xrtd
{
    /// <summary>
    /// The supported protocols for XRTD clients and services.
    /// </summary>
    public enum XrtdScheme
    {
        /// <summary>
        /// Member names lowercased are compared with the host prefix when the engine picks an
        /// agent, so renaming Tcp or Udp changes routing.
        /// </summary>
        Terminal,
        Telnet,
        Tcp,
        Udp,
        Http,
        Wmsg,
        Pipe,
        Rs232
    }
}
