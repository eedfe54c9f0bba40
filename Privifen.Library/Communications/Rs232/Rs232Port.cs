using System;
using System.Text;


namespace Privifen.Library.Communications.Rs232
{
	/// <summary>
	/// Provides an interface between an application and the RS-232 port. This object allows the user
	/// to read from and write to the port, configure settings, and close the port.
	/// <para>Sample Code</para>
	/// <para>
	/// The following example demonstrates how to send data through a COM port using
	/// the Rs232Port object.  The port and baud rate are set first.
	/// Next the Open method is called.  This method will throw
	/// a Rs232PortException if port could not be open.  Last the object is set to
	/// write data to the port. It always need to be closed.  
	/// </para>
	/// <code>
	/// using System;
	///  
	/// using System.Runtime.InteropServices;
	/// 
	/// using System.Text;   
	/// using Privifen.Library.Communications.Rs232;
	///
	/// public class RS232PortSample
	/// {
	///		public static void Main()
	///		{
	///			Rs232Port rsPort = new Rs232Port();
	///			rsPort.Port = "COM3";
	///			rsPort.Baud = 38400;
	///			
	///			rsPort.Open();
	///			
	///			if (rsPort.IsOpen())
	///			{
	///				rsPort.Write("This is a test from my program...");
	///			}
	///			
	///			rsPort.Close();
	///		}
	/// }
	/// </code>
	/// </summary>
	public class Rs232Port : IDisposable
	{
        /// <summary>
        /// The parity method.
        /// </summary>
        private DataParity parity;

        /// <summary>
        /// The stop bits.
        /// </summary>
        private DataStopBit stopBits;

        /// <summary>
        /// Whether the object has been disposed.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// The COM port handle.
        /// </summary>
        private IntPtr portHandle = NativeRs232.InvalidHandleValue;

		/// <summary>
		/// The COM port. Defaults to COM1.
		/// </summary>
		private string port = "COM1";

        /// <summary>
        /// The port baud rate. Defaults to 9600.
        /// </summary>
        private int baudRate = 9600;

        /// <summary>
        /// The number of data bits. Valid values include 8, 7, 6, or 5.
        /// </summary>
        private int dataBits = 8;

        /// <summary>
        /// Initializes a new instance of the Rs232Port class. The default port is COM1 and the default baud is 9600.
        /// </summary>
        public Rs232Port()
        {
		}

		public void Dispose()
		{
			Dispose(true);
			// Cleanup is already done, so the finalizer is not needed.
			GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releases the unmanaged resources used by the Rs232Port and 
        /// optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing">
        /// If true, it will release managed and unmanaged resources.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
			if (!this.disposed)
			{
				// The port handle is unmanaged, so the finalizer path closes it too.
				this.Close();
			}
			// This is set on every call, so later calls skip the cleanup block.
			this.disposed = true;
		}

		/// <summary>
		/// Finalizer for the Rs232Port class.
		/// </summary>
		~Rs232Port()
		{
            this.Dispose(false);
        }

        /// <summary>
        /// Gets a value indicating whether the Rs232Port object has been disposed.
        /// </summary>
        protected bool Disposed
        {
            get
            {
                return this.disposed;
            }
        }

        /// <summary>
        /// Gets the handle to the COM port.
        /// </summary>
        protected IntPtr PortHandle
        {
            get
            {
                return this.portHandle;
            }
        }

        /// <summary>
        /// Gets or sets the port name.
        /// </summary>
        public string Port
        {
            get
            {
                return this.port;
            }

            set
            {
                this.port = value;
            }
        }

