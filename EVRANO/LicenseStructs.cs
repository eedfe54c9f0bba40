/*
 * Structures and enumerations laid out for exchange with a native licensing library through
 * platform invoke. With no StructLayout attribute, C# structs are sequential, so the field order
 * here is the native layout and must not change. Each ByValTStr string becomes an inline character
 * buffer of SizeConst characters, and the last slot holds the terminator. A 30-character buffer
 * therefore carries at most 29 characters, and longer strings are cut off when marshalled. The
 * enumerations take their values from declaration order, starting at zero.
 */
using System.Runtime.InteropServices;

public struct CHALLENGE
{
    public uint ulReserved;
    public uint ulChallengedSecret;
    public uint ulChallengeSize;
    /// <summary>
    /// Inline buffer of 30 characters: at most 29 characters plus the terminator.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 30)]
    public string ChallengeData;
}

public struct CHALLENGERESPONSE
{
    public uint ulResponseSize;
    /// <summary>
    /// 16-character inline buffer; a longer ResponseData is truncated to 15 characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
    public string ResponseData;
}

public struct LS_LIBVERSION
{
    public uint ulInfoCode;
    /// <summary>
    /// These five 32-character buffers follow each other inline, so their sizes set the offsets of
    /// every later byte.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string szVersion;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string szProtocol;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string szPlatform;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string szLocale;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
    public string szUnused2;
}

public struct VLSClientInfo
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string user_name;
    public uint host_id;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string group;
    /// <summary>
    /// The times and counts are 32-bit signed ints, and the is_ fields are ints as well, not bools,
    /// so they keep the native 4-byte width.
    /// </summary>
    public int start_time;
    public int hold_time;
    public int end_time;
    public int key_id;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string host_name;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string x_display_name;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string shared_id_name;
    public int num_units;
    public int q_wait_time;
    public int is_holding;
    public int is_sharing;
    public int is_commuted;
}

public enum VLS_ERR_FILE
{
    /// <summary>
    /// VLS_NULL is 0, VLS_STDOUT 1 and VLS_STDERR 2, by declaration order.
    /// </summary>
    VLS_NULL,
    VLS_STDOUT,
    VLS_STDERR
}

public enum VLS_LOC_UPD_STAT
{
    /// <summary>
    /// Enable is 0 and disable is 1.
    /// </summary>
    VLS_LOCAL_UPD_ENABLE,
    VLS_LOCAL_UPD_DISABLE
}

public struct VLSdiscoverInfo
{
    /// <summary>
    /// Two 2-byte shorts come first, so num_units_available and the other ints follow in sequential
    /// layout.
    /// </summary>
    public short protocol;
    public short isRedundant;
    public int num_clients;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string ip_address;
    public int num_units_available;
    public int is_served;
    /// <summary>
    /// Only 8 characters inline, so pool_name keeps at most 7 characters.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 8)]
    public string pool_name;
    public int reserved1;
    public int reserved2;
}

public struct VLSmachineID
{
    public uint id_prom;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string ip_addr;
    public uint disk_id;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string host_name;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string ethernet;
    public uint nw_ipx;
    public uint nw_serial;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string portserv_addr;
    public uint custom;
    public uint reserved;
    /// <summary>
    /// 25-character buffer between two uints; its length shifts the offset of unused2.
    /// </summary>
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 25)]
    public string cpu_id;
    public uint unused2;
}

public struct VLSqueuePreference
{
    public int wait_time;
    public int hold_time;
    public int priority_numl;
    public int absPosition;
    public int grpPosition;
}

public struct VLSqueuedClientInfo
{
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string user_name;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string host_name;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string x_display_name;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string shared_id_name;
    [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
    public string group_name;
    public uint host_id;
    public int server_start_time;
    public int server_end_time;
    public uint qkey_id;
    public int num_units;
    public int num_resvd_default;
    public int num_resvd_native;
    public int wait_time;
    public int hold_time;
    public int priority_num;
    public int absPosition;
    public int grpPosition;
    public int availabilityTime;
}
