using System;

namespace Privifen.Library.Communications.Pipe
{
	/// <summary>
	/// The name, host and message buffer size shared by the pipe server and client.
	/// </summary>
	public abstract class PipeBase
	{
		/// <summary>
		/// The pipe name used when none is given.
		/// </summary>
		public const string DefaultPipeName = "XrtPipe";

		private string pipeName;
		private string host = ".";
		private int bufferSize = 65536;

		/// <summary>
		/// Constructs a pipe with the given name, or the default name when it is null.
		/// </summary>
		protected PipeBase(string pipeName)
		{
			this.pipeName = (pipeName == null) ? DefaultPipeName : pipeName;
		}

		public abstract bool IsStarted { get; }

		/// <summary>
		/// The machine of the pipe; "." is the local machine.
		/// </summary>
		public string Host
		{
			get { return host; }
			set { host = value; }
		}

		public string PipeName
		{
			get { return pipeName; }
		}

		/// <summary>
		/// The full path of the pipe, \\host\pipe\name.
		/// </summary>
		public string PipePath
		{
			get { return @"\\" + host + @"\pipe\" + pipeName; }
		}

		/// <summary>
		/// The largest message in bytes that is read or written at once.
		/// </summary>
		public int BufferSize
		{
			get { return bufferSize; }
			set { bufferSize = value; }
		}
	}
}
