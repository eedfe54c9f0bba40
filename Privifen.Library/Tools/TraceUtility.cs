using System;
using System.Diagnostics;
using System.Reflection;

namespace Privifen.Library.Tools
{
	/// <summary>
	/// Summary description for TraceUtility.
	/// </summary>
	public sealed class TraceUtility
	{
		/// <summary>
		/// Private constructor; all members are static.
		/// </summary>
		private TraceUtility()
		{
		}

		/// <summary>
		/// Writes an Error trace message
		/// </summary>
		/// <param name="errorMessage">Error message</param>
		public static void WriteError( string errorMessage )
		{
			// Output looks like "ERROR: Class.Method" followed by a new line, then a tab, "-> "
			// and the message.
			WriteCustomType( "ERROR", errorMessage );
		}

		/// <summary>
		/// Writes an Error trace message
		/// </summary>
		/// <param name="format">String format</param>
		/// <param name="args">String arguments</param>
		public static void WriteError( string format, params Object[] args )
		{
			// The message goes through String.Format, so literal braces in the format must be
			// doubled.
			WriteError( String.Format( format, args ) );
		}


		/// <summary>
		/// Writes an Error trace message
		/// </summary>
		/// <param name="e">Error Exception</param>
		public static void WriteError( Exception e )
		{
			WriteException( "ERROR", e, false );
		}

		/// <summary>
		/// Writes an Error trace message
		/// </summary>
		/// <param name="e">Error Exception</param>
		/// <param name="showFullStackTrace">Show full stack trace</param>
		public static void WriteError( Exception e, bool showFullStackTrace )
		{
			WriteException( "ERROR", e, showFullStackTrace );
		}


		/// <summary>
		/// Writes an Error trace message
		/// </summary>
		/// <param name="o">Error object</param>
		public static void WriteError( object o )
		{
			// A null object throws NullReferenceException here before anything is written.
			WriteError( o.ToString() );
		}

		/// <summary>
		/// Writes a Warning trace message
		/// </summary>
		/// <param name="warningMessage">Warning message</param>
		public static void WriteWarning( string warningMessage )
		{
			WriteCustomType( "WARNING", warningMessage );
		}

		/// <summary>
		/// Writes a Warning trace message
		/// </summary>
		/// <param name="format">String format</param>
		/// <param name="args">String arguments</param>
		public static void WriteWarning( string format, params Object[] args )
		{
			WriteWarning( String.Format( format, args ) );
		}


		/// <summary>
		/// Writes a Warning trace message
		/// </summary>
		/// <param name="e">Warning Exception</param>
		public static void WriteWarning( Exception e )
		{
			WriteException( "WARNING", e, false );
		}

		/// <summary>
		/// Writes a Warning trace message
		/// </summary>
		/// <param name="e">Warning Exception</param>
		/// <param name="showFullStackTrace">Show full stack trace</param>
		public static void WriteWarning( Exception e, bool showFullStackTrace )
		{
			WriteException( "WARNING", e, showFullStackTrace );
		}


		/// <summary>
		/// Writes a Warning trace message
		/// </summary>
		/// <param name="o">Warning object</param>
		public static void WriteWarning( object o )
		{
			WriteWarning( o.ToString() );
		}

		/// <summary>
		/// Writes an Info trace message
		/// </summary>
		/// <param name="infoMessage">Info message</param>
		public static void WriteInfo( string infoMessage )
		{
			WriteCustomType( "INFO", infoMessage );
		}

		/// <summary>
		/// Writes an Info trace message
		/// </summary>
		/// <param name="format">String format</param>
		/// <param name="args">String arguments</param>
		public static void WriteInfo( string format, params Object[] args )
		{
			WriteInfo( String.Format( format, args ) );
		}

		/// <summary>
		/// Writes an Info trace message
		/// </summary>
		/// <param name="o">Info object</param>
		public static void WriteInfo( object o )
		{
			WriteInfo( o.ToString() );
		}

		/// <summary>
		/// Writes a custom error trace message
		/// </summary>
		/// <param name="errorType">Error Type</param>
		/// <param name="message">Error message</param>
		public static void WriteCustomType( string errorType, string message )
		{
			string location = GetLocation();

			// The type tag is upper-cased, so "warn" is logged as "WARN".
			Write( "{0}: {1}{2}\t-> {3}", errorType.ToUpper(), location, Environment.NewLine, message );
		}

		/// <summary>
		/// Writes a custom error trace message
		/// </summary>
		/// <param name="errorType">Error Type</param>
		/// <param name="format">String format</param>
		/// <param name="args">String arguments</param>
		public static void WriteCustomType( string errorType, string format, params Object[] args )
		{
			string message = String.Format( format, args );
			WriteCustomType( errorType, message );
		}

		/// <summary>
		/// Writes the calling method's location
		/// </summary>
		public static void WriteLocation()
		{
			string location = GetLocation();
			Write( "INFO: {0}", location );
		}

		private static void WriteException( string errorType, Exception e, bool showFullStackTrace )
		{
			string type = GetShortTypeName( e.GetType() );
			string location = GetLocation();

			// Only the message and the short type name are logged; inner exceptions are not
			// written.
			Write( "{0}: A {1} occured in {2}{3}\t-> {4}", errorType, type, location, Environment.NewLine, e.Message );
			if( showFullStackTrace )
			{
				Write( e.StackTrace );
			}

		}

		private static void Write( string format, params Object[] args )
		{
			Write( String.Format( format, args ) );
		}

		private static void Write( string message )
		{
			Trace.WriteLine( message );
		}

		private static string GetLocation()
		{
			// Passing true captures file information; only the type and method name are used
			// below.
			StackTrace stackTrace = new StackTrace( true ); //save file info

			int start = 0;
			StackFrame stackFrame = stackTrace.GetFrame( start );
			// Skips every frame inside TraceUtility so the reported location is the first outside
			// caller, whatever overload chain was used.
			while( stackFrame.GetMethod().DeclaringType == typeof( TraceUtility ) )
			{
				start++;
				stackFrame = stackTrace.GetFrame( start );
			}

			MethodBase method = stackFrame.GetMethod();
			string methodName = method.Name;
			// Only the last dot-separated segment is kept, so classes with the same name in
			// different namespaces look alike.
			string className = GetShortTypeName( method.DeclaringType );

			return String.Format( "{0}.{1}", className, methodName );
		}

		private static string GetShortTypeName( Type type )
		{
			// "A.B.Outer+Inner" gives "Outer+Inner"; generic type names holding dots in their
			// arguments would be cut inside the brackets.
			string longName = type.ToString();
			string[] parts = longName.Split( '.' );
			return parts[parts.Length - 1];
		}
	}
}
