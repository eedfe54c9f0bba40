using System.IO;

namespace Privifen.Library.Communications.Xrtd.Adapters
{
	/// <summary>
	/// Adapter for data view sources. It makes no requests; the source still hands the raw
	/// bytes to ReceiveBytes.
	/// </summary>
	public class DataView : ProtocolAdapterBase
	{
		public DataView(XrtdSource source) : base(source)
		{
		}

		public override XrtdRequest ProcessMessage(byte[] message)
		{
			return null;
		}

		public override XrtdRequest ProcessMessage(Stream message)
		{
			return null;
		}

		public override XrtdMessageCollection ProcessData(byte[] data, int bytes)
		{
			return null;
		}
	}
}
