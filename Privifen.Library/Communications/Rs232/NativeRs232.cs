/*
 * Declares kernel32 serial-port functions for platform invoke, with the constants, enums and
 * structures they need. A port is opened with CreateFile, passing GenericRead|GenericWrite, no
 * sharing and OpenExisting, plus FileFlagOverlapped for overlapped reads. It is then configured
 * through GetCommState, BuildCommDCB, SetCommState and the timeout functions. After that, the
 * buffers are purged, the event mask is set, data moves through ReadFile and WriteFile, and
 * CloseHandle releases the port. Most functions here return an int that is nonzero on success and
 * zero, FALSE, on failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Privifen.Library.Communications.Rs232
{
	/// <summary>
	/// Win32 communications functions of kernel32.
	/// </summary>
	internal sealed class NativeRs232
	{
		/// <summary>
		/// CreateFile signals failure with this value (-1), not with zero.
		/// </summary>
		internal static readonly IntPtr InvalidHandleValue = new IntPtr(-1);

		internal const uint GenericRead = 0x80000000;
		internal const uint GenericWrite = 0x40000000;
		/// <summary>
		/// Communication devices must be opened for exclusive access, so the share mode is zero.
		/// </summary>
		internal const int FileShareNone = 0;
		/// <summary>
		/// CreateFile can only open a communication device that already exists, never create one.
		/// </summary>
		internal const int OpenExisting = 3;
		internal const int FileFlagOverlapped = 0x40000000;
		/// <summary>
		/// The int-returning functions below report failure by returning this value.
		/// </summary>
		internal const int FALSE = 0;

		/// <summary>
		/// The enum has no named member for 0x0002, so the cast supplies it; a Flags enum still
		/// accepts such values and combines them with its named members.
		/// </summary>
		internal const PurgeFlags PURGE_RXABORT = (PurgeFlags)0x0002;
		internal const PurgeFlags PURGE_RXCLEAR = PurgeFlags.RxClear;

		[Flags]
		internal enum PurgeFlags : uint
		{
			TxClear = 0x0004,
			RxClear = 0x0008
		}

		[Flags]
		internal enum EventMasks : uint
		{
			/// <summary>
			/// Sets the event that fires when a character arrives in the input buffer.
			/// </summary>
			ReceiveChar = 0x0001
		}

		/// <summary>
		/// The device control block; the bit fields of the Win32 structure are in Flags.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct DCB
		{
			/// <summary>
			/// Win32 expects this to hold the size of the structure before the structure is passed
			/// in.
			/// </summary>
			internal int DCBlength;
			internal int BaudRate;
			internal int Flags;
			internal short wReserved;
			internal short XonLim;
			internal short XoffLim;
			/// <summary>
			/// The number of data bits per character, usually 5 to 8.
			/// </summary>
			internal byte ByteSize;
			internal byte Parity;
			/// <summary>
			/// Win32 codes stop bits as 0 for one, 1 for one and a half, and 2 for two.
			/// </summary>
			internal byte StopBits;
			internal byte XonChar;
			internal byte XoffChar;
			internal byte ErrorChar;
			internal byte EofChar;
			internal byte EvtChar;
			internal short wReserved1;
		}

		[StructLayout(LayoutKind.Sequential)]
		internal struct CommTimeouts
		{
			/// <summary>
			/// This is the longest gap allowed between two received bytes, in milliseconds.
			/// </summary>
			internal int ReadIntervalTimeout;
			/// <summary>
			/// A read's total timeout is the multiplier times the bytes requested plus the
			/// constant. For example, 10 ms times 50 bytes plus a 100 ms constant gives 600 ms.
			/// </summary>
			internal int ReadTotalTimeoutMultiplier;
			internal int ReadTotalTimeoutConstant;
			/// <summary>
			/// A write's total timeout is computed the same way, from the number of bytes written.
			/// </summary>
			internal int WriteTotalTimeoutMultiplier;
			internal int WriteTotalTimeoutConstant;
		}

		private NativeRs232()
		{
		}

		[DllImport("kernel32.dll")]
		internal static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, int dwShareMode, int lpSecurityAttributes, int dwCreationDisposition, int dwFlagsAndAttributes, int hTemplateFile);

		[DllImport("kernel32.dll")]
		internal static extern int ClearCommError(IntPtr hFile, out int lpErrors, IntPtr lpStat);

		[DllImport("kernel32.dll")]
		internal static extern int PurgeComm(IntPtr hFile, PurgeFlags dwFlags);

		[DllImport("kernel32.dll")]
		internal static extern int GetCommState(IntPtr hFile, ref DCB lpDCB);

		[DllImport("kernel32.dll")]
		internal static extern int SetCommState(IntPtr hFile, ref DCB lpDCB);

		[DllImport("kernel32.dll")]
		internal static extern int BuildCommDCB(string lpDef, ref DCB lpDCB);

		[DllImport("kernel32.dll")]
		internal static extern int GetCommTimeouts(IntPtr hFile, ref CommTimeouts lpCommTimeouts);

		[DllImport("kernel32.dll")]
		internal static extern int SetCommTimeouts(IntPtr hFile, ref CommTimeouts lpCommTimeouts);

		[DllImport("kernel32.dll")]
		internal static extern int SetCommMask(IntPtr hFile, EventMasks dwEvtMask);

		[DllImport("kernel32.dll")]
		internal static extern bool WriteFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfBytesToWrite, out int lpNumberOfBytesWritten, IntPtr lpOverlapped);

		[DllImport("kernel32.dll")]
		internal static extern bool ReadFile(IntPtr hFile, byte[] lpBuffer, int nNumberOfBytesToRead, out int lpNumberOfBytesRead, ref NativeOverlapped lpOverlapped);

		[DllImport("kernel32.dll")]
		internal static extern int CloseHandle(IntPtr hObject);

		[DllImport("kernel32.dll")]
		internal static extern int GetLastError();
	}
}
