/*
 * Serves one connected client of a named pipe on its own worker thread. The constructor stores the
 * connected handle, creates an exit event and an I/O event, places an overlapped structure that
 * points at the I/O event in unmanaged memory, and starts the thread. The thread loops: it issues
 * an overlapped read, waits on both events, copies the received bytes, hands them to the owning
 * server's callback, and writes any returned bytes back through SendResponse, which reuses the
 * same structure and events. Dispose signals the exit event, waits for the thread, then closes the
 * events and the pipe handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Diagnostics;
using Privifen.Library.Tools;

namespace Privifen.Library.Communications.Pipe
{
	/// <summary>
	/// Summary description for PipeConnection.
	/// </summary>
	internal class PipeConnection
	{
		/// <summary>
		/// The initial response timeout in milliseconds
		/// </summary>
		private const int defaultResponseTimeout = 10000;

		/// <summary>
		/// A reference to the server pipe instance (need for access to callback)
		/// </summary>
		private PipeServer parent;

		/// <summary>
		/// The execution thread for the Pipe Connection
		/// </summary>
		private Thread thread;

		/// <summary>
		/// Used to signal the thread to gracefully exit
		/// </summary>
		private ManualResetEvent exitEvent;

		/// <summary>
		/// This event is signaled when messages are received and also when Dispose() kills the thread;
		/// </summary>
		private ManualResetEvent overlappedEvent;

		/// <summary>
		/// Handles representing when requested tasks for reading/writing to the pipe are complete
		/// </summary>
		private WaitHandle[] waitHandles;

		/// <summary>
		/// Struct containing data that is used for asynchronous I/O, in unmanaged memory so that it
		/// does not move while an I/O is pending
		/// </summary>
		private IntPtr overlapped;

		/// <summary>
		/// The pipe we created for the client
		/// </summary>
		private IntPtr pipeHandle;
		
		/// <summary>
		/// The timeout for waiting for a response from the client before giving up
		/// </summary>
		private int responseTimeout = defaultResponseTimeout;

		/// <summary>
		/// The default maximum size of a message to receive in bytes
		/// </summary>
		private int bufferSize;
	
		/// <summary>
		/// Has the object been disposed?
		/// </summary>
		private bool disposed;
		
		#region Constructors/Destructors
		/// <summary>
		/// The instance of the Pipe via the parent class.
		/// </summary>
		/// <param name="parent">An instance of the parent PipeServer class that spawned this thread</param>
		/// <param name="pipeHandle">An IntPtr handle to the native pipe which was just created and connected</param>
		/// <param name="bufferSize">Maximum size in bytes of the messages to be received</param>
		public PipeConnection(PipeServer parent, IntPtr pipeHandle, int bufferSize)
		{
			// parent is read again on every message for its dataReceivedCallback, so a callback
			// set on the server later also reaches connections that are already running.
			this.parent = parent;
			this.pipeHandle = pipeHandle;
			this.bufferSize = bufferSize;
			
			exitEvent = new ManualResetEvent(false);
			// Manual-reset, so it stays signaled after an I/O completes until one of the Reset
			// calls; every completion path resets it before the next read or write is issued.
			overlappedEvent = new ManualResetEvent(false);
			// The order is relied on: WaitAny returns 0 for exit and 1 for I/O completion, and
			// both SendResponse and ThreadProcInner test those indexes.
			waitHandles = new WaitHandle[] {exitEvent, overlappedEvent};

			// Only EventHandle is set; the offset fields stay zero. The struct is copied into the
			// block allocated below, which is freed at the end of Dispose(bool).
			NativeOverlapped nativeOverlapped = new NativeOverlapped();
			nativeOverlapped.EventHandle = overlappedEvent.Handle;
			overlapped = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(NativeOverlapped)));
			Marshal.StructureToPtr(nativeOverlapped, overlapped, false);

			//Start listening for events and messages
			thread = new Thread(new ThreadStart(ThreadProc));
			thread.Name = "PipeServerConnectionThread";
			thread.Priority = ThreadPriority.Normal;
			// The thread starts inside the constructor, so reading begins at once; every field it
			// uses must be assigned before this line.
			thread.Start();
		}

		/// <summary>
		/// The destructor calls Dispose() without cleaning up managed resources
		/// </summary>
		~PipeConnection()
		{
			// The finalizer path skips stopping the thread and closing handles and only frees the
			// unmanaged block.
			Dispose(false);
		}

		/// <summary>
		/// The public Dispose method prepares for object destruction and tells the Garbage Collector to not call the destructor
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this); 
		}
		
		/// <summary>
		/// If not disposed, stops the execution thread, disposes ManualResetEvents, disconnects and closes handles.
		/// </summary>
		/// <param name="disposing">Whether or not to allow Managed resources to be cleaned up</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if(disposing)
				{
					Thread worker = thread;		//The thread clears the field as it exits
					if(worker != null)
					{
						exitEvent.Set();			//Signal thread to exit
				
						//Wait five seconds, then interrupt the thread and finally abort it if still running
						if (!worker.Join(5000))
						{
							// Interrupt only takes effect while the thread is blocked in a wait,
							// sleep or join; ThreadProc catches the resulting
							// ThreadInterruptedException and logs it. This runs after 5000 ms, and
							// Abort follows only if another 500 ms pass.
							worker.Interrupt();
							if (!worker.Join(500))
							{
								Trace.WriteLine(worker.Name + " thread failed to exit. Forcing abort.");
								worker.Abort();
							}
						}
					}

					// These are cleared only after the thread has stopped, because the thread
					// waits on waitHandles and reads parent.
					waitHandles = null;
					parent = null;
				
					if (exitEvent != null) 
					{
						exitEvent.Close();
						exitEvent = null;
					}

					if (overlappedEvent != null)
					{
						overlappedEvent.Close();
						overlappedEvent = null;
					}
				
					// Disconnect takes the same lock as the worker's own Disconnect call and skips
					// a zero handle, so whichever runs second does nothing.
					Disconnect();
				}

				//The pipe handle is closed by now, so no I/O is left to complete into the structure
				Marshal.FreeHGlobal(overlapped);
			}
			// The worker loop checks this flag at the top of every pass.
			this.disposed	= true;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Returns true if the thread is executing, else false
		/// </summary>
		public bool IsStarted { get { return thread != null; } }

		/// <summary>
		/// Used to determine whether or not the object has lost communication with the other PeerPipe
		/// </summary>
		public bool IsConnected { get { lock (this) { return pipeHandle != IntPtr.Zero; } } }
		#endregion

		#region Methods
		/// <summary>
		/// Closes the handle associated with the pipe connection.
		/// </summary>
		private void Disconnect()
		{
			// Shares the lock with IsConnected, so CleanupConnections in the server sees either
			// the open handle or zero, never a handle that is being closed.
			lock (this)
			{
				if (pipeHandle != IntPtr.Zero)
				{
					NativePipe.DisconnectNamedPipe(pipeHandle);
					NativePipe.CloseHandle(pipeHandle);
					pipeHandle = IntPtr.Zero;
				}
			}
		}

		/// <summary>
		/// Whenever a message is received, based on the parameter, ProcessRequest() will send a copy of the
		/// message received and a callback to know where to send the response.
		/// </summary>
		/// <param name="buffer">An array of bytes that should contain the message received flusthed with 0s at the end</param>
		/// <param name="bytesRead">The max number of bytes read during the call to ReadFile</param>
		/// <returns>True if the response could be sent succesfully, else False</returns>
		private bool ProcessRequest(byte [] buffer, uint bytesRead)
		{
			// Exactly bytesRead bytes are copied, so the callback gets an array sized to the
			// message: with bufferSize 4096 and a 12-byte message it gets 12 bytes. The shared
			// buffer is overwritten by the next read.
			byte[] receivedBytes = new byte[bytesRead];
			Array.Copy(buffer, receivedBytes, bytesRead);
			
			// With no callback the message is dropped and true keeps the read loop going.
			if (parent.dataReceivedCallback == null)
			{
				return true;
			}
			
			byte[] response = parent.dataReceivedCallback(receivedBytes);
			// A null or empty response makes SendResponse return true without writing, so the
			// client gets no reply.
			return SendResponse(response);
		}

		/// <summary>
		/// Accepts a buffer of bytes and sends that response to the client.
		/// </summary>
		/// <param name="buffer">An array of bytes that contains the response to the client</param>
		/// <returns>True if the response could be sent succesfully, else False</returns>
		internal bool SendResponse(byte[] buffer)
		{
			uint bytesWritten = 0;
			// Pinned so the address passed to WriteFile stays fixed; both handles are released in
			// the finally block on every path, including the early return.
			GCHandle hBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			GCHandle hBWrite = GCHandle.Alloc(bytesWritten, GCHandleType.Pinned);

			try
			{
				// Make sure that the buffer has something to send
				if ((buffer == null) || (buffer.Length < 1))
				{
					return true;
				}

				// Write the contents of the buffer to the client, asynchronously
				bool written = NativePipe.WriteFile(pipeHandle, buffer, (uint)buffer.Length, out bytesWritten, overlapped);
			
				// Read straight after WriteFile so no other native call can overwrite the error
				// code first.
				uint lastError = NativePipe.GetLastError();
			
				// An overlapped write that finishes at once still signals the event, so it is
				// reset here; otherwise the next wait would wake on a stale signal.
				if (written && bytesWritten != 0)
				{
					overlappedEvent.Reset();
					return true;
				}

				// Error Messages: http://msdn.microsoft.com/library/en-us/debug/base/system_error_codes.asp
				switch(lastError)
				{
					case 0:							//previously held connection finally released
					case NativePipe.ERROR_IO_PENDING:	//IO Operations (CRUD) still pending in some other thread/process
						
						// Waits up to responseTimeout (10000 ms by default). WaitAny returns the
						// index into waitHandles, or WaitHandle.WaitTimeout, which falls to the
						// default case.
						int waitResult = WaitHandle.WaitAny(waitHandles, this.responseTimeout, false);
						
						switch (waitResult)
						{
							case 0:							//exitEvent											
								//The thread is supposed to exit, return false because the response was not sent
								return false;

							case 1:							//overlappedEvent				
								//Return true if we are succesful at sending the response
								overlappedEvent.Reset();
								
								//Check the status of the asynchronous WriteFile call
								if (!NativePipe.GetOverlappedResult(pipeHandle, overlapped, ref bytesWritten, false))
								{
									// The failure is only logged; the method still returns true,
									// so reading continues.
									Trace.WriteLine("GetOverlappedResult() from NativePipe.WriteFile() failed.");
								}

								return true;

							default:
								Trace.WriteLine("PipeConnection: Failed to write to pipe - Unknown error");
								//The write is still pending: disconnecting ends it, and its end is awaited before the
								//buffer is unpinned; the thread then exits rather than read with the same structure
								NativePipe.DisconnectNamedPipe(pipeHandle);
								NativePipe.GetOverlappedResult(pipeHandle, overlapped, ref bytesWritten, true);
								return false;
						}

					default:
						// Any other immediate failure is logged and still reported as success. If
						// the pipe is broken, the next ReadFile fails with a code that is neither
						// 0 nor pending, and the loop ends there.
						Trace.WriteLine("NativePipe.WriteFile() failed immediately.");
						return true;
				}
			}
			finally
			{
				hBuffer.Free();
				hBWrite.Free();
			}
		}

		/// <summary>
		/// Execution thread for PipeConnection class.  Listens for client requests, for control events,
		/// and then sends a response to the clients via SendResponse().
		/// </summary>
		/// <remarks>
		/// Unhandled exceptions in threads cause the .NET Framework to display its crash message box, so they are caught here
		/// </remarks>
		private void ThreadProc()
		{
			try
			{
				// Exceptions escape ThreadProcInner only after its finally block has run, so the
				// pipe is already disconnected when they are logged here.
				ThreadProcInner();
			}
			catch(ThreadInterruptedException tiex)
			{
				// Expected when Dispose interrupts a thread that did not leave within 5000 ms; it
				// is only traced.
				Trace.WriteLine(tiex.ToString());
			}
			catch(Exception ex)
			{
				// Any other failure goes to the event log and the thread ends.
				EventLogUtility.WriteEntry(ex);
			}
		}

		/// <summary>
		/// Implementation of the ThreadProc.  Listens for:
		/// 1) Requests from clients to server
		/// 2) Events (IO complete/exit)
		///	Sends responses if requests are received and callback is set.
		/// </summary>
		private void ThreadProcInner()
		{
			int waitResult;							//The results of attempting to read/write
			
			// Allocated once and reused for every read. A message longer than bufferSize makes the
			// read report ERROR_MORE_DATA, which ends the loop either through the immediate-error
			// check or through the failed GetOverlappedResult.
			byte[] buffer = new byte[bufferSize];	//stores the contents of the client's request

			uint bytesRead = 0;						//stores the bytes read from the client's request
			
			GCHandle hBuffer = GCHandle.Alloc(buffer, GCHandleType.Pinned);
			GCHandle hBRead = GCHandle.Alloc(bytesRead, GCHandleType.Pinned);
			
			try
			{
				//until exit event is signaled, read and send response
				while(true)
				{
					// Yields for at least 1 ms on each pass, then checks the disposed flag before
					// issuing another read.
					Thread.Sleep(1);
					if (disposed)
					{
						break;
					}

					//this call follows same asynchronous, event-signaled pattern as call to ConnectNamedPipe() in PipeServer.ThreadProcInner()
				
					bool read = NativePipe.ReadFile(pipeHandle, buffer, (uint)bufferSize, out bytesRead, overlapped);
			
					// Read straight after ReadFile, before any other native call can change it.
					uint lastError = NativePipe.GetLastError();
					
					// The read completed at once; this mirrors the immediate path in SendResponse.
					// A false result, meaning the reply was not sent, ends the thread.
					if (read && bytesRead != 0)
					{
						overlappedEvent.Reset();
						
						if(!ProcessRequest(buffer, bytesRead))
						{
							break;
						}

						continue;
					}
				
					// 0 or ERROR_IO_PENDING means the read is queued. Any other code, such as a
					// broken pipe after the client closes, ends the loop; the finally block then
					// disconnects, which makes IsConnected false so the server can prune this
					// connection.
					if (lastError != 0 && lastError != NativePipe.ERROR_IO_PENDING)
					{
						break;
					}

					//the read call is pending, wait for it to succeed or for exit event to be signaled...
					waitResult = WaitHandle.WaitAny(waitHandles, Timeout.Infinite, false);
					
					//if exit event was signaled, exit...
					if (waitResult == 0 /*exit */)
					{
						break;
					}
					
					//anything other than the command event is unexpected, exit...
					if (waitResult != 1)
					{
						break;
					}

					//the command event was signaled, respond...
					overlappedEvent.Reset();						//Set the unmanaged event to nonsignaled
			
					//Check the status of the asynchronous ReadFile call
					if (!NativePipe.GetOverlappedResult(pipeHandle, overlapped, ref bytesRead, false))
					{
						// Fails when the pending read did not succeed, for example when the client
						// went away; the thread then ends.
						break;
					}

					// bytesRead now holds the size reported by GetOverlappedResult for the pending
					// read.
					ProcessRequest(buffer, bytesRead);
				} 
			}
			finally
			{
				// Disconnecting and clearing thread make IsConnected and IsStarted false. Because
				// the field is cleared here, Dispose keeps its own copy of the thread before
				// joining.
				if (!disposed)
				{
					hBuffer.Free();
					hBRead.Free();

					Disconnect();
					thread = null;
				}
			}
		}
		#endregion
	}
}
