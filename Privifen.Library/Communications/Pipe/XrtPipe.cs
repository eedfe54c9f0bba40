using System;
using System.Windows.Forms;
using Privifen.Library.Communications.Xrtd;
namespace Privifen.Library.Communications.Pipe
{
	/// <summary>
	/// Delegate for forwarding pipe-received data to virtual pipes.
	/// </summary>
	public delegate byte[] DataReceivedHandler(byte[] data);
}
