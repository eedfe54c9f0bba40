/*
 * Assigns named TCP and UDP port numbers, given in hexadecimal, for VNet traffic; the two enums
 * are separate types, so one number can name different services in each, as 0x5656 does.
 */
namespace Privifen.Library.Communications.VNet
{
	/// <summary>
	/// Predefined protocol ports used by VNet.
	/// </summary>
	public enum TcpPort
	{
		None = 0x00000000,
		XrtdControl = 0x00000913,
        HttpControl = 0x00001f86,
        RegisterQuery = 0x00005656,
        /// <summary>
        /// Same value as XrtdControl (0x913, port 2323), so converting that number back to a name
        /// cannot tell the two apart.
        /// </summary>
        UpdateQuery = 0x00000913,
        Reserved0 = 0x00005654,
        Reserved1 = 0x00005655,
        Reserved3 = 0x00005657,
        Reserved4 = 0x00005658,
        Reserved5 = 0x00005659,
        Reserved6 = 0x0000565A,
        Reserved7 = 0x0000565B,
        Reserved8 = 0x0000565C,
        Reserved9 = 0x0000565D
	}
	/// <summary>
	/// Predefined protocol ports used by VNet.
	/// </summary>
	public enum UdpPort
	{
		None            = 0x00000000,
        XrtdControl     = 0x00005655,
        XrtdDiscovery   = 0x00005656,
        XrtdTrigger     = 0x00005657,
        Reserved0       = 0x00005654,
        Reserved5       = 0x00005659,
        Reserved6       = 0x0000565A,
        Reserved7       = 0x0000565B,
        Reserved8       = 0x0000565C,
        Alarm           = 0x00005658,
        EnhancedRtd     = 0x0000565D,

        /// <summary>
        /// First and Last bound a block from 0x5780 (22400) to 0x5793 (22419), 20 ports; only
        /// DdsTsnQueryUpdate is named inside it.
        /// </summary>
        DdsTsnQueryUpdateFirst = 0x00005780,
        DdsTsnQueryUpdate = 0x00005781,
        DdsTsnQueryUpdateLast = 0x00005793
	}
}
