/*
 * Enumerations for the program's command types, messages, data groups, display, mapping, output
 * and port settings, sign dimming, sort order and transmission state. Some carry explicit numbers,
 * so code that casts between these enums and stored integers depends on those exact values. Where
 * a member has no number, its value follows its declaration order from zero.
 */
using System;

namespace EVRANO
{
    /// <summary>
    /// The numbers have gaps and fall into separate ranges, so a cast from an integer that matches
    /// no member still succeeds but yields an unnamed value.
    /// </summary>
    enum CommandType
    {
        BlankSign = 0,
        SignDimming = 1,
        SelectFrame = 3,
        EndSchedule = 7,
        StartSequence = 9,
        StartSchedule = 10,
        CaptureRtd = 11,
        None = 10000,
        Paging = 10001,
        Scrolling = 10002,
        Grouping = 10003,
        StopAutoSending = 10005,
        RefreshData = 10006,
        SelectCurrent = 10007,
        /// <summary>
        /// A new command's type until one is chosen: the Command table's default Type.
        /// </summary>
        Single = 1000
    }

    /// <summary>
    /// Each member is a distinct power of two, so values can be combined with bitwise OR, e.g.
    /// RefreshData | UpdateToolbar = 36, and tested with AND.
    /// </summary>
    public enum EVRANO_Message
    {
        None = 0,
        HighlightTitleRange = 1,
        UpdateIndicator = 2,
        RefreshData = 4,
        UpdateHeader = 8,
        ReflectDataInput = 16,
        UpdateToolbar = 32,
        Notification = 64,
        Initialization = 128,
        RefreshTitle = 256,
        HighlightCurrent = 512
    }

    enum DataGroup
    {
        None,
        Sheet,
        Package,
        Port,
        Range,
        DataMap,
        Display,
        Header,
        All
    }

    enum DisplayMode
    {
        Continuous,
        SingleStep,
        SelectedFrame
    }

    enum MappingType
    {
        Mapping,
        Overwriting
    }

    enum OutputType
    {
        Paging,
        Scrolling,
        Group
    }

    /// <summary>
    /// PackageSuiteSetting.Type casts the row's byte to this enum, so Ascii must stay 0 to match a
    /// stored 0.
    /// </summary>
    enum PackageType
    {
        Ascii
    }

    enum PortDataFormat
    {
        ERTD,
        CUSTOM
    }

    enum PortProtocol
    {
        None,
        Serial,
        Tcp,
        Udp
    }

    enum PortType
    {
        Rx,
        Tx
    }

    enum SignDimming
    {
        ManualDim,
        ManualBright,
        PhotoCellDetect,
        PhotocellRemote,
        ScheduleDimming
    }

    enum SortOrder
    {
        None,
        Asc,
        Desc
    }

    /// <summary>
    /// None is 0, so a field of this type starts as None.
    /// </summary>
    public enum TransmissionState
    {
        None,
        Started,
        Stopped,
        Transmitting
    }
}
