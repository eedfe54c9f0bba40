using System;
using System.Diagnostics;

namespace Privifen.Library.Communications.Pipe
{
	/// <summary>
	/// Sends one message to a pipe server and reads its reply.
	/// </summary>
	public class PipeClient : PipeBase
	{
		public PipeClient(string pipeName) : base(pipeName)
		{
		}

		/// <summary>
		/// A client does not listen.
		/// </summary>
		public override bool IsStarted { get { return false; } }

		/// <summary>
		/// Connects to the pipe, writes the request as one message and returns the reply message,
		/// or null when the pipe cannot be reached within the timeout or the call fails.
		/// </summary>
		public static byte[] DoRequest(string host, string name, byte[] request, int timeout)
		{
			PipeClient client = new PipeClient(name);
			client.Host = host;

			byte[] reply = new byte[client.BufferSize];
			uint bytesRead;
			if (!NativePipe.CallNamedPipe(client.PipePath, request, (uint)request.Length, reply, (uint)reply.Length, out bytesRead, (uint)timeout))
			{
				Trace.WriteLine("PipeClient - CallNamedPipe failed on " + client.PipePath + ": " + NativePipe.GetLastError().ToString());
				return null;
			}

			byte[] result = new byte[bytesRead];
			Array.Copy(reply, result, (int)bytesRead);
			return result;
		}
	}
}
