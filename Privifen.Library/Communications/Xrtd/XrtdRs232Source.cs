/*
 * Exposes a serial port as an Xrtd source. Listen builds a protocol adapter from the transport's
 * Protocol query parameter, creates an Rs232Server with ProcessReceivedData as its data callback,
 * applies port settings parsed from the transport URI, and starts the server. Each block of bytes
 * the server hands in is reported to ReceiveBytes listeners, parsed into requests by the adapter,
 * and each request is dispatched through the base class's Dispatcher; the responses are
 * concatenated into the byte array the callback returns. Stop disposes the adapter and the server,
 * and Listen clears the disposed flag so a stopped source can be started again.
 */
using System;
using System.Diagnostics;

using Privifen.Library.Communications.Rs232;
using Privifen.Library.Communications.Xrtd.Adapters;
using Privifen.Library.Tools;

namespace Privifen.Library.Communications.Xrtd
{
	public class XrtdRs232Source : XrtdSource, IDisposable
	{
        const string rs232Scheme = "rs232";

		/// <summary>
		/// Both fields stay null until Listen runs. The adapter is created before the server
		/// starts, because ProcessReceivedData calls it on every received block.
		/// </summary>
		Rs232Server  server;
		IProtocolAdapter adapter;

        #region Constructor / Destructor
        protected bool disposed = false;
        /// <summary>
        /// No Transport is set here, so a later Listen fails when the null transport is parsed as a
        /// Uri, and returns false.
        /// </summary>
        public XrtdRs232Source()
        {}
        /// <summary>
        /// Passing false only marks the object disposed; the adapter and server are never touched
        /// from the finalizer.
        /// </summary>
        ~XrtdRs232Source()
        {
            Dispose(false);
        }
        public void Dispose()
        {
            // Dispose managed and unmanaged resources
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Disposes the adapter, then the server. Errors are traced and swallowed, and disposed is
        /// set on every call, so later calls do nothing until Listen starts the source again.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Do nothing if the object has already been disposed of.
            if (!disposed)
            {
                // If disposing equals true, dispose all managed 
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources here.
					try
					{
						// The is test is false for a null adapter as well as for adapters that
						// have no Dispose.
						if (adapter is IDisposable)
							((IDisposable)adapter).Dispose();
						if (server != null)
							server.Dispose();
					}
                    catch (Exception e)
					{
						Trace.WriteLine("XrtdRs232Source - " + e.ToString());
					}
                }
            }

            disposed = true;
        }
        #endregion Constructor / Destructor

        /// <summary>
        /// The base constructor runs first and stores the transport. A malformed string then throws
        /// here from the Uri constructor, and a well-formed URI with another scheme throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public XrtdRs232Source(string transport)
            : base(transport)
        {
            Uri uri = new Uri(transport);
            if (0 != string.Compare(uri.Scheme, rs232Scheme, true))
                throw new ArgumentOutOfRangeException("Must be an " + rs232Scheme + " transport");
        }
        public override bool Listen()
        {
			// Without this reset, a source that has been stopped would skip disposal on its next
			// Stop.
			disposed = false;
			try
			{
				// CreateAdapter catches its own errors and falls back to XrtdStandard. Errors from
				// the server constructor, from port settings such as a non-numeric baud, or from
				// Start reach the catch below, and Listen returns false.
				adapter = CreateAdapter();
				server = new Rs232Server(new DataReceivedHandler(ProcessReceivedData));
				SetServerProperties();
				server.Start();
			}
			catch(Exception e)
			{
				Trace.WriteLine("XrtdRs232Source - " + e.ToString());
                return false;
			}
            return true;
        }

        public override void Stop()
        {
            try
            {
                // Goes through the public Dispose, so finalization is also suppressed once the
                // source has been stopped.
                Dispose();
            }
            catch (Exception e)
            {
                Trace.WriteLine("XrtdRs232Source - " + e.ToString());
            }
		}
        #region method private Helpers
        private void SetServerProperties()
        {
            SetPortProperties(server, this.Transport);
        }
        public static void SetPortProperties(Rs232Port port, string transport)
        {
            Uri uri = new Uri(transport);
            port.Port = uri.Authority;
            System.Collections.Specialized.NameValueCollection parms = XrtdSource.GetUriQueryParameters(uri);

            // Convert.ToInt32 throws on non-numeric text, for example "baud=fast", and this also
            // applies to databits.
            string bps = parms["baud"];
            if(bps != null)
                port.Baud = Convert.ToInt32(bps);

            string databits = parms["databits"];
            if (databits != null)
                port.DataBits = Convert.ToInt32(databits);

            string stopbits = parms["stopbits"];
            if (stopbits != null)
            {
                // Values other than 1, 2 and 1.5 leave StopBits unchanged. Non-numeric text
                // throws. The value is read with a '.' decimal point whatever the culture.
                decimal stopbitsValue = Convert.ToDecimal(stopbits, System.Globalization.CultureInfo.InvariantCulture);
                if (stopbitsValue == 1.0m)
                    port.StopBits = DataStopBit.One;
                else if (stopbitsValue == 2.0m)
                    port.StopBits = DataStopBit.Two;
                else if (stopbitsValue == 1.5m)
                    port.StopBits = DataStopBit.OneFive;
            }

            string parity = parms["parity"];
            if (parity != null)
            {
                // Lower-casing lets "EVEN" or "E" match. Any other text, such as "space", leaves
                // Parity unchanged.
                parity = parity.ToLower();
                if (parity == "n" || parity == "none")
                    port.Parity = DataParity.None;
                else if (parity == "e" || parity == "even")
                    port.Parity = DataParity.Even;
                else if (parity == "o" || parity == "odd")
                    port.Parity = DataParity.Odd;
                else if (parity == "m" || parity == "mark")
                    port.Parity = DataParity.Mark;
            }
        }
        /// <summary>
        /// Returns null when the adapter yields no request collection. Otherwise it returns the
        /// bytes of every non-null response in request order, which is an empty array when no
        /// request got a response. Every message in the collection must be an XrtdRequest, or the
        /// cast throws.
        /// </summary>
        byte[] ProcessReceivedData(byte[] data)
        {
            this.NotifyReceiveBytes(data, data.Length);
			XrtdMessageCollection requests = adapter.ProcessData(data, data.Length);
            if (requests == null)
                return null;

			XrtdResponse response = null;
			System.IO.MemoryStream stream = new System.IO.MemoryStream();
			foreach(XrtdMessage msg in requests)
			{
				XrtdRequest req = (XrtdRequest)msg;
				// Every request arriving over the port is given Host "localhost" before dispatch.
				req.Host = "localhost";
				response = DispatchRequest(req);
				if (response != null)
				{
					response.WriteTo(stream);
					// Each response is disposed as soon as its bytes are in the stream, so only
					// the stream keeps its content.
					response.Dispose();
					response = null;
				}
			}

			return StreamTools.GetBytes(stream);
        }
        #endregion method private Helpers
    }
}
