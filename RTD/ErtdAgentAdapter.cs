/*
 * Turns an XrtdRequest into one framed Ertd command packet held in a MemoryStream.
 * ConvertRequestToStream parses the numeric Command header and hands the request to one builder
 * per command. Every builder calls InitializeErtdPacket to start a new stream with the fixed
 * header, appends its parameters from named headers as fixed-width ASCII fields, and calls
 * FinalizeErtdPacket to add EOT, a checksum and ETB. Each step catches its own exceptions, traces
 * them and yields null, so a missing or malformed header gives a null stream rather than an
 * exception. The finished stream is left positioned at its end; the transport agents read it with
 * GetBuffer or WriteTo, which do not depend on position.
 */
using System;

using System.Text;
using System.Diagnostics;

using System.IO;
using System.Text.RegularExpressions;

using Privifen.Library.Communications.Xrtd;

namespace RTD
{
    #region ErtdAgentAdapter
    /// <summary>
    /// ErtdAdapter
    /// 
    /// This is a class to convert an RTD request into a stream
    /// to be sent over an Ertd connection.
    /// 
    /// The stream returned from the ConvertRequestToStream needs
    /// to be closed when you are through with it.
    /// </summary>
    public class ErtdAgentAdapter : IAgentProtocolAdapter
    {
        #region Private Members
        /// <summary>
        /// ASCII control codes that frame each packet: SYN opens it, SOH precedes the command
        /// number, EOT follows the parameters, and ETB follows the checksum.
        /// </summary>
        private const byte SYN = 0x16;
        private const byte SOH = 0x01;
        private const byte ETB = 0x17;
        private const byte EOT = 0x04;

        /// <summary>
        /// STX sits between the fixed data parameters and the request body in data packets.
        /// </summary>
        private const byte STX = 0x02;
        private const byte srtdStart = 0x0D;
        private const byte srtdEnd = 0x04;

        private const byte ertdStart = 0x16;
        private const byte ertdEnd = 0x17;
        #endregion

        #region Public Members
        /// <summary>
        /// ErtdAdapter
        /// </summary>
        public ErtdAgentAdapter() { }

