/*
 * Holds the header-name constants set on requests built from legacy frames, plus an abstract
 * adapter base that keeps the source it was constructed with. A subclass such as LegacyRtd
 * implements the three processing methods and reads Source to stamp the ID on each request it
 * produces.
 */
using System.IO;
using Privifen.Library.Security;
using Privifen.Library.Tools;


namespace Privifen.Library.Communications.Xrtd.Adapters
{
	/// <summary>
	/// Header names used for requests built from legacy real-time data packets.
	/// </summary>
	public class RtdHeaders
	{
		/// <summary>
		/// Each value matches its field name, so a header key reads the same as the constant used
		/// to set it.
		/// </summary>
		public const string Command = "Command";
		public const string Label = "Label";
		public const string Offset = "Offset";
		public const string DestinationBuffer = "DestinationBuffer";
		public const string UpdateMode = "UpdateMode";
		public const string Dimming = "Dimming";
		public const string Frame = "Frame";
		public const string Sign = "Sign";
		public const string DisplayMode = "DisplayMode";
		public const string NumberOfTimes = "NumberOfTimes";
		public const string Drive = "Drive";
		public const string Library = "Library";
		public const string Sequence = "Sequence";
		public const string Unicode = "Unicode";
		public const string TabSeparatedData = "TabSeparatedData";
		public const string SourceDrive = "SourceDrive";
		public const string SourceLibrary = "SourceLibrary";
		public const string SourceSequence = "SourceSequence";
		public const string SourceFrame = "SourceFrame";
		public const string DestinationDrive = "DestinationDrive";
		public const string DestinationLibrary = "DestinationLibrary";
		public const string DestinationSequence = "DestinationSequence";
		public const string DestinationFrame = "DestinationFrame";
		public const string DeleteExisting = "DeleteExisting";
		public const string Schedule = "Schedule";
		public const string Offsets = "Offsets";
		public const string Lengths = "Lengths";
		public const string Window = "Window";
		public const string WindowCommand = "WindowCommand";
		public const string Row = "Row";
		public const string Column = "Column";

		/// <summary>
		/// The private constructor stops instances being created from outside, so the class serves
		/// only as a holder for constants.
		/// </summary>
		private RtdHeaders(){}
	}

	/// <summary>
	/// Base for adapters that turn raw protocol bytes into requests tagged with the source.
	/// </summary>
	public abstract class ProtocolAdapterBase: IProtocolAdapter
	{
		private XrtdSource source;

		public abstract XrtdRequest ProcessMessage(byte[] message);
		public abstract XrtdRequest ProcessMessage(Stream message);
		/// <summary>
		/// In LegacyRtd, only the first bytes entries of data are read, and frame state carries
		/// over between calls.
		/// </summary>
		public abstract XrtdMessageCollection ProcessData(byte[] data, int bytes);

		public XrtdSource Source
		{
			get { return source; }
		}

		/// <summary>
		/// Only this constructor assigns the private field, so an adapter keeps one source for its
		/// whole lifetime.
		/// </summary>
		public ProtocolAdapterBase(XrtdSource source)
		{
			this.source = source;
		}
	}

}