        /// <summary>
        /// Gets or sets the communications baud rate.
        /// </summary>
        public int Baud
        {
            get
            {
                return this.baudRate;
            }
            set
            {
                this.baudRate = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of data bits per message.
        /// </summary>
        public int DataBits
        {
            get
            {
                return this.dataBits;
            }

            set
            {
                this.dataBits = value;
            }
        }

        /// <summary>
        /// Gets or sets the communications parity method.
        /// </summary>
        public DataParity Parity
        {
            get
            {
                return this.parity;
            }

            set
            {
                this.parity = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of stop bits.
        /// </summary>
        public DataStopBit StopBits
        {
            get
            {
                return this.stopBits;
            }

            set
            {
                this.stopBits = value;
            }
        }
		    /// <summary>
		    /// Gets or sets communications handle timeouts.
		    /// </summary>
        internal NativeRs232.CommTimeouts Timeouts
        {
            get
            {
                NativeRs232.CommTimeouts timeouts = new NativeRs232.CommTimeouts();

                // On a closed port this returns an all-zero structure, and the GetCommTimeouts
                // result is not checked.
                if (this.portHandle != NativeRs232.InvalidHandleValue)
                {
                    NativeRs232.GetCommTimeouts(this.portHandle, ref timeouts);
                }

                return timeouts;
            }

            set
            {
                if (this.portHandle != IntPtr.Zero)
                {
                    NativeRs232.SetCommTimeouts(this.portHandle, ref value);
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not whether the port is opened with overlap IO support.
        /// </summary>
        protected virtual bool IsOverlapped
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Opens the COM port for communication using the Port, Baud, DataBits, parity, and StopBits property values.
        /// </summary>
        public void Open()
        {
            NativeRs232.DCB dcb = new NativeRs232.DCB();
            
            // The port is opened through the "\\.\" device namespace with no sharing, so a second
            // open of the same port fails while this handle is held.
            try {
                // Attempt to Open COM Port
                //First two parameter are for accessing and sharing (both read and write)
                //3rd parameter secrutiy handle? none I guess
                //4th parameter : OPEN_EXISTING, only open port of it already exists
                // 5th parameter : overlapped flag when the port is opened with overlap IO support
                //Last parameter : no template
                this.portHandle = NativeRs232.CreateFile(@"\\.\" + this.Port, NativeRs232.GenericRead | NativeRs232.GenericWrite, NativeRs232.FileShareNone, 0, NativeRs232.OpenExisting, this.IsOverlapped ? NativeRs232.FileFlagOverlapped : 0, 0);
                
                // This exception is itself caught below and wrapped again, so callers see an
                // Rs232PortException whose inner exception carries this message.
                if (this.portHandle == NativeRs232.InvalidHandleValue)
                {
                   throw new Rs232PortException("Unable to open " + this.Port);
                }

                #region Get Current DCB Configuration and Set
                    
                //**************  Special Note About PurgeComm()  ******************
                // Win32 API PurgeComm and ClearCommError do not work in Windows 9x.  
                // This is a known bug. It was partially fixed on Win95 that was recompiled on IE4.
                // http://support.microsoft.com/support/kb/articles/q144/9/28.asp
                int status = 0;
                    
                // Get the error that might have occrred on the Port
                int errors = 0;
                    
                // Win32 blocks further I/O on a port with a pending comm error until
                // ClearCommError is called, so this runs before the purge. These status values are
                // overwritten and never checked.
                status = NativeRs232.ClearCommError(this.portHandle, out errors, IntPtr.Zero);
                    
                // Clear the communications buffer        
                status = NativeRs232.PurgeComm(this.portHandle, NativeRs232.PurgeFlags.RxClear | NativeRs232.PurgeFlags.TxClear);
                   
                // Get the current Port settings
                status = NativeRs232.GetCommState(this.portHandle, ref dcb);

                // Configure the port
                string mode;
                    
                // Build Device Configure Block (DCB) String
                string parityMode = "NOEM";
                // The parity enum value is used as an index into "NOEM", so 0 gives N, 1 gives O,
                // 2 gives E and 3 gives M. Any other value makes Substring throw, and the catch
                // below rewraps that as an Rs232PortException.
                parityMode = parityMode.Substring((int) this.parity, 1);

                mode = String.Format("baud={0} parity={1} data={2}", 
                    this.baudRate, 
                    parityMode, 
                    this.dataBits );
                    
                // Set the Port DCB
                status = NativeRs232.BuildCommDCB(
                    mode,       // Configuration Settings
                    ref dcb);   // DCB Block
                    
                // This must come after BuildCommDCB, because that call rewrites the DCB and the
                // mode string carries no stop bits. The enum value is stored into the DCB as a raw
                // byte.
                dcb.StopBits = (byte) this.stopBits;
                    
                status = NativeRs232.SetCommState(
                    this.portHandle,    // current handle
                    ref dcb);       // current DCB
                    
                // This is the only status checked in the configuration block. Failures of
                // GetCommState or BuildCommDCB show up only if SetCommState then rejects the DCB.
                if (status == NativeRs232.FALSE)
                {
                    throw new Rs232PortException("Unable to set COM state");
                }
                #endregion
                    
                // Worked numbers use integer division. At 9600 baud, 10000/9600 is 1, so the read
                // interval is 6 ms and the multiplier is 2 ms per byte. A 10-byte read may then
                // take 2*10+250 = 270 ms. A Baud of 0 throws DivideByZeroException, which is
                // rewrapped below.
                NativeRs232.CommTimeouts commTimeouts = new NativeRs232.CommTimeouts();
                    
                // from MSDN
                // for example, at 9600 baud, a maximum of 961 milliseconds can elapse 
                // between two consecutive single-byte messages received in a non-overlapped read operation.

                // *************************************************
                // * these timing formulas are very empirical it seems, all do different things.  Try to find a steady state set or formulas that work with lots of different serial devices
                // *************************************************

                // time allowed between two characters on a read
                commTimeouts.ReadIntervalTimeout = 10000/Baud + 5;

                //at slower speeds MSCOMM does not need anything longer
                if (this.Baud == 2400)
                {
                    // Without this override, 2400 baud would get 10000/2400+5 = 9 ms between
                    // characters.
                    commTimeouts.ReadIntervalTimeout = 100;
                }

                // we need to at least give the device this much time to respond
                commTimeouts.ReadTotalTimeoutMultiplier = 10000/Baud + 1;

                // maybe this is just Win95 acting, however, the read constant timeout is huge; 
                // this will always get sent on a read which must wait for a response
                commTimeouts.ReadTotalTimeoutConstant = 250;

                // writing is much faster, respond within at least this limit
                commTimeouts.WriteTotalTimeoutMultiplier = 5;
                // A write of N bytes may take 5*N+250 ms, so 100 bytes allow 750 ms.
                commTimeouts.WriteTotalTimeoutConstant = 250;
                    
                // The setter's call to SetCommTimeouts has its result ignored, so a rejected
                // timeout set does not fail Open.
                this.Timeouts = commTimeouts;

             }
            catch (Exception e)
            {
                // Every failure inside Open reaches the caller as an Rs232PortException, keeping
                // the original message and inner exception, with the port closed again.
                this.Close();
                throw new Rs232PortException(e.Message, e);
            }
        }

        /// <summary>
        /// Determines whether the COM port is open.
        /// </summary>
        /// <returns>True if the COM port is open; otherwise false.</returns>
        public bool IsOpen()
        {
            // The handle field starts at InvalidHandleValue, so a new instance reports closed
            // until Open succeeds.
            return (this.portHandle != NativeRs232.InvalidHandleValue);
        }
        
        /// <summary>
        /// Closes the Rs232Port.
        /// </summary>
        public void Close()
        {
            // Repeated Close or Dispose calls are no-ops once the handle has been reset.
            if (!this.IsOpen())
            {
               return;
            }
            
            // might throw an exception in some strange cases, (resource busy, etc.)
            NativeRs232.CloseHandle(this.portHandle);
            // Resetting the handle keeps IsOpen false, so the same handle is never closed twice.
            this.portHandle = NativeRs232.InvalidHandleValue;
        }

        /// <summary>
        /// Returns true only when PurgeComm succeeds. On a closed port the calls get
        /// InvalidHandleValue and the result is false.
        /// </summary>
        public bool Purge()
        {
            int errors = 0;

            NativeRs232.ClearCommError(this.portHandle, out errors, IntPtr.Zero);

            int status = NativeRs232.PurgeComm(this.portHandle, NativeRs232.PurgeFlags.RxClear | NativeRs232.PurgeFlags.TxClear);

            if(status != NativeRs232.FALSE)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Synchronously writes a string to the COM port using the ASCII encoding.
        /// </summary>
        /// <param name="textToSend">The ASCII string data to write to the Com port.</param>
        public void Write(string textToSend)
        {
            this.Write(textToSend, Encoding.ASCII);
        }
    
        /// <summary>
        /// Synchronously writes a string to the COM port using the specified encoding.
        /// </summary>
        /// <param name="textToSend">The string data to write to the Com port.</param>
        /// <param name="encoding">Specifies the char to byte Encoding used in the COM port communication.</param>
        public void Write(string textToSend, Encoding encoding)
        {
            if (encoding == null)
            { 
                throw new Rs232PortException("encoding parameter is null");
            }
            // A null textToSend throws ArgumentNullException from GetBytes.
            byte[] buffer = encoding.GetBytes(textToSend);
            this.Write(buffer);
        }
            
        /// <summary>
        /// Synchronously writes an array of bytes to the COM port.
        /// </summary>
        /// <param name="buffer">An array of bytes to send through the COM port.</param>
        public void Write(byte[] buffer)
        {
            // A null buffer throws NullReferenceException here, before any port call.
            this.Write(buffer, 0, buffer.Length);
        }
        
        /// <summary>
        /// Syncronously writes an array of bytes to the COM port specifying the offset of the start position in the array of bytes and the number of bytes to send.
        /// </summary>
        /// <param name="buffer">An array of bytes to send through the COM port.</param>
        /// <param name="offset">An offset in the buffer array of bytes to start the send operation.</param>
        /// <param name="count">The number of bytes to send.</param>
        public void Write(byte[] buffer, int offset, int count)
        {
            // A subclass that reports overlapped mode must supply its own write path. This
            // synchronous one always refuses.
            if (this.IsOverlapped)
            {
                throw new Rs232PortException("Must call overlapped write when port is opened in overlapped mode");
            }

            byte[] data = buffer;
            // A copy is made only for a positive offset with a range that fits. For example,
            // offset 2 and count 3 on a 10-byte buffer copy bytes 2 to 4 into a 3-byte array. With
            // offset 0 the original array is passed and WriteFile sends its first count bytes.
            if (buffer != null && offset > 0 && count >= 0 && offset + count <= buffer.Length)
            {
                data = new byte[count];
                Array.Copy(buffer, offset, data, 0, count);
            }

            int bytesWritten = 0;
            // On this non-overlapped handle, WriteFile blocks until it finishes or the write
            // timeouts expire. A failure carries the Win32 error code from GetLastError.
            if( !NativeRs232.WriteFile(this.portHandle, data, count, out bytesWritten, IntPtr.Zero ) )
            {
                throw new Rs232PortException("The Write Operation Failed!", NativeRs232.GetLastError());
            }
        }
    }
}
