using System;
using System.IO;
using System.Text;

namespace Privifen.Library.Communications.Xrtd.Adapters
{
	/// <summary>
	/// Adapter for the XRTD text protocol: an initial line, headers up to a blank line, then a
	/// body of Content-Length bytes. Pipe and window-message sources carry the text as UTF-16,
	/// the others as ASCII.
	/// </summary>
	public class XrtdStandard : ProtocolAdapterBase
	{
		XrtdMessageCollection requests = new XrtdMessageCollection();
		/// <summary>
		/// Bytes of a message not yet complete are kept across calls to ProcessData.
		/// </summary>
		MemoryStream buffer = new MemoryStream();

		public XrtdStandard(XrtdSource source) : base(source)
		{
		}

		private Encoding TextEncoding
		{
			get
			{
				if (Source != null && (Source.Scheme == XrtdScheme.Pipe || Source.Scheme == XrtdScheme.Wmsg))
					return Encoding.Unicode;
				return Encoding.ASCII;
			}
		}

		public override XrtdRequest ProcessMessage(byte[] message)
		{
			return ProcessMessage(new MemoryStream(message));
		}

		public override XrtdRequest ProcessMessage(Stream message)
		{
			// Without an initial line the reader gives no request.
			return new XrtdReader(message, TextEncoding).ReadRequest();
		}

		public override XrtdMessageCollection ProcessData(byte[] data, int bytes)
		{
			requests.Clear();
			buffer.Write(data, 0, bytes);

			for (;;)
			{
				string text = TextEncoding.GetString(buffer.GetBuffer(), 0, (int)buffer.Length);
				int end = text.IndexOf("\r\n\r\n");
				if (end < 0)
					break;

				string head = text.Substring(0, end + 4);
				XrtdRequest headers = new XrtdReader(head).ReadRequest(false) ?? new XrtdRequest();
				int size;
				// A message whose Content-Length is not a number, is negative or makes the size too
				// large is dropped with what is kept, so the data after it is read afresh.
				try { size = checked(TextEncoding.GetByteCount(head) + (int)Convert.ToUInt32(headers.ContentLength)); }
				catch { buffer.SetLength(0); throw; }
				if (buffer.Length < size)
					break;

				XrtdRequest request = ProcessMessage(new MemoryStream(buffer.GetBuffer(), 0, size));
				if (request != null)
					requests.Add(request);

				// Keep what follows the message for the next one.
				byte[] rest = new byte[buffer.Length - size];
				Array.Copy(buffer.GetBuffer(), size, rest, 0, rest.Length);
				buffer.SetLength(0);
				buffer.Write(rest, 0, rest.Length);
			}

			if (requests.Count > 0)
				return requests;
			return null;
		}
	}
}
