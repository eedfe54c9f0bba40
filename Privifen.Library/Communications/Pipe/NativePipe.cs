/*
 * Declares kernel32 named-pipe functions for platform invoke, along with the constants, flag enums
 * and security structure they take. A server creates a pipe with CreateNamedPipe, waits for a
 * client with ConnectNamedPipe, finishes overlapped calls with GetOverlappedResult, moves data
 * with ReadFile and WriteFile, and ends with DisconnectNamedPipe and CloseHandle. CallNamedPipe
 * lets a client connect, write, read and close in one call. Error codes are read through
 * GetLastError.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Privifen.Library.Communications.Pipe
{
	/// <summary>
	/// Win32 named pipe functions of kernel32.
	/// </summary>
	public sealed class NativePipe
	{
		/// <summary>
		/// CreateNamedPipe reports failure with this value (-1), not with IntPtr.Zero.
		/// </summary>
		public static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

		/// <summary>
		/// Returned when every instance of the pipe is in use.
		/// </summary>
		public const uint ERROR_PIPE_BUSY = 231;
		/// <summary>
		/// Returned when a client connected before ConnectNamedPipe was called; the pipe is
		/// connected anyway.
		/// </summary>
		public const uint ERROR_PIPE_CONNECTED = 535;
		/// <summary>
		/// An overlapped call has started but has not finished; GetOverlappedResult collects the
		/// result later.
		/// </summary>
		public const uint ERROR_IO_PENDING = 997;

		[Flags]
		public enum OpenModes : uint
		{
			InBound = 0x00000001,
			OutBound = 0x00000002,
			/// <summary>
			/// With this flag, ConnectNamedPipe, ReadFile and WriteFile can return before the
			/// operation completes.
			/// </summary>
			Overlapped = 0x40000000
		}

		[Flags]
		public enum Modes : uint
		{
			ReadModeMessage = 0x00000002,
			/// <summary>
			/// Together with ReadModeMessage, every write is read back as one whole message.
			/// </summary>
			TypeMessage = 0x00000004
		}

		[StructLayout(LayoutKind.Sequential)]
		public struct SECURITY_ATTRIBUTES
		{
			public int nLength;
			public IntPtr lpSecurityDescriptor;
			/// <summary>
			/// A bool marshals as a 4-byte Win32 BOOL by default, so this field layout matches the
			/// native structure.
			/// </summary>
			public bool bInheritHandle;
		}

		/// <summary>
		/// The private constructor keeps the class as a holder of static declarations only.
		/// </summary>
		private NativePipe()
		{
		}

		[DllImport("kernel32.dll")]
		public static extern IntPtr CreateNamedPipe(string lpName, OpenModes dwOpenMode, Modes dwPipeMode, uint nMaxInstances, uint nOutBufferSize, uint nInBufferSize, uint nDefaultTimeOut, ref SECURITY_ATTRIBUTES lpSecurityAttributes);

		[DllImport("kernel32.dll")]
		public static extern bool ConnectNamedPipe(IntPtr hNamedPipe, ref NativeOverlapped lpOverlapped);

		[DllImport("kernel32.dll")]
		public static extern bool DisconnectNamedPipe(IntPtr hNamedPipe);

		[DllImport("kernel32.dll")]
		public static extern bool CallNamedPipe(string lpNamedPipeName, byte[] lpInBuffer, uint nInBufferSize, byte[] lpOutBuffer, uint nOutBufferSize, out uint lpBytesRead, uint nTimeOut);

		[DllImport("kernel32.dll")]
		public static extern bool ReadFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToRead, out uint lpNumberOfBytesRead, IntPtr lpOverlapped);

		[DllImport("kernel32.dll")]
		public static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, uint nNumberOfBytesToWrite, out uint lpNumberOfBytesWritten, IntPtr lpOverlapped);

		[DllImport("kernel32.dll")]
		public static extern bool GetOverlappedResult(IntPtr hFile, ref NativeOverlapped lpOverlapped, ref uint lpNumberOfBytesTransferred, bool bWait);

		/// <summary>
		/// This overload takes the OVERLAPPED pointer as a raw IntPtr, for callers that already
		/// hold unmanaged memory.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern bool GetOverlappedResult(IntPtr hFile, IntPtr lpOverlapped, ref uint lpNumberOfBytesTransferred, bool bWait);

		[DllImport("kernel32.dll")]
		public static extern bool CloseHandle(IntPtr hObject);

		[DllImport("kernel32.dll")]
		public static extern uint GetLastError();
	}
}
