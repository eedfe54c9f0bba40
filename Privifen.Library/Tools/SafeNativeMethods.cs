using System.Runtime.InteropServices;
using System.Security;

namespace Privifen.Library.Tools {
	/// <summary>
	/// Safe native methods.
	/// </summary>
    [SuppressUnmanagedCodeSecurity]
    [ComVisible(false)]
    public sealed class SafeNativeMethods {
		/// <summary>
		/// Prevent instantiation.
		/// </summary>
		private SafeNativeMethods ( ) {
		}

		/// <summary>
		/// Determines the timestamp of the moment the method was called
		/// using the win32api QueryPerformanceCounter method.
		/// </summary>
		/// <param name="value">64-bit performance counter.</param>
		/// <returns>0 for fail 1 for success.</returns>
        [DllImport("kernel32.dll")]
        internal static extern bool QueryPerformanceCounter(out long value);

		/// <summary> 
		/// Determines the frequency of the cpu using the win32api
		/// QueryPerformanceFrequency method. 
		/// </summary>
		/// <param name="value">64-bit counter frequency.</param>
		/// <returns>0 for fail 1 for success.</returns>
        [DllImport("kernel32.dll")]
        internal static extern bool QueryPerformanceFrequency(out long value);
    }
}
