namespace Privifen.Library.Communications.Dds
{
	/// <summary>
	/// Predefined protocol ports used by DDS.
	/// </summary>
	public enum TcpPorts
	{
		/// <summary>
		/// No DDS ports are defined; only the zero placeholder exists.
		/// </summary>
		None = 0x00000000
	}
	/// <summary>
	/// Predefined protocol ports used by DDS.
	/// </summary>
	public enum UdpPorts
	{
		None = 0x00000000
	}
}
