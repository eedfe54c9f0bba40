using Privifen.Library;
using Privifen.Library.Communications;
using Privifen.Library.Communications.Xrtd;
using Privifen.Library.Communications.Xrtd.Adapters;
using RTD;

namespace EVRANO
{
	/// <summary>
	/// EvranoCustomAdapter handles all interactions to and from RTD clients.
	/// </summary>
	public class EvranoCustomAdapter : ProtocolAdapterBase
	{
		#region Constructors
		/// <summary>
		/// Constructs a new instance of this class.  Since this is a Custom Adapter, 
		/// there will only ever be one instance of it.
		/// </summary>
		/// <param name="source">The xrtd source that this adapter will serve.</param>
		public EvranoCustomAdapter(XrtdSource source) : base(source) { }
		#endregion

		#region Processing Methods

		/// <summary>
		/// Processes the message byte[] into XrtdRequests that can be handled
		/// by the comm server.
		/// </summary>
		/// <param name="message">The message to be processed.</param>
		/// <returns>The XrtdRequest, or null if no handleable 
		/// request has been created from the given message.</returns>
		public override XrtdRequest ProcessMessage(byte[] message)
		{
			// No protocol is parsed, so every incoming message produces no request.
			return null;
		}

		/// <summary>
		/// Processes the message byte[] into XrtdRequests that can be handled
		/// by the comm server.
		/// </summary>
		/// <param name="message">The stream for an incomming message.</param>
		/// <returns>The XrtdRequest, or null if no handleable 
		/// request has been created from the given data.</returns>
		public override XrtdRequest ProcessMessage(System.IO.Stream message)
		{
			//unsupported protocol.
			return null;
		}

		/// <summary>
		/// Processes the given byte-array into XrtdMessages that can be handled
		/// by the comm server.
		/// </summary>
		/// <param name="data">An array containing the incoming data.</param>
		/// <param name="bytes">The number of bytes from the given data that are valid.</param>
		/// <returns>The XrtdMessageCollection created from the given data, 
		/// or null if given data is not enough for complete messages.</returns>
		public override XrtdMessageCollection ProcessData(byte[] data, int bytes)
		{
			//unsupported protocol.
			return null;
		}
		#endregion
	}
}
