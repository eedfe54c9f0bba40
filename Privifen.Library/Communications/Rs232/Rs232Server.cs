using System;
using System.Diagnostics;
using System.Threading;

using Privifen.Library.Tools;

namespace Privifen.Library.Communications.Rs232
{
	/// <summary>
	/// Rs232Server is used to implement bi-directional Rs232 Communications where
	/// the server will operate in a disconnected environment for reads.
	/// 
	/// This class is normally wrapped by another class that converts Read Bytes into
	/// a higher order structure.
	/// 
	/// Rs232Server will spin off its own thread to read data and handle received data.
	/// 
	/// It utilizes a delegate to call back to the client when data is received.
	/// 
	/// </summary>
	public class Rs232Server : Rs232Port
	{
		public Rs232Server(DataReceivedHandler callback)
		{
			dataReceivedCallback = callback;
		}

		protected override void Dispose(bool disposing)
		{
			if (!Disposed)
		{
			if (disposing)
			{
				Stop();
			}
			}
			base.Dispose (disposing);
		}

		// Default size of read buffer.
		private const int defaultReadBufferSize = 10000;
		private int readBufferSize = defaultReadBufferSize;
		public int ReadBufferSize
		{
			get {  return readBufferSize;  }
			set { readBufferSize = value;  }
		}

		/// <summary>
		/// This class can be modified to be provided a servicing thread class that is
		/// managed separately through a Thread property, keeping Rs232Server focused on Read/Write.
		/// </summary>
		private System.Threading.Thread thread;
		private ManualResetEvent exitEvent;
		private DataReceivedHandler dataReceivedCallback;

		/// <summary>
		/// Assign the method to be called when data is received.
		/// </summary>
		/// <param name="callback"></param>
		public void SetCallback(DataReceivedHandler callback)
		{
			if (callback == null)
			{
				throw new ArgumentNullException("callback",
					"Callback cannot be null.");
			}
			dataReceivedCallback = callback;
		}

		/// <summary>
		/// Internal server manager that keeps parent Rs232Port class
		/// from opening port.
		/// </summary>
		private new void Open()
		{
			// Block calls from base classes.
			throw new InvalidOperationException("Do not call Open() on Rs232Server. Must call Start()");
		}

		/// <summary>
		/// Open the port, spawn a reading thread to process incoming data.
		/// </summary>
		public void Start()
		{
			// Close any existing thread first like calling Stop.
			Stop();
			// A reading thread that Stop could not join still reads exitEvent and the port
			// handle, so no second one is started beside it.
			if (IsStarted)
				throw new InvalidOperationException(thread.Name + " thread is still running");

			// Call parent Open to get handle.
			base.Open();

			// Now run our own stuff.
			exitEvent = new ManualResetEvent(false);

			// The reading thread is created only after the port handle and exit event exist,
			// because ThreadProcInner uses both right away.
			thread = new System.Threading.Thread(new System.Threading.ThreadStart(ThreadProc));
            thread.Name = "Rs232ServerThread";
			thread.Priority = ThreadPriority.AboveNormal;
			thread.Start();
		}

        public void Stop()
        {
            // Stop our own stuff.
            if (IsStarted)
            {
                // Signal the exit event before closing the port so the read loop sees it on its
                // next pass instead of failing on a closed handle.
                exitEvent.Set();
            }
            Purge();
            Close();
            if (IsStarted)
            {
                // If the thread does not exit in time there is no choice but to interrupt
                // it.  This isn't the most elegant thread termination; on an otherwise idle
                // thread this is usually okay.
                if (!thread.Join(5000))
                {
                    // Interrupt only breaks a thread that is blocked in Sleep or Join. If the join
                    // times out, thread keeps its value, so IsStarted stays true and the next Stop
                    // or Start tries again.
                    thread.Interrupt();
                    //  Hopefully the the interupt will allow the thread to exit.  Although it is
                    // possible that if this thread is nearly done at the point it explodes
                    // we may find ourselves in a race condition caused by this test.
                    if (!thread.Join(500))
                        LogTrace.WriteLine(thread.Name + " thread failed to exit", "Rs232Server.Stop()");
                }
                else
                {
                    // thread and exitEvent are cleared only after a clean join. A thread that is
                    // still running may read exitEvent, so it must not be closed under it.
                    thread = null;
                    if (exitEvent != null)
                    {
                        exitEvent.Close();
                        exitEvent = null;
                    }
                }
            }
        }

        /// <summary>
        /// This is true from Start until a Stop in which the reading thread joined. It does not
        /// show whether the port is open.
        /// </summary>
        public bool IsStarted
        {
            get { return thread != null; }
        }

		/// <summary>
		/// Relies upon timeout to break out of read loop every second.
		/// To adjust the timeout of the thread, adjust the timeouts.
		/// They can affect each other, so be careful.
		/// </summary>
		private void ThreadProc()
		{
			try
			{
				LogTrace.WriteLine("Start ThreadProc()", "Rs232Server.ThreadProc()");

				ThreadProcInner();
			}
			catch (ThreadInterruptedException ex)
			{
				LogTrace.WriteLine(ex.ToString(), "Rs232Server.ThreadProc()");
			}
			catch (Exception ex)
			{
                EventLogUtility.WriteEntry(ex);
			}
			finally
			{
				LogTrace.WriteLine("Exit ThreadProc()", "Rs232Server.ThreadProc()");
			}
		}