        /// <summary>
        /// ConvertRequestToStream
        /// </summary>
        public Stream ConvertRequestToStream(XrtdRequest request)
        {
            try
            {
                // The Command header must hold the decimal number of an ErtdCommands member. A
                // value with no case here falls out of the switch and yields null without any
                // trace message.
                switch ((ErtdCommands)(Int32.Parse(request.Headers["Command"])))
                {
                    case ErtdCommands.BlankSign:
                        return GenerateBlankSignStream(request);

                    case ErtdCommands.Dimming:
                        return GenerateSignDimmingStream(request);

                    case ErtdCommands.StartSequence:
                        // Each Long variant shares a builder with its short form. The flag selects
                        // the Long command number and widens the library and name fields from 8 to
                        // 32 characters.
                        return GenerateStartSequenceStream(request, false);
                    case ErtdCommands.StartSequenceLong:
                        return GenerateStartSequenceStream(request, true);

                    case ErtdCommands.SelectFrame:
                        return GenerateSelectFrameStream(request);

                    case ErtdCommands.Data:
                        // The three data commands share one builder. The command is passed in so
                        // it is written into the header, and so UnicodeData gets its fixed
                        // all-zero length field.
                        return GenerateErtdDataStream(ErtdCommands.Data, request);

                    case ErtdCommands.UnicodeData:
                        return GenerateErtdDataStream(ErtdCommands.UnicodeData, request);

                    case ErtdCommands.TabSeparatedData:
                        return GenerateErtdDataStream(ErtdCommands.TabSeparatedData, request);

                    case ErtdCommands.CaptureRtd:
                        return GenerateCaptureRtdStream(request, false);
                    case ErtdCommands.CaptureRtdLong:
                        return GenerateCaptureRtdStream(request, true);

                    case ErtdCommands.StartSchedule:
                        return GenerateStartScheduleStream(request, false);
                    case ErtdCommands.StartScheduleLong:
                        return GenerateStartScheduleStream(request, true);

                    case ErtdCommands.EndSchedule:
                        return GenerateEndScheduleStream(request);

                    case ErtdCommands.BlankRtd:
                        return GenerateBlankRtdStream(request);

                    case ErtdCommands.OpenWindow:
                        return GenerateOpenWindowStream(request);
                }
            }
            catch (Exception ex) 
            {
                // Only failures in the dispatch itself reach this catch, such as a non-numeric
                // Command header. Builders catch their own exceptions and return null directly.
                Trace.WriteLine("ErtdAgentAdapter/ConvertRequestToStream: " + ex.Message);
            }
            return null;
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// The only parameter is the 2-character sign ID, so the packet is 19 bytes: SYN, response
        /// digit, seven length digits, SOH, three command digits, two sign digits, EOT, two
        /// checksum digits and ETB.
        /// </summary>
        private Stream GenerateBlankSignStream(XrtdRequest request)
        {
            Stream stream = null;
            try
            {
                stream = InitializeErtdPacket(0, ErtdCommands.BlankSign, 2);
                // Sign ID
                Int32 uiSign = Int32.Parse(request.Headers["Sign"]);
                // {0:00} pads to at least two digits, so 7 becomes "07". Only two bytes are
                // written, so a value of 100 or more sends just its first two digits ("123" sends
                // "12"); every other sign ID below behaves the same way.
                string strSign = string.Format("{0:00}", uiSign);
                byte[] bSign = System.Text.Encoding.ASCII.GetBytes(strSign);
                stream.Write(bSign, 0, 2);

                FinalizeErtdPacket(ref stream);
                return stream;
            }
            catch (Exception ex) 
            {
                Trace.WriteLine("ErtdAgentAdapter/GenerateBlankSignStream: " + ex.Message);
            }
            return null;
        }

        /// <summary>
        /// The parameters are the 2-digit sign ID followed by a 2-digit dimming value, 4 bytes in
        /// all. For example, dimming 5 is sent as "05".
        /// </summary>
        private Stream GenerateSignDimmingStream(XrtdRequest request)
        {
            Stream stream = null;
            try
            {
                stream = InitializeErtdPacket(0, ErtdCommands.Dimming, 4);
                // Sign ID
                Int32 uiSign = Int32.Parse(request.Headers["Sign"]);
                string strSign = string.Format("{0:00}", uiSign);
                byte[] bSign = System.Text.Encoding.ASCII.GetBytes(strSign);
                stream.Write(bSign, 0, 2);

                // Dimming percent
                Int32 uiDimming = Int32.Parse(request.Headers["Dimming"]);
                string strDimming = string.Format("{0:00}", uiDimming);
                byte[] bDimming = System.Text.Encoding.ASCII.GetBytes(strDimming);
                stream.Write(bDimming, 0, 2);

                FinalizeErtdPacket(ref stream);
                return stream;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ErtdAgentAdapter/GenerateSignDimmingStream: " + ex.Message);
            }
            return null;
        }

        private Stream GenerateStartSequenceStream(XrtdRequest request, bool isLong)
        {
            Stream stream = null;
            try
            {
                // The parameter size adds up field by field: 2 sign + 1 display mode + 5 play
                // count + 1 drive + two names of 8 gives 25; with names of 32 it gives 73.
                Int32 paramSize = isLong ? 73 : 25;
                Int32 nameParamSize = isLong ? 32 : 8;
                ErtdCommands cmd = isLong ? ErtdCommands.StartSequenceLong : ErtdCommands.StartSequence;
                stream = InitializeErtdPacket(0, cmd, paramSize);

                // Sign ID
                Int32 uiSign = Int32.Parse(request.Headers["Sign"]);
                string strSign = string.Format("{0:00}", uiSign);
                byte[] bSign = System.Text.Encoding.ASCII.GetBytes(strSign);
                stream.Write(bSign, 0, 2);

                // Display mode
                Int32 uiDispMode = Int32.Parse(request.Headers["DisplayMode"]);
                // The display mode is a single digit. For a multi-digit value, only its first
                // character is sent.
                string strDispMode = string.Format("{0:0}", uiDispMode);
                byte[] bDispMode = System.Text.Encoding.ASCII.GetBytes(strDispMode);
                stream.Write(bDispMode, 0, 1);

                // NumberOfPlays
                Int32 uiNumberOfTimes = Int32.Parse(request.Headers["NumberOfTimes"]);
                // The play count is five zero-padded digits, so 3 is sent as "00003".
                string strNumberOfTimes = string.Format("{0:00000}", uiNumberOfTimes);
                byte[] bNumberOfTimes = System.Text.Encoding.ASCII.GetBytes(strNumberOfTimes);
                stream.Write(bNumberOfTimes, 0, 5);

                // drive
                byte[] bDrive = System.Text.Encoding.ASCII.GetBytes(request.Headers["Drive"]);
                // Only the first character of Drive is sent, taken as is without parsing. An empty
                // Drive gives a zero-length array, so Write throws and the method returns null.
                stream.Write(bDrive, 0, 1);

                // library & sequence
                if (isLong)
                {
                    // {0, 32} right-aligns the name in a field of 32 spaces, so "LIB" becomes 29
                    // spaces then "LIB". A longer name is cut to its first 32 bytes by the Write
                    // count.
                    byte[] bLibrary = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 32}", (request.Headers["Library"])));
                    stream.Write(bLibrary, 0, nameParamSize);

                    byte[] bSequence = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 32}", (request.Headers["Sequence"])));
                    stream.Write(bSequence, 0, nameParamSize);
                }
                else
                {
                    // The short form pads to width 8 in the same way, so "SEQ1" becomes four
                    // spaces then "SEQ1". Names longer than 8 characters send only their first 8.
                    byte[] bLibrary = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 8}", (request.Headers["Library"])));
                    stream.Write(bLibrary, 0, nameParamSize);

                    byte[] bSequence = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 8}", (request.Headers["Sequence"])));
                    stream.Write(bSequence, 0, nameParamSize);
                }

