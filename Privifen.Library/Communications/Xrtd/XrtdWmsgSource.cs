/*
 * Passes XRTD requests to windows through WM_COPYDATA. The source side listens by creating a
 * message window in Listen and tears it down in Stop or Dispose. The agent side writes a request
 * as UTF-16 bytes and copies them into unmanaged memory. It then sends them synchronously to each
 * top-level window whose title is the request's Host and turns the windows' replies into a
 * response status.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.IO;
using System.Diagnostics;

namespace Privifen.Library.Communications.Xrtd
{
	public class XrtdWmsgSource : XrtdSource, IDisposable
	{
		[DllImport("user32.dll", EntryPoint = "SendMessage")] 
		private static extern IntPtr SendCopyDataMessage(IntPtr hWnd, uint Msg, IntPtr wParam, COPYDATASTRUCT lParam);
		[DllImport("user32.dll", EntryPoint = "FindWindowEx", SetLastError=true)]
		public static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr childAfter, string className, string windowTitle);

		/// <summary>
		/// The fields follow the Win32 COPYDATASTRUCT order, and because this is a class it is
		/// passed to SendMessage as a pointer.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public class COPYDATASTRUCT
		{
			public IntPtr dwData;
			public Int32 cbData;
			public IntPtr lpData;
		}

		public const int WM_COPYDATA = 0x4A;

		public const int WS_OVERLAPPED = 0x00000000;

		private XrtdMessageWindow window;

		public XrtdWmsgSource() : base()
		{
		}
		public XrtdWmsgSource(string transport) : base(transport)
		{
		}

		public override bool Listen()
		{
			window = new XrtdMessageWindow(this, true);
			return true;
		}

		public override void Stop()
		{
			try 
			{
				Dispose();
			}
			catch(Exception e)	{Trace.WriteLine("XrtdWmsgSource - " + e.ToString());}
		}

		public void Dispose()
		{
			// The window exists only once Listen has run.
			if (window != null)
				window.Dispose();
		}

		public static IntPtr SendCopyDataMessage(IntPtr hWnd, IntPtr wParam, COPYDATASTRUCT lParam)
		{
			return SendCopyDataMessage(hWnd, WM_COPYDATA, wParam, lParam);
		}
	}

	public class XrtdWmsgAgent : IXrtdAgent
	{
		public XrtdWmsgAgent()
		{
		}

		public XrtdResponse DoRequest(XrtdRequest request)
		{
			XrtdWmsgSource.COPYDATASTRUCT tStruct;
			IntPtr destWin;
			IntPtr ret, returnValue;
			XrtdResponse response;
			MemoryStream envStream;
			byte[] envBytes;

			//prep
			tStruct = new XrtdWmsgSource.COPYDATASTRUCT();
			response = new XrtdResponse();

			try
			{
				//set up structure specifics
				envStream = new MemoryStream();
				request.WriteTo(envStream, Encoding.Unicode);
				envBytes = Privifen.Library.Tools.StreamTools.GetBytes(envStream);
				tStruct.dwData = new IntPtr(1);
				// The block must stay valid until every SendMessage returns. The finally block
				// frees it, and skips the free if allocation failed and lpData is still zero.
				tStruct.lpData = Marshal.AllocCoTaskMem(envBytes.Length);
				Marshal.Copy(envBytes, 0, tStruct.lpData, envBytes.Length);
				tStruct.cbData = envBytes.Length;

				//iterate windows and access only ones that match host, return the first
				//Windows do not have to have unique handles or names, so we gotta send everybody
				destWin = IntPtr.Zero;
				returnValue = IntPtr.Zero;
				// Passing the last handle found as childAfter continues the search after it, so
				// the loop reaches each matching top-level window in turn.
				while ((destWin = XrtdWmsgSource.FindWindowEx(IntPtr.Zero, destWin, null, request.Host)) != IntPtr.Zero)
				{
					ret = XrtdWmsgSource.SendCopyDataMessage(destWin, IntPtr.Zero, tStruct);
					// The first nonzero reply wins: replies of 0, 404 and 500 give status 404,
					// while all-zero replies or no matching window give CodeOk.
					if (ret != IntPtr.Zero && returnValue == IntPtr.Zero)
						returnValue = ret;
				}

				if (returnValue == IntPtr.Zero)
					response.SetStatus(XrtdStatus.CodeOk);
				else						
					response.SetStatus((int)returnValue);

				//return response
				return response;
			}
			catch(Exception e)	
			{
				Trace.WriteLine("XrtdWmsgAgent - " + e.ToString()); 
				response.StatusCode = XrtdStatus.CodeServiceUnavailable;
				return response;
			}
			finally
			{
				//clean up
				if (tStruct.lpData != IntPtr.Zero)
					Marshal.FreeCoTaskMem(tStruct.lpData);
			}
		}
	}
}
