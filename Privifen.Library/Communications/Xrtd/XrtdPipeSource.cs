/*
 * Serves Xrtd requests on a named pipe. Listen creates the protocol adapter, splits Transport into
 * host and pipe name, and replaces the PipeServer with one that calls ProcessReceivedData for each
 * message. That callback turns the bytes into a request through the adapter and dispatches it. It
 * then returns the response as UTF-16 bytes for the server to send back. Stop and Dispose release
 * the adapter and server, tracing errors instead of throwing.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Privifen.Library.Communications.Pipe;
using Privifen.Library.Communications.Xrtd.Adapters;
using Privifen.Library.Tools;

namespace Privifen.Library.Communications.Xrtd
{
	/// <summary>
	/// Summary description for XrtdPipeSource.
	/// </summary>
	public class XrtdPipeSource : XrtdSource, IDisposable
	{
		private IProtocolAdapter adapter;
		private PipeServer server = new PipeServer();

		public XrtdPipeSource()
		{
		}

		public XrtdPipeSource( string transport ) : base( transport )
		{
			Uri url = new Uri( transport );
			if( String.Compare( url.Scheme, "pipe", true ) != 0 )
			{
				throw new ArgumentOutOfRangeException( "Must be a pipe transport" );
			}
		}

		private byte[] ProcessReceivedData( byte[] data )
		{
			NotifyReceiveBytes( data, data.Length );

			XrtdRequest request = adapter.ProcessMessage( data );

			if( request == null )
			{
				// If the adapter yields no request, the client gets an empty reply rather than a
				// serialized response.
				return new byte[0];
			}

			request.Host = "localhost";
			XrtdResponse response = DispatchRequest( request );

			// The request is released right after dispatch; only the response is used after this
			// point.
			request.Dispose();
			request = null;
			if( response == null )
			{
				response = new XrtdResponse();
				response.SetStatus( XrtdStatus.CodeOk );
			}

			MemoryStream responseStream = new MemoryStream();

			response.WriteTo( responseStream, System.Text.Encoding.Unicode );

			return StreamTools.GetBytes( responseStream );
		}

		public override bool Listen()
		{
			try
			{
				adapter = CreateAdapter();

				string host;
				string name;
				SplitHostAndName( Transport, out host, out name );

				// The field starts with a default PipeServer, so the first Listen disposes that
				// one, and later calls dispose the previous server.
				if( server != null )
				{
					server.Dispose();
				}
				server = new PipeServer( name, new DataReceivedHandler( ProcessReceivedData ) );
				server.Host = host;
				server.Start();
			}
			catch( Exception ex )
			{
				Trace.WriteLine( "XrtdPipeSource - " + ex.ToString() );
				return false;
			}

			return true;
		}

		public override void Stop()
		{
			try
			{
				Dispose();
			}
			catch( Exception ex )
			{
				Trace.WriteLine( "XrtdPipeSource - " + ex.ToString() );
			}
		}

		public static void SplitHostAndName( String uriText, out string host, out string name )
		{
			Uri uri = new Uri( uriText );
			host = uri.Host;
			name = uri.LocalPath;

			if( name[0] == '/' )
			{
				name = name.Substring( 1 );
			}

			// "." is the Windows pipe-name form for the local machine.
			if( String.Compare( host, "localhost", true ) == 0 )
			{
				host = ".";
			}
			else if( String.Compare( host, "127.0.0.1", true ) == 0 )
			{
				host = ".";
			}
		}

		#region IDisposable Members

		public void Dispose()
		{
			try
			{
				if( ( adapter != null ) && ( adapter is IDisposable ) )
				{
					( ( IDisposable )adapter ).Dispose();
				}

				if( server != null )
				{
					server.Dispose();
				}
			}
			catch( Exception ex )
			{
				Trace.WriteLine( "XrtdPipeSource - " + ex.ToString() );
			}
		}

		#endregion
	}
}
