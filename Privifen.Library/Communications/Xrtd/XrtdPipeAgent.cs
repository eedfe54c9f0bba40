/*
 * Sends one Xrtd request over a named pipe and parses the reply. The request's Host URI is split
 * by XrtdPipeSource.SplitHostAndName, and the request is written into memory as UTF-16
 * (Encoding.Unicode). PipeClient.DoRequest then sends those bytes with the timeout, and XrtdReader
 * turns the returned bytes into a response. Any exception is traced and yields null.
 */
using System;
using System.Diagnostics;
using System.IO;
using Privifen.Library.Communications.Pipe;
using Privifen.Library.Tools;

namespace Privifen.Library.Communications.Xrtd
{
	/// <summary>
	/// Summary description for XrtdPipeAgent.
	/// </summary>
	public class XrtdPipeAgent : IXrtdAgent
	{
		/// <summary>
		/// The instance DoRequest passes this value to PipeClient.DoRequest; it stays 10000 unless
		/// set through Timeout.
		/// </summary>
		private int timeout = 10000;

		public XrtdPipeAgent()
		{
		}

		#region IXrtdAgent Members

		public int Timeout
		{
			get
			{
				return timeout;
			}
			set
			{
				timeout = value;
			}
		}

		public XrtdResponse DoRequest( Privifen.Library.Communications.Xrtd.XrtdRequest request )
		{
			return DoRequest( request, Timeout );
		}

		#endregion

		public static XrtdResponse DoRequest( XrtdRequest request, int timeout )
		{
			try
			{
				string host;
				string name;
				XrtdPipeSource.SplitHostAndName( request.Host, out host, out name );

				MemoryStream requestStream = new MemoryStream();
				request.WriteTo( requestStream, System.Text.Encoding.Unicode );

				byte[] outputData = PipeClient.DoRequest( host, name, StreamTools.GetBytes( requestStream ), timeout );

				// A null reply from the pipe client yields null, the same as a caught exception.
				if( outputData == null )
				{
					return null;
				}

				MemoryStream output = new MemoryStream( outputData );
				XrtdReader reader = new XrtdReader( output, System.Text.Encoding.Unicode );
				XrtdResponse response = reader.ReadResponse();
				// A reply that parses to no response, such as an empty one, is treated as success
				// with an OK status.
				if( response == null )
				{
					response = new XrtdResponse();
					response.SetStatus( XrtdStatus.CodeOk );
				}

				return response;
			}
			catch( Exception ex )
			{
				Trace.WriteLine( "XrtdPipeAgent - " + ex.ToString() );
			}

			return null;
		}
	}
}
