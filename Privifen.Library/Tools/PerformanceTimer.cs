/*
 * Measures elapsed time with the Windows high-resolution performance counter. The constructor
 * caches the counter frequency and starts timing. Each Stop variant reads the counter and converts
 * the ticks since the last Start into ticks, seconds, milliseconds or microseconds. None of them
 * reset the start point, so repeated calls give cumulative times. TraceTime writes the elapsed
 * seconds to Trace and, by default, restarts the timer.
 */
using System;
using System.Diagnostics;
using System.Text;

namespace Privifen.Library.Tools
{
	/// <summary>
	/// Summary description for PerformanceTimer.
	/// </summary>
	public class PerformanceTimer : IDisposable
	{
		/// <summary>
		/// Counter ticks per second, filled in by the constructor and used as the divisor in every
		/// time conversion.
		/// </summary>
		private long freq = 0;
		private long start;
		private string context;

		public PerformanceTimer() : this( null )
		{
		}

		public PerformanceTimer( string context )
		{
			this.context = context;
			// Construction fails with an exception when the counter is unsupported, so an instance
			// never exists without a frequency read.
			if( !SafeNativeMethods.QueryPerformanceFrequency( out freq ) )
			{
				throw new InvalidOperationException( "QueryPerformanceFrequency() not supported." );
			}

			//start out the timer...
			this.Start();
		}

		#region IDisposable Members

		public void Dispose()
		{
		}

		#endregion

		/// <summary>
		/// Frequency of the performance counter (ticks per second)
		/// </summary>
		public static long Frequency
		{
			// Queries the frequency on every read, so it needs no instance or constructor call.
			get
			{
				long frequency = 0;
				if( !SafeNativeMethods.QueryPerformanceFrequency( out frequency ) )
				{
					throw new InvalidOperationException( "QueryPerformanceFrequency() not supported." );
				}
				return frequency;
			}
		}

		/// <summary>
		/// Starts the timer
		/// </summary>
		public void Start()
		{
			SafeNativeMethods.QueryPerformanceCounter( out start );
		}

		/// <summary>
		/// Stops the timer
		/// </summary>
		/// <returns>Time in ticks</returns>
		public long Stop()
		{
			long end = 0;
			SafeNativeMethods.QueryPerformanceCounter( out end );
			// The start value is left as it is, so calling this does not halt or reset timing.
			return end - start;
		}

		public double StopTime()
		{
			long end = 0;
			SafeNativeMethods.QueryPerformanceCounter( out end );
			// For example, a frequency of 10,000,000 and a difference of 25,000,000 ticks gives
			// 2.5 seconds.
			return ( double )( end - start ) / freq;
		}

		public void TraceTime( string callContext )
		{
			this.TraceTime( callContext, true );
		}

		public void TraceTime( string callContext, bool reset )
		{
			double time = this.StopTime();

			StringBuilder sb = new StringBuilder( "Privifen.WsSecurity.PerfTimer" );

			if( context != null && context.Length > 0 )
			{
				sb.Append( ", " );
				sb.Append( context );
			}

			if( callContext != null && callContext.Length > 0 )
			{
				sb.Append( ", " );
				sb.Append( callContext );
			}

			sb.Append( ", Total Time: " );
			// The "f" format prints fixed-point seconds with the current culture's default number
			// of decimal digits.
			sb.Append( time.ToString( "f" ) );

			Trace.WriteLine( sb.ToString() );

			// Restarting here means the next trace measures only the time since this one.
			if( reset )
			{
				this.Start();
			}
		}

		/// <summary>
		/// Stops the timer
		/// </summary>
		/// <returns>Time in milliseconds</returns>
		public long StopMS()
		{
			long end = 0;
			SafeNativeMethods.QueryPerformanceCounter( out end );
			// Multiplying before dividing keeps sub-second precision in integer math: 25,000,000
			// ticks at 10,000,000 per second gives 2500 ms, whereas dividing first would give
			// 2000.
			return ( 1000 * ( end - start ) ) / freq;
		}

		/// <summary>
		/// Stops the timer
		/// </summary>
		/// <returns>Time in microseconds</returns>
		public long StopMicroseconds()
		{
			long end = 0;
			SafeNativeMethods.QueryPerformanceCounter( out end );
			// With the same numbers, 25,000,000 × 1,000,000 / 10,000,000 gives 2,500,000
			// microseconds.
			return ( 1000000 * ( end - start ) ) / freq;
		}
	}
}