		private void ThreadProcInner()
		{
			byte[] rxData = new byte[ReadBufferSize];
			int bytesRead = 0;
			// A fresh zeroed overlapped structure carries no event handle. Whether the read blocks
			// depends on how base.Open opened the handle.
			NativeOverlapped overlapped = new NativeOverlapped();
			int result;

			result = NativeRs232.SetCommMask(PortHandle, NativeRs232.EventMasks.ReceiveChar);
			if (result == NativeRs232.FALSE)
			{
				throw new Rs232PortException("SetCommMask() failed", NativeRs232.GetLastError());
			}

			NativeRs232.CommTimeouts timeouts = Timeouts;
			// A 2000 ms total read timeout with no per-byte multiplier makes ReadFile return at
			// least every two seconds, even when no bytes arrive. That is how the loop gets back
			// to its exit check, so Stop's 5000 ms join depends on this value staying below it.
			timeouts.ReadTotalTimeoutConstant = 2000;
			timeouts.ReadTotalTimeoutMultiplier = 0;
			Timeouts = timeouts;



			while (true)
			{
				// A 1 ms sleep keeps the loop from spinning when ReadFile fails at once. It is
				// also a point where Interrupt can raise ThreadInterruptedException.
				System.Threading.Thread.Sleep(1);

				// The zero timeout only polls the event, so the check never blocks the read loop.
				if (Disposed || (exitEvent.WaitOne(0, false) == true))
				{
					break;
				}

				try
				{
					// The read is told the size of rxData, which was allocated at start; a
					// ReadBufferSize set since then applies from the next Start.
					bool success =
						NativeRs232.ReadFile(PortHandle, rxData, rxData.Length, out bytesRead, ref overlapped);
					if (success == false)
					{
						// A failed or timed-out read is retried quietly. This is the normal path
						// while the line is idle.
						continue;
					}

					if (bytesRead < 1)
					{
						// Nothing to process.
						continue;
					}

					HandleReadData(rxData, bytesRead);
			
				}
				catch (Rs232PortException ex)
				{
					LogTrace.WriteLine(ex.ToString(), "Rs232Server.ThreadProcInner - Rs232PortException");
				}
				catch
				{
					LogTrace.WriteLine("Last Error: " +NativeRs232.GetLastError().ToString(), "Rs232Server.ThreadProcInner - Rs232PortException");
				}
			}


			// Abort and clear any pending input once the loop ends, so stale bytes are not
			// delivered after a restart.
			NativeRs232.PurgeComm(PortHandle, NativeRs232.PURGE_RXABORT | NativeRs232.PURGE_RXCLEAR);
		}

		/// <summary>
		/// Passes the received bytes to the callback and writes back any response.
		/// </summary>
		/// <param name="buffer"></param>
		/// <param name="bytesRead"></param>
		private void HandleReadData(byte[] buffer,
			int bytesRead)
		{
			if (dataReceivedCallback == null)
			{
				LogTrace.WriteLine("Callback not set", "Rs232Server.HandleReadData()");
				return;
			}

            LogTrace.WriteLine(String.Format("bytes {0}, buffer[0] {1}", bytesRead, buffer[0].ToString()), "Rs232Server.HandleReadData()");

			// The callback gets a copy trimmed to bytesRead. rxData is reused by the next read,
			// and its tail may hold bytes from earlier reads.
			byte[] receivedBytes = new byte[bytesRead];
			Array.Copy(buffer,receivedBytes,bytesRead);

			byte[] response = dataReceivedCallback(receivedBytes);

			if ((response != null) && (response.Length > 0))
			{
				// The reply is written on the reading thread, so no further bytes are read until
				// Write returns.
				Write(response);
			}
		}
	}
}

internal class LogTrace
{
	private static string traceFile = @"C:\Rs232Log.txt";

	private LogTrace()
	{

	}

    public static void WriteLine(string message, string location)
	{
		string newMessage = string.Format("RS232Server - {0} ({1})\r\n{2}\r\n", DateTime.Now, location, message);

		Trace.WriteLine(newMessage);
        
        WriteToTraceFile(newMessage);
	}

    private static void WriteToTraceFile(string message)
	{
        try
        {
			// The trace file is written only if it already exists. Creating the file turns file
			// tracing on, and deleting it turns tracing off.
			if (!System.IO.File.Exists(traceFile))
			{
				return;
			}

            using (System.IO.Stream stream = new System.IO.FileStream(traceFile, System.IO.FileMode.Append, System.IO.FileAccess.Write))
            {
                System.IO.StreamWriter writer = new System.IO.StreamWriter(stream);
                writer.WriteLine(message);
                writer.Flush();
            }
        }
        catch(Exception ex)
        {
			// Trace failures must never reach the serial loop, so they go only to the debug trace.
			Trace.WriteLine("RS232Server - " + ex.ToString());
        }
	}
}