                FinalizeErtdPacket(ref stream);
                return stream;
            }
            catch (Exception ex) 
            {
                Trace.WriteLine("ErtdAgentAdapter/GenerateStartSequenceStream: " + ex.Message);
            }
            return null;
        }

        private Stream GenerateSelectFrameStream(XrtdRequest request)
        {
            Stream stream = null;
            try
            {
                // The parameters are the 2-digit sign ID and a 4-digit frame number, so sign 3
                // with frame 12 gives "030012".
                stream = InitializeErtdPacket(0, ErtdCommands.SelectFrame, 6);
                // Sign ID
                Int32 uiSign = Int32.Parse(request.Headers["Sign"]);
                string strSign = string.Format("{0:00}", uiSign);
                byte[] bSign = System.Text.Encoding.ASCII.GetBytes(strSign);
                stream.Write(bSign, 0, 2);

                // Frame
                Int32 uiFrame = Int32.Parse(request.Headers["Frame"]);
                string strFrame = string.Format("{0:0000}", uiFrame);
                byte[] bFrame = System.Text.Encoding.ASCII.GetBytes(strFrame);
                stream.Write(bFrame, 0, 4);

                FinalizeErtdPacket(ref stream);
                return stream;
            }
            catch (Exception ex) {
                Trace.WriteLine("ErtdAgentAdapter/GenerateSelectFrameStream: " + ex.Message);
            }
            return null;
        }

        private Stream GenerateErtdDataStream(ErtdCommands cmd, XrtdRequest request)
        {
            Stream stream = null;
            try
            {
                // The parameters are 1 buffer byte + 1 update-mode byte + 5 offset digits = 7. The
                // body length goes into the header's length field, which counts neither STX nor
                // the parameters, so a 250-byte body gives "0000250". UnicodeData is the exception
                // and always carries zeros there. A null Body throws at Body.Length, and the
                // builder returns null.
                stream = InitializeErtdPacket(0, cmd, 7, (int)request.Body.Length, (cmd == ErtdCommands.UnicodeData) );

                // target buffer
                byte[] bBuffer = System.Text.Encoding.ASCII.GetBytes(request.Headers["DestinationBuffer"]);
                // DestinationBuffer and UpdateMode are not parsed as numbers. Only the first
                // character of each is sent, and an empty value makes Write throw.
                stream.Write(bBuffer, 0, 1);

                // Update mode
                byte[] bUpdateMode = System.Text.Encoding.ASCII.GetBytes(request.Headers["UpdateMode"]);
                stream.Write(bUpdateMode, 0, 1);

                // Offset
                Int32 uiOffset = Int32.Parse(request.Headers["Offset"]);
                // The offset is five zero-padded digits, so 40 becomes "00040".
                string strOffset = String.Format("{0:00000}", uiOffset);
                byte[] bOffset = System.Text.Encoding.ASCII.GetBytes(strOffset);
                stream.Write(bOffset, 0, 5);

                // start of text
                stream.WriteByte(STX);

                // A MemoryStream body is copied whole with WriteTo, which ignores its current
                // position.
                MemoryStream body = request.Body as MemoryStream;
                if (body != null)
                {
                    body.WriteTo(stream);
                }
                else
                {
                    // write the data
                    byte[] buff = new byte[8192];
                    int cnt;
                    // Other body streams are read from their current position in chunks of up to
                    // 8192 bytes until Read returns 0.
                    while ((cnt = request.Body.Read(buff, 0, buff.Length)) > 0)
                    {
                        stream.Write(buff, 0, cnt);
                    }
                }

                FinalizeErtdPacket(ref stream);
                return stream;

            }
            catch (Exception ex) 
            {
                Trace.WriteLine("ErtdAgentAdapter/GenerateErtdDataStream: " + ex.Message);
            }
            return null;
        }

        private Stream GenerateCaptureRtdStream(XrtdRequest request, bool isLong)
        {
            Stream stream = null;
            try
            {
                // The parameter size is 2 sign + two blocks of (1 drive + two names + 4 frame
                // digits) + 1 delete flag. With names of 8 that is 2 + 2×21 + 1 = 45; with names
                // of 32 it is 2 + 2×69 + 1 = 141.
                Int32 paramSize = isLong ? 141 : 45;
                Int32 nameParamSize = isLong ? 32 : 8;
                ErtdCommands cmd = isLong ? ErtdCommands.CaptureRtdLong : ErtdCommands.CaptureRtd;

                stream = InitializeErtdPacket(0, cmd, paramSize);

                // Sign ID
                Int32 uiSign = Int32.Parse(request.Headers["Sign"]);
                string strSign = string.Format("{0:00}", uiSign);
                byte[] bSign = System.Text.Encoding.ASCII.GetBytes(strSign);
                stream.Write(bSign, 0, 2);

                // source
                if (isLong)
                {
                    // Each drive field is one character: SourceDrive and DestinationDrive send
                    // only their first byte, and an empty value throws.
                    Int32 param = 1;

                    byte[] bSourceDrive = System.Text.Encoding.ASCII.GetBytes(request.Headers["SourceDrive"]);
                    stream.Write(bSourceDrive, 0, param);

                    byte[] bSourceLibrary = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 32}", (request.Headers["SourceLibrary"])));
                    stream.Write(bSourceLibrary, 0, nameParamSize);

                    byte[] bSourceSequence = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 32}", (request.Headers["SourceSequence"])));
                    stream.Write(bSourceSequence, 0, nameParamSize);

                    // Frame numbers are four zero-padded digits, so 7 becomes "0007"; values of
                    // 10000 or more send only their first four digits.
                    Int32 uiSourceFrame = Int32.Parse(request.Headers["SourceFrame"]);
                    string strSourceFrame = string.Format("{0:0000}", uiSourceFrame);
                    byte[] bSourceFrame = System.Text.Encoding.ASCII.GetBytes(strSourceFrame);
                    stream.Write(bSourceFrame, 0, 4);

                    byte[] bDestDrive = System.Text.Encoding.ASCII.GetBytes(request.Headers["DestinationDrive"]);
                    stream.Write(bDestDrive, 0, param);

                    byte[] bDestLibrary = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 32}", (request.Headers["DestinationLibrary"])));
                    stream.Write(bDestLibrary, 0, nameParamSize);

                    byte[] bDestSequence = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 32}", (request.Headers["DestinationSequence"])));
                    stream.Write(bDestSequence, 0, nameParamSize);

                    Int32 uiDestFrame = Int32.Parse(request.Headers["DestinationFrame"]);
                    string strDestFrame = string.Format("{0:0000}", uiDestFrame);
                    byte[] bDestFrame = System.Text.Encoding.ASCII.GetBytes(strDestFrame);
                    stream.Write(bDestFrame, 0, 4);
                }
                else
                {
                    // The short form writes the same fields in the same order as the long form,
                    // only with names padded to width 8.
                    Int32 param = 1;

                    byte[] bSourceDrive = System.Text.Encoding.ASCII.GetBytes(request.Headers["SourceDrive"]);
                    stream.Write(bSourceDrive, 0, param);

                    byte[] bSourceLibrary = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 8}", (request.Headers["SourceLibrary"])));
                    stream.Write(bSourceLibrary, 0, nameParamSize);

                    byte[] bSourceSequence = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 8}", (request.Headers["SourceSequence"])));
                    stream.Write(bSourceSequence, 0, nameParamSize);

                    Int32 uiSourceFrame = Int32.Parse(request.Headers["SourceFrame"]);
                    string strSourceFrame = string.Format("{0:0000}", uiSourceFrame);
                    byte[] bSourceFrame = System.Text.Encoding.ASCII.GetBytes(strSourceFrame);
                    stream.Write(bSourceFrame, 0, 4);

                    byte[] bDestDrive = System.Text.Encoding.ASCII.GetBytes(request.Headers["DestinationDrive"]);
                    stream.Write(bDestDrive, 0, param);

                    byte[] bDestLibrary = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 8}", (request.Headers["DestinationLibrary"])));
                    stream.Write(bDestLibrary, 0, nameParamSize);

                    byte[] bDestSequence = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 8}", (request.Headers["DestinationSequence"])));
                    stream.Write(bDestSequence, 0, nameParamSize);

                    Int32 uiDestFrame = Int32.Parse(request.Headers["DestinationFrame"]);
                    string strDestFrame = string.Format("{0:0000}", uiDestFrame);
                    byte[] bDestFrame = System.Text.Encoding.ASCII.GetBytes(strDestFrame);
                    stream.Write(bDestFrame, 0, 4);
                }

                // Delete existing flag
                Int32 uiDelExist = Int32.Parse(request.Headers["DeleteExisting"]);
                // The delete flag is written as one digit. For a multi-digit value, only the first
                // character reaches the packet.
                string strDelExist = string.Format("{0:0}", uiDelExist);
                byte[] bDelExist = System.Text.Encoding.ASCII.GetBytes(strDelExist);
                stream.Write(bDelExist, 0, 1);

                FinalizeErtdPacket(ref stream);
                return stream;

            }
            catch (Exception ex) {
                Trace.WriteLine("ErtdAgentAdapter/GenerateCaptureRtdStream: " + ex.Message);
            }
            return null;
        }

        private Stream GenerateStartScheduleStream(XrtdRequest request, bool isLong)
        {
            Stream stream = null;
            try
            {
                // The parameter size is 2 sign + 1 drive + two names of 8 = 19, or with two names
                // of 32 it is 67.
                Int32 paramSize = isLong ? 67 : 19;
                Int32 nameParamSize = isLong ? 32 : 8;
                ErtdCommands cmd = isLong ? ErtdCommands.StartScheduleLong : ErtdCommands.StartSchedule;

                stream = InitializeErtdPacket(0, cmd, paramSize);

                // Sign ID
                Int32 uiSign = Int32.Parse(request.Headers["Sign"]);
                string strSign = string.Format("{0:00}", uiSign);
                byte[] bSign = System.Text.Encoding.ASCII.GetBytes(strSign);
                stream.Write(bSign, 0, 2);

                // drive
                byte[] bDrive = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 1}", (request.Headers["Drive"])));
                // Here Drive goes through {0, 1}, so an empty value is padded to a single space
                // and still sends one byte. This differs from the sequence builder, where an empty
                // drive throws. A longer value sends only its first character.
                stream.Write(bDrive, 0, 1);

                // library & schedule
                if (isLong)
                {
                    byte[] bLibrary = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 32}", (request.Headers["Library"])));
                    stream.Write(bLibrary, 0, nameParamSize);

                    byte[] bSchedule = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 32}", (request.Headers["Schedule"])));
                    stream.Write(bSchedule, 0, nameParamSize);
                }
                else
                {
                    byte[] bLibrary = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 8}", (request.Headers["Library"])));
                    stream.Write(bLibrary, 0, nameParamSize);

                    byte[] bSchedule = System.Text.Encoding.ASCII.GetBytes(string.Format("{0, 8}", (request.Headers["Schedule"])));
                    stream.Write(bSchedule, 0, nameParamSize);
                }

                FinalizeErtdPacket(ref stream);
                return stream;

            }
            catch (Exception ex) 
            {
                Trace.WriteLine("ErtdAgentAdapter/GenerateStartScheduleStream: " + ex.Message);
            }
            return null;
        }

        private Stream GenerateEndScheduleStream(XrtdRequest request)
        {
            Stream stream = null;
            try
            {
                // End of schedule carries only the 2-digit sign ID as its parameter.
                stream = InitializeErtdPacket(0, ErtdCommands.EndSchedule, 2);
                // Sign ID
                Int32 uiSign = Int32.Parse(request.Headers["Sign"]);
                string strSign = string.Format("{0:00}", uiSign);
                byte[] bSign = System.Text.Encoding.ASCII.GetBytes(strSign);
                stream.Write(bSign, 0, 2);

                FinalizeErtdPacket(ref stream);
                return stream;
            }
            catch (Exception ex) 
            {
                Trace.WriteLine("ErtdAgentAdapter/GenerateEndScheduleStream: " + ex.Message);
            }
            return null;
        }

        private Stream GenerateBlankRtdStream(XrtdRequest request)
        {
            try
            {
                // The 2 passed as paramSize only sets the MemoryStream's starting capacity. The
                // stream grows to hold the three one-digit flags and ten bytes for each
                // offset/length pair written below.
                Stream stream = InitializeErtdPacket(0, ErtdCommands.BlankRtd, 2);

                // destination window
                Int32 uiDestBuffer = Int32.Parse(request.Headers["DestinationBuffer"]);
                // DestinationBuffer, UpdateMode and WindowCommand are parsed as integers here and
                // sent as one digit each. Unlike in the data builder, a non-numeric value throws
                // and gives null.
                string strDestBuffer = string.Format("{0:0}", uiDestBuffer);
                byte[] bDestBuffer = System.Text.Encoding.ASCII.GetBytes(strDestBuffer);
                stream.Write(bDestBuffer, 0, 1);

                // update mode
                Int32 uiUpdateMode = Int32.Parse(request.Headers["UpdateMode"]);
                string strUpdateMode = string.Format("{0:0}", uiUpdateMode);
                byte[] bUpdateMode = System.Text.Encoding.ASCII.GetBytes(strUpdateMode);
                stream.Write(bUpdateMode, 0, 1);

                // window command flag
                Int32 uiWindow = Int32.Parse(request.Headers["WindowCommand"]);
                string strWindow = string.Format("{0:0}", uiWindow);
                byte[] bWindow = System.Text.Encoding.ASCII.GetBytes(strWindow);
                stream.Write(bWindow, 0, 1);

                // The lists are split on exactly a comma followed by one space, so "0, 120" gives
                // "0" and "120". Written as "0,120", it stays one element and fails Int32.Parse.
                Regex splitter = new Regex(", ");
                string[] offsets = splitter.Split(request.Headers["Offsets"]);
                string[] lengths = splitter.Split(request.Headers["Lengths"]);
                // If the counts differ, the partly built packet is dropped and null is returned
                // with no trace message.
                if (offsets.Length != lengths.Length) { return null; }

                // Each pair is written as a five-digit offset followed by a five-digit length, so
                // offset 40 with length 8 gives "0004000008".
                for (int i = 0; i < offsets.Length; i++)
                {
                    Int32 uiOffset = Int32.Parse(offsets[i]);
                    string strOffset = string.Format("{0:00000}", uiOffset);
                    byte[] bOffset = System.Text.Encoding.ASCII.GetBytes(strOffset);
                    stream.Write(bOffset, 0, 5);

                    Int32 uiLength = Int32.Parse(lengths[i]);
                    string strLength = string.Format("{0:00000}", uiLength);
                    byte[] bLength = System.Text.Encoding.ASCII.GetBytes(strLength);
                    stream.Write(bLength, 0, 5);
                }

                FinalizeErtdPacket(ref stream);
                return stream;

            }
            catch (Exception ex) 
            {
                Trace.WriteLine("ErtdAgentAdapter/GenerateBlankRtdStream: " + ex.Message);
            }
            return null;
        }

        private Stream GenerateOpenWindowStream(XrtdRequest request)
        {
            Stream stream = null;
            try
            {
                // paramSize 2 only sizes the initial buffer. The stream grows to hold 5 parameter
                // bytes, or 17 when Row and Column are both present.
                stream = InitializeErtdPacket(0, ErtdCommands.OpenWindow, 2);

                // Sign ID
                Int32 uiSign = Int32.Parse(request.Headers["Sign"]);
                string strSign = string.Format("{0:00}", uiSign);
                byte[] bSign = System.Text.Encoding.ASCII.GetBytes(strSign);
                stream.Write(bSign, 0, 2);

                // Target Window
                Int32 uiWindow = Int32.Parse(request.Headers["Window"]);
                // The target window is two zero-padded digits, and like the sign ID it keeps only
                // the first two characters.
                string strWindow = string.Format("{0:00}", uiWindow);
                byte[] bWindow = System.Text.Encoding.ASCII.GetBytes(strWindow);
                stream.Write(bWindow, 0, 2);

                // Window Command Flag
                Int32 uiWindowCmd = Int32.Parse(request.Headers["WindowCommand"]);
                string strWindowCmd = string.Format("{0:0}", uiWindowCmd);
                byte[] bWindowCmd = System.Text.Encoding.ASCII.GetBytes(strWindowCmd);
                stream.Write(bWindowCmd, 0, 1);

                // Window Row & Column
                if (request.Headers["Row"] != null && request.Headers["Column"] != null)
                {
                    // Row and Column are sent only when both headers are non-null, each as six
                    // zero-padded digits; row 2 with column 15 gives "000002000015". If either is
                    // null, neither is written.
                    Int32 uiRow = Int32.Parse(request.Headers["Row"]);
                    string strRow = String.Format("{0:000000}", uiRow);
                    byte[] bRow = System.Text.Encoding.ASCII.GetBytes(strRow);
                    stream.Write(bRow, 0, 6);

                    Int32 uiColumn = Int32.Parse(request.Headers["Column"]);
                    string strColumn = String.Format("{0:000000}", uiColumn);
                    byte[] bColumn = System.Text.Encoding.ASCII.GetBytes(strColumn);
                    stream.Write(bColumn, 0, 6);
                }

                FinalizeErtdPacket(ref stream);
                return stream;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("ErtdAgentAdapter/GenerateOpenWindowStream: " + ex.Message);
            }
            return null;
        }

        #region Protocol Methods
        /// <summary>
        /// Create Ertd packet
        /// </summary>
        /// <param name="response">1 for response, 0 for command</param>
        /// <param name="ertdCmd">Ertd command</param>
        /// <param name="paramSize">Size of command parameters in bytes</param>
        private Stream InitializeErtdPacket(Int32 response, ErtdCommands ertdCmd, Int32 paramSize)
        {
            // Packets without a body pass a data size of 0, so their length field reads "0000000".
            return InitializeErtdPacket(response, ertdCmd, paramSize, 0, false);
        }

        private Stream InitializeErtdPacket(Int32 response, ErtdCommands ertdCmd, Int32 paramSize, Int32 dataSize, bool unicode)
        {
            try
            {
                /*
                 * Packet format:
                 * 
                 * -----------------------------------------------------------------------
                 * | SYN | Resp | Length | SOH | Command | Parameters | EOT | Check | ETB |
                 * -----------------------------------------------------------------------
                 * 
                 * SYN     1
                 * Resp    1 can be 0 or 1
                 * Length  7
                 * SOH     1
                 * Command 3
                 * Parameters
                 * EOT     1
                 * Check   2
                 * ETB     1
                 */
                Int32 packetSize = 17 + paramSize;
                // The 17 in packetSize counts SYN, the response digit, 7 length digits, SOH, 3
                // command digits, EOT, 2 checksum digits and ETB; a body adds STX plus its length.
                // A 19-byte blank-sign packet is 17 + 2.
                if (dataSize > 0) { packetSize += 1 + dataSize; }
                // The computed size is only the starting capacity; writes past it grow the buffer,
                // so an underestimated paramSize still works.
                Stream stream = new MemoryStream(packetSize);
                stream.WriteByte(SYN);
                // response (0 or 1)
                byte[] resp = System.Text.Encoding.ASCII.GetBytes(response.ToString());
                // Only the first character of the response's decimal text is written, so 0 gives
                // "0". Every builder here passes 0.
                stream.Write(resp, 0, 1);
                // data size
                if (unicode)
                {
                    // hard code for unicode packets
                    byte[] zero = System.Text.Encoding.ASCII.GetBytes("0000000");
                    stream.Write(zero, 0, 7);
                }
                else
                {
                    // dataSize is either zero or assigned the proper value
                    String text = String.Format("{0:0000000}", dataSize);
                    byte[] packetDataSize = System.Text.Encoding.ASCII.GetBytes(text);
                    // For example, a dataSize of 1234 becomes "0001234"; anything longer than
                    // seven digits is cut to its first seven by the Write count.
                    stream.Write(packetDataSize, 0, 7);
                }
                // SOH
                stream.WriteByte(SOH);
                // command
                String cmdNum = String.Format("{0:000}", (Int32)ertdCmd);
                // The command number is written as three zero-padded decimal digits of the
                // ErtdCommands value, so a value of 5 becomes "005".
                byte[] packetCmd = System.Text.Encoding.ASCII.GetBytes(cmdNum);
                stream.Write(packetCmd, 0, 3);
                // The stream is returned positioned after the command digits, so builders append
                // their parameters directly.
                return stream;
            }
            catch (Exception ex) {
                Trace.WriteLine("ErtdAgentAdapter/InitializeErtdPacket: " + ex.Message);
            }
            // A null here makes the builder's next Write throw. The builder catches that and
            // returns null itself.
            return null;
        }

        /// <summary>
        /// FinalizeErtdPacket
        /// </summary>
        /// <param name="stream">Ertd packet in a memory stream.</param>
        private Int32 FinalizeErtdPacket(ref Stream stream)
        {
            // EOT
            stream.WriteByte(EOT);
            // checksum
            stream.Position = 0;
            byte crc = 0;
            // The first byte (SYN) is read and discarded, so the checksum covers everything from
            // the response digit through EOT.
            Int32 val = stream.ReadByte();
            while(true)
            {
                val = stream.ReadByte();
                // ReadByte returns -1 at the end, which also leaves Position at the end, so the
                // checksum and ETB are appended after EOT.
                if (val == -1) 
                {
                    crc &= 0x0FF;
                    break;
                }
                // The byte addition wraps at 256, so crc ends as the sum modulo 256. For example,
                // bytes summing to 419 (0x1A3) leave 0xA3.
                crc += (byte)val;
            }
            // The checksum goes out as two uppercase hex digits, high nibble first: 0xA3 gives
            // "A3", and 0x07 gives "07".
            Int32 value1 = crc >> 4;
            Int32 value2 = crc & 0x0F;
            stream.Write(System.Text.Encoding.ASCII.GetBytes(String.Format("{0:X}{1:X}", value1, value2)), 0, 2);
            // ETB
            stream.WriteByte(ETB);
            return (Int32)stream.Length;
        }
        #endregion
        #endregion
    }
    #endregion
}
