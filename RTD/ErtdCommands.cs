#region File Information

//*********************************************************************
// File:            ErtdCommands.cs
//
// Date Created:    10/28/09
//
// Description:     Contains the commands processed in RTD.
//*********************************************************************

#endregion

namespace RTD
{
    /// <summary>
    /// The commands processed by RTD.
    /// </summary>
    public enum ErtdCommands
    {
        /// <summary>
        /// Values are explicit because they are sent as command codes and must stay fixed.
        /// </summary>
        BlankSign = 0,
        Dimming = 1,
        StartSequence = 2,
        SelectFrame = 3,
        Data = 4,
        CaptureRtd = 5,
        StartSchedule = 6,
        EndSchedule = 7,
        BlankRtd = 8,
        StartSequenceLong = 9,
        StartScheduleLong = 10,
        CaptureRtdLong = 11,
        UnicodeData = 12,
        OpenWindow = 13,
        /// <summary>
        /// This code sits apart from the contiguous range 0 to 13, so code must not assume the
        /// values are consecutive.
        /// </summary>
        TabSeparatedData = 101,
        /// <summary>
        /// The text data commands under the names the data input reads them by.
        /// </summary>
        SetTextData = Data,
        RequestTextData = UnicodeData,
        SetTextDataExtended = TabSeparatedData
    }
}
