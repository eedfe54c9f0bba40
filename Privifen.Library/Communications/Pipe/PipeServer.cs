/*
 * Runs a named-pipe server on a background thread that keeps one listening pipe instance open at a
 * time. Start stops any earlier run, creates the exit and connect events and launches the thread.
 * The thread builds a security descriptor once, then loops: it creates an overlapped message-mode
 * instance, waits on the exit and connect events, and hands each connected handle to a new
 * PipeConnection that serves that client on its own thread. Each connection reads
 * dataReceivedCallback from this object on every message. Disconnected connections are pruned when
 * a connect wait returns, and the remaining ones are disposed when the loop ends.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using Privifen.Library.Tools;

namespace Privifen.Library.Communications.Pipe
{
	/// <summary>
	/// Summary description for PipeServer.
	/// </summary>
	public class PipeServer : PipeBase
	{
		/// <summary>
		/// How long in milliseconds the WaitForMultipleObjects() will sleep before waking up to check IO status.
		/// Specifying INFINITE will result in a wakeup only when a connection or excution thread end is requested.
		/// </summary>
		private const int timeoutPeriod = -1;

		/// <summary>
		/// The execution thread that will create the pipe and listen for client connections.
		/// </summary>
		private Thread thread;
	
		/// <summary>
		/// Used to signal the thread to gracefully exit
		/// </summary>
		ManualResetEvent exitEvent;

		/// <summary>
		/// Used to signal that a client has connected and a new pipe instance is needed
		/// </summary>
		ManualResetEvent connectEvent;

		/// <summary>
		/// A handle to the callback method called when a complete message is received
		/// </summary>
		internal DataReceivedHandler dataReceivedCallback;

		/// <summary>
		/// Has the object been disposed
		/// </summary>
		private bool disposed;

		#region Constructors/Destructors
		/// <summary>
		/// Constructs a PipeServer with the default pipename and no callback
		/// </summary>
		public PipeServer() : base(null) {}

		/// <summary>
		/// Constructs a PipeServer with the specified pipename and no callback
		/// </summary>
		/// <param name="pipeName">Full path of the pipe.  It must begin with \\.\pipe\</param>
		public PipeServer(string pipeName) : base(pipeName) {}

		/// <summary>
		/// Constructs a PipeServer with the specified callback and no pipename
		/// </summary>
		/// <param name="callback">A reference to the delegate that will accept received messages</param>
		public PipeServer(DataReceivedHandler callback) : this (null, callback) {}

		/// <summary>
		/// Constructs a PipeServer with the specified pipename and callback
		/// </summary>
		/// <param name="pipeName">Full path of the pipe.  It must begin with \\.\pipe\</param>
		/// <param name="callback">A reference to the delegate that will accept received messages</param>
		public PipeServer(string pipeName, DataReceivedHandler callback) : base(pipeName)
		{
			// The callback may be null here. Messages are then received but not answered, until
			// SetCallback supplies one, which also takes effect for running connections.
			dataReceivedCallback = callback;
		}

		/// <summary>
		/// The destructor calls Dispose() without cleaning up managed resources
		/// </summary>
		~PipeServer()
		{
			// On the finalizer path only the flag is set; Stop runs only from an explicit Dispose.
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
		/// If not disposed, closes handles and stops the execution thread
		/// </summary>
		/// <param name="disposing">Whether or not to allow Managed resources to be cleaned up</param>
		protected virtual void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if(disposing)
				{
					Stop();
				}
			}
			// The listening loop also checks this flag on each pass.
			this.disposed	= true;
		}
		#endregion

		#region Public Methods
		/// <summary>
		/// Registers a new callback for messages
		/// </summary>
		/// <param name="callback">Points the object's callback to the method referenced by the parameter</param>
		public void SetCallback(DataReceivedHandler callback)
		{
			// Unlike the constructors, which accept null, this method rejects it.
			if (callback == null)
			{
				throw new ArgumentNullException("callback", "Callback cannot be null.");
			}

			dataReceivedCallback = callback;
		}

		/// <summary>
		/// Executes the thread that will manage the server pipe and client connections.
		/// </summary>
		public void Start()
		{
			// Stopping first means a second Start replaces the running thread rather than leaving
			// it running alongside the new one.
			Stop();

			// New events are created on each start because a clean Stop closes the old ones; the
			// thread copies them into its wait array and overlapped structure.
			exitEvent = new ManualResetEvent(false);
			connectEvent = new ManualResetEvent(false);

			thread = new Thread(new ThreadStart(ThreadProc));
			thread.Name = "PipeServerThread";
			thread.Priority = ThreadPriority.Normal;
			thread.Start();
		}

		/// <summary>
		/// Stops the thread and releases handles.
		/// </summary>
		public void Stop()
		{
			if (IsStarted)
			{
				exitEvent.Set();			//Signal thread to exit
				
				//Wait five seconds, then interrupt thread if still running
				if (!thread.Join(5000))
				{
					// Interrupt breaks a blocked WaitAny; ThreadProc catches the
					// ThreadInterruptedException and traces it.
					thread.Interrupt();
					if (!thread.Join(500))
					{
						// After 5500 ms without exit, the thread field and both events are left in
						// place, so IsStarted stays true and a later Stop repeats the signal and
						// join.
						Trace.WriteLine(thread.Name + " thread failed to exit");
					}
				}
				else
				{
					// Cleared only after a clean join, which is what makes IsStarted false.
					thread = null;
				
					if (exitEvent != null)
					{
						exitEvent.Close();
						exitEvent = null;
					}

					if (connectEvent != null)
					{
						connectEvent.Close();
						connectEvent = null;
					}
				}
			}
		}
		#endregion

		#region Properties
		/// <summary>
		/// If the thread is executing return true, else return false
		/// </summary>
		public override bool IsStarted { get { return thread != null; } }
		#endregion

		#region Private Methods
		/// <summary>
		/// Checks to see if a client is disconnected from the server
		/// If so, the Connection is removed from the collection and disposed
		/// </summary>
		/// <param name="connections">An ArrayList of PipeConnection objects</param>
		private static void CleanupConnections(ArrayList connections)
		{
			for (int i = 0; i < connections.Count; i++)
			{
				PipeConnection connection = (PipeConnection)connections[i];
				if (!connection.IsConnected)
				{
					// The post-decrement keeps the element that shifts into slot i from being
					// skipped. With [A, B] and A disconnected, i=0 removes A, i becomes -1, the
					// loop raises it to 0 and B is checked.
					connections.RemoveAt(i--);
					// IsConnected is false only after the connection's thread ran its finally
					// block or the connection was disposed, so its thread is already at its end
					// here.
					connection.Dispose();
				}
			}
		}

		/// <summary>
		/// Disconnects the pipe and closes the handle
		/// </summary>
		/// <param name="pipeHandle">The Native Pipe handle</param>
		private static void Disconnect(ref IntPtr pipeHandle)
		{
			NativePipe.DisconnectNamedPipe(pipeHandle);
			NativePipe.CloseHandle(pipeHandle);
			pipeHandle = IntPtr.Zero;
		}

		/// <summary>
		/// Builds a self-relative security descriptor whose DACL denies network logons and grants full access to local users
		/// </summary>
		/// <returns>The binary form of the security descriptor</returns>
		private static byte[] CreateLocalPipeSecurityDescriptor()
		{
			const int fileAllAccess = 0x001F01FF;
			RawAcl dacl = new RawAcl(GenericAcl.AclRevision, 2);
			// Windows evaluates ACEs in order, so the deny entry at index 0 wins for tokens that
			// carry the Network SID, even though they also match World in the allow entry.
			dacl.InsertAce(0, new CommonAce(AceFlags.None, AceQualifier.AccessDenied, fileAllAccess,
				new SecurityIdentifier(WellKnownSidType.NetworkSid, null), false, null));
			dacl.InsertAce(1, new CommonAce(AceFlags.None, AceQualifier.AccessAllowed, fileAllAccess,
				new SecurityIdentifier(WellKnownSidType.WorldSid, null), false, null));
			// Only the DACL-present flag is set; there is no owner, group or SACL.
			RawSecurityDescriptor descriptor = new RawSecurityDescriptor(ControlFlags.DiscretionaryAclPresent, null, null, null, dacl);
			byte[] bytes = new byte[descriptor.BinaryLength];
			// Produces the self-relative binary form, which ThreadProcInner copies into unmanaged
			// memory.
			descriptor.GetBinaryForm(bytes, 0);
			return bytes;
		}

		/// <summary>
		/// Execution thread for PipeServer class.  Monitors the named pipe for client connections, then
		/// creates a PipeConnection instance to handle the client.  Also cleans up any disconnected clients.
		/// </summary>
		/// <remarks>
		/// Unhandled exceptions in threads cause the .NET Framework to display its crash message box, so they are caught here
		/// </remarks>
		private void ThreadProc()
		{
			try
			{
				// As in PipeConnection, exceptions are caught here so they do not end the process.
				// Because they escape ThreadProcInner, the connection disposal after its loop does
				// not run in that case.
				ThreadProcInner();
			}
			catch(ThreadInterruptedException tiex)
			{
				Trace.WriteLine(tiex.ToString());
			}
			catch(Exception ex)
			{
				EventLogUtility.WriteEntry(ex);
			}
		}

		/// <summary>
		/// The thread that creates the named pipe server and listens for client connections.
		/// Waits for Client Connection attempts or exit events.  When connected to a client
		/// It creates a PipeConnection object to handle the transmission of data for that client
		/// </summary>
		private void ThreadProcInner()
		{
			// Reused for every instance; once passed to a PipeConnection, that connection owns and
			// closes the handle.
			IntPtr pipeHandle = IntPtr.Zero;				//Native Pipe handle
	
			uint lastError;									//Status from GetLastError()
			bool connected;									//The results of the Connection
			uint bytesTransferred = 0;						//The number of bytes transferred to the connection
	
			//A container to keep available connections in				
			ArrayList connections = new ArrayList();

			// Passed as the instance limit, which counts instances held by live connections too.
			// When it is reached, CreateNamedPipe fails with ERROR_PIPE_BUSY and the loop retries
			// every 2000 ms.
			uint maxInstances = 30;							//The maximum number of instances of the pipe
			int waitResult;									//The result of the pipe connection

			bool exitRequested = false;						//Set when the exit event was signaled while waiting

			//Array to house the Events that the server thread may encounter
			WaitHandle[] waitHandles = new WaitHandle[2];
			// The events created by Start; index 0 is exit and 1 is connect, matching the
			// waitResult checks below.
			waitHandles[0] = exitEvent;
			waitHandles[1] = connectEvent;

			//callback data used when connecting to the pipe
			NativeOverlapped overlapped = new NativeOverlapped();
			// ConnectNamedPipe signals the connect event when a client arrives; the same structure
			// is reused for every instance.
			overlapped.EventHandle = connectEvent.Handle;

			// Create a security descriptor for the connection to the named pipe server:
			// local clients get full access, network logons are denied
			byte[] securityDescriptorBytes = CreateLocalPipeSecurityDescriptor();
			// The descriptor must outlive every CreateNamedPipe call, so it is freed only after
			// the loop ends.
			IntPtr pSecurityDescriptor = Marshal.AllocCoTaskMem(securityDescriptorBytes.Length);
			Marshal.Copy(securityDescriptorBytes, 0, pSecurityDescriptor, securityDescriptorBytes.Length);
	
			//A pointer to a SECRITY_ATTRIBUTES structure that contains security descriptor information.
			//The client gets this structure by using Impersonate.
			NativePipe.SECURITY_ATTRIBUTES securityAttributes = new NativePipe.SECURITY_ATTRIBUTES();
			securityAttributes.nLength = Marshal.SizeOf(typeof(NativePipe.SECURITY_ATTRIBUTES));
			securityAttributes.bInheritHandle = true;
			securityAttributes.lpSecurityDescriptor = pSecurityDescriptor;
		
		
			//while the thread is running, listen for connections...
			while(true)
			{
				Thread.Sleep(1);
				if (disposed)
				{
					break;
				}

				try
				{
					// A zero timeout polls the exit event without blocking.
					if (exitEvent.WaitOne(0, false))
					{
						break;
					}

					/// When a client connects, CreateNamedPipe is signaled.  Create a handle to a new pipe instance
					/// for that client.
					pipeHandle = NativePipe.CreateNamedPipe(
						PipePath,
						NativePipe.OpenModes.InBound |
						NativePipe.OpenModes.OutBound |
						NativePipe.OpenModes.Overlapped,

						NativePipe.Modes.ReadModeMessage |
						NativePipe.Modes.TypeMessage,

						maxInstances,							
						(uint)BufferSize,
						(uint)BufferSize,
						10000, // in milliseconds, 0 means 50 ms
						ref securityAttributes);
					
					if (pipeHandle == NativePipe.InvalidHandleValue)
					{
						lastError = NativePipe.GetLastError();
						//The server tried to create another instance when one was already available
						if (lastError == NativePipe.ERROR_PIPE_BUSY)
						{
							// Waits up to 2000 ms for exit before trying to create the instance
							// again.
							if (exitEvent.WaitOne(2000, false))
							{
								break;
							}
							else
							{
								continue;
							}
						}
						// Any other creation failure throws. The catch below logs it and the loop
						// continues, so creation is retried after the 1 ms sleep.
						throw new ApplicationException("Named pipe could not be created: " + PipePath);
					}

					/// Connect to the pipe asynchronously using the callback set up earlier
					connected = NativePipe.ConnectNamedPipe(pipeHandle, ref overlapped);
					lastError = NativePipe.GetLastError();

					//A client connected right before we could call ConnectNamedPipe
					if (connected || lastError == NativePipe.ERROR_PIPE_CONNECTED)
					{
						// The connect event is also signaled in this case, so it is reset to keep
						// the next wait from waking on this connection.
						connectEvent.Reset();
						// Ownership of the handle moves to the connection, and the next pass
						// creates a fresh instance.
						connections.Add(new PipeConnection(this,pipeHandle,BufferSize));
						continue;
					}

					//Error Messages: http://msdn.microsoft.com/library/en-us/debug/base/system_error_codes.asp
					switch(lastError)
					{
						case 0:								//The asyncrhonous connection request has returned a 0 and will soon be signaled
						case 536:							//ERROR_PIPE_LISTENING: waiting for a client to connect
						case NativePipe.ERROR_IO_PENDING:		//IO Operations (CRUD) still pending on this thread/process
							
							// timeoutPeriod is -1 (infinite), so only the exit or connect event
							// can end the wait.
							waitResult = WaitHandle.WaitAny(waitHandles, timeoutPeriod, false);
							
							//A request to exit the thread has been signaled, so disconnect the Pipe and die
							if (waitResult == 0) 
							{
								Disconnect(ref pipeHandle);
								// break here leaves only the switch, so this flag carries the exit
								// out to the while loop.
								exitRequested = true;
								break;
							}
									
							//Some Clients have connected.  Kill any connections if necessary and add a new connection
							CleanupConnections(connections);
									
							//If the server signaled a connection attempt, create a reader/writer pair
							if (waitResult == 1)
							{
								//Reset the event to nonsignaled so it can be checked again
								connectEvent.Reset();

								//Check the status of the asynchronous ConnectNamedPipe call
								if (!NativePipe.GetOverlappedResult(pipeHandle, ref overlapped, ref bytesTransferred, false))
								{
									Disconnect(ref pipeHandle);
									Trace.WriteLine("GetOverlappedResult() from ConnectNamedPipe() failed: Pipe Disconnected.");
									// Goes straight to creating a new instance for the next
									// client.
									continue;
								}
								
								//Create a new connection handler
								connections.Add(new PipeConnection(this,pipeHandle,BufferSize));
							}
							// Leaves the switch; the loop then creates the next listening
							// instance.
							break;

						default:
							// Unexpected codes drop this instance, and the next pass creates
							// another.
							Disconnect(ref pipeHandle);
							Trace.WriteLine("Unknown error from ConnectNamedPipe(): Pipe Disconnected.");
							break;
					}
				}
				catch
				{
					// Every exception, including the creation failure above, is logged with the
					// last error code, and the loop keeps running.
					Trace.WriteLine("Last Error: " + NativePipe.GetLastError().ToString());
					if (pipeHandle != IntPtr.Zero)
					{
						NativePipe.CloseHandle(pipeHandle);
					}
				}

				if (exitRequested)
				{
					break;
				}
			} 
			
			// Each Dispose signals and joins that connection's thread and closes its pipe.
			foreach(PipeConnection con in connections)
			{
				con.Dispose();
			}

			connections.Clear();
			// Freed only now because every pipe instance created in the loop referenced this
			// descriptor.
			Marshal.FreeCoTaskMem(pSecurityDescriptor);		//Clean up the allocated memory pointer
		}
		#endregion
	}
}
