/*
 * Receives WM_COPYDATA messages sent to a native window and turns each payload into a request for
 * its parent source. Create must run first, either directly or through the constructor's flag. It
 * builds the protocol adapter from the parent source and then makes the window handle. WndProc
 * copies each payload into a byte array and reports it to the parent. The adapter turns those
 * bytes into a request, the parent dispatches it, and the response status code goes back to the
 * sender.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Permissions;

using Privifen.Library.Communications.Xrtd.Adapters;

namespace Privifen.Library.Communications.Xrtd
{
	/// <summary>
	/// Summary description for XrtdMessageWindow.
	/// </summary>
	internal class XrtdMessageWindow:NativeWindow
	{
		// Members
		XrtdWmsgSource				parentSource;
		IProtocolAdapter			adapter;
		bool						disposed;

		// Construction
		public XrtdMessageWindow(XrtdWmsgSource parentSource)
			: this(parentSource, false)
		{
		}

		/// <summary>
		/// Passing false leaves the window without a handle or adapter until Create is called, and
		/// WndProc uses the adapter that Create sets.
		/// </summary>
		public XrtdMessageWindow(XrtdWmsgSource parentSource, bool create)
		{
			// Setup
			this.parentSource = parentSource;

			// Create
			if ( create == true )
				this.Create();
		}

		// Destruction
		~XrtdMessageWindow()
		{
			// The finalizer passes false, so the adapter is left alone and only the native handle
			// is destroyed.
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if ( !this.disposed )
			{
				if ( disposing )
				{
					try
					{
						if ( adapter is IDisposable )
							((IDisposable)(adapter)).Dispose();
					}
					catch ( Exception ex )
					{
						Trace.WriteLine("XrtdMessageWindow - " + ex.ToString());
					}
				}

				// Destroy
				this.DestroyHandle();
			}

			// A second Dispose call finds this flag set and skips both the adapter and
			// DestroyHandle.
			disposed = true;
		}

		// Methods
		public void Create()
		{
			CreateParams		cp;

			// Setup 
			adapter = this.parentSource.CreateAdapter();

			// Setup
			cp = new CreateParams();
			// The window gets a 5 by 5 rectangle at position 5,5, and its caption is the parent
			// source's Transport string.
			cp.X = 5;
			cp.Y = 5;
			cp.Height = 5;
			cp.Width  = 5;
			cp.Caption = this.parentSource.Transport;
			cp.Style = XrtdWmsgSource.WS_OVERLAPPED;

			// Create
			this.CreateHandle(cp);
		}

		[PermissionSet(SecurityAction.Demand, Name="FullTrust")]
		protected override void WndProc(ref Message message)
		{
			switch ( message.Msg )
			{
				case XrtdWmsgSource.WM_COPYDATA:
				{
					XrtdWmsgSource.COPYDATASTRUCT cds = (XrtdWmsgSource.COPYDATASTRUCT)message.GetLParam(typeof(XrtdWmsgSource.COPYDATASTRUCT));

					// Copy Wmsg
					byte[] wmsg = new byte[cds.cbData];
					// cbData is the byte count of the sender's buffer at lpData, so a zero count
					// gives an empty array.
					Marshal.Copy(cds.lpData,wmsg,0,cds.cbData);

					// Dump
					this.parentSource.NotifyReceiveBytes(wmsg,wmsg.Length);

					// Process
					XrtdRequest		request = adapter.ProcessMessage(wmsg);

					// Process 
					XrtdResponse	response = parentSource.DispatchRequest(request);

					// Dispose; the adapter returns no request for data it rejects
					if ( request != null )
						request.Dispose();
					request = null;

					// The message result becomes the status code returned to the sender, and zero
					// when no response was dispatched.
					if ( response != null )
					{
						// Return Result
						message.Result = new IntPtr(response.StatusCode);
					}
					else
					{
						// Return Result
						message.Result = IntPtr.Zero;
					}
					break;
				}
				
				default:
				{
					// Messages other than WM_COPYDATA go to the default handling of NativeWindow.
					base.WndProc(ref message);
					break;
				}
			}
		}
	}
}
