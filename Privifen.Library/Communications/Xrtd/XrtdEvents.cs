using System;
namespace Privifen.Library.Communications.Xrtd
{
    /// <summary>
    /// Delegate for integrating incoming requests 
    /// with outgoing responses.
    /// </summary>
    public delegate void DispatchRequestEvent(XrtdSource agent, XrtdRequest request, XrtdResponse response);
    /// <summary>
    /// Delegate for receiving custom data to any XRT services.
    /// </summary>
    public delegate void ReceiveBytesEvent(byte[] data, int size);
    /// <summary>
    /// Delegate for dispatching connection requests to XRT services.
    /// </summary>
    public delegate XrtdResponse RequestDispatcher(XrtdSource agent, XrtdRequest request);
}
