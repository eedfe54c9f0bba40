/*
 * Handles the sending side of one data range's display. A key click runs each command in that
 * key's script. Paging and scrolling commands are stored as SenderInfo entries in autoSenders, and
 * the worker loop in RangeDisplay.cs reads them once per tick. Grouping sends at once through
 * OutputData, and the remaining command types become Excel messages or a single Xrtd request.
 * OutputData asks FormatXrtdRequest for the next text, sends the requests it gets back through one
 * agent, and then reports the text to the parent's monitor. The button handlers and the worker
 * loop share autoSenders and lock it while they use it. UpdateFunctionButtons removes entries that
 * no longer match the configuration.
 */
using System;
using System.Text;
using System.Collections;
using System.IO;
using System.Diagnostics;
using System.Collections.Generic;
using EVRANO.General;
using Privifen.Library.Communications.Xrtd;
using RTD;
using Xrtd = RTD.ErtdCommands;

namespace EVRANO
{
    partial class RangeDisplay
    {
        #region support manually and automatic sending

        //更新“小硬件”状态
        internal void UpdateFunctionButtons()
        {
            // Meant to be called after the configuration changes, so that timed senders left over
            // from edited or deleted commands stop sending on the next tick.
            try
            {
                // A null key list leaves the sender table unchanged.
                EVRANODataSet.KeyRow[] keyRows = rangeSetting.Row.GetKeyRows();

                if (keyRows == null)
                {
                    return;
                }

                ArrayList removals = new ArrayList();

                // Entries are collected first and removed after the loop, because a Hashtable
                // cannot change while enumerated.
                lock (autoSenders)
                {
                    foreach (DictionaryEntry d in autoSenders)
                    {
                        // Keys are command IDs added as ints in ButtonClick_Fired, so the cast
                        // matches them. If any row lookup throws, no removal runs, because the
                        // removals only happen after this loop ends.
                        EVRANODataSet.CommandRow cmdRow = Globals.Configuration.GetCommandRow((int)d.Key);
                        // Drops senders whose command is gone, whose key belongs to another data
                        // range, or whose type is no longer paging or scrolling.
                        if (cmdRow == null || cmdRow.KeyRow.DataRangeID != rangeSetting.ID)
                        {
                            removals.Add(d.Key);
                        }
                        else if (cmdRow.Type != (int)CommandType.Paging && cmdRow.Type != (int)CommandType.Scrolling)
                        {
                            removals.Add(d.Key);
                        }
                    }
                    foreach (object key in removals)
                    {
                        autoSenders.Remove(key);
                    }
                }
            }
            catch (Exception e)
            {
                // The trace and the exception are the only result of a failure; the sender table
                // stays as it was before the call.
                Trace.WriteLine("RangeDisplay/UpdateFunctionButtons: " + e.Message);
            }
        }

        /// <summary>
        /// Runs every command in the key's script. Paging and scrolling only register for timed
        /// sending, added once per command ID; other types act at once.
        /// </summary>
        internal void ButtonClick_Fired(int keyID)
        {
            // One try covers the whole script, so a failing command stops every command after it
            // in the same click.
            try
            {
                KeySetting key = Globals.Configuration.GetKey(keyID);
                foreach (CommandSetting command in key.Script.Commands)
                {
                    if (command != null && command.Row != null)
                    {
                        // The request and the transport string are built for every command, but
                        // only the direct command types below use them.
                        XrtdRequest request = new XrtdRequest();
                        string transport = Globals.Configuration.FormatTransportString(command.Row.PortID);
                        if (command.Type == CommandType.Paging || command.Type == CommandType.Scrolling)
                        {
                            lock (autoSenders)
                            {
                                // Hashtable.Add throws on a duplicate key. This check lets a
                                // second click leave the existing sender and its CurIndex position
                                // untouched instead of failing the script.
                                if (!autoSenders.Contains(command.Row.ID))
                                {
                                    autoSenders.Add(command.Row.ID, new SenderInfo(command));
                                }
                            }
                        }
                        else if (command.Type == CommandType.StopAutoSending)
                        {
                            lock (autoSenders)
                            {
                                // Stops every timed sender of this range, not only those from this
                                // key.
                                autoSenders.Clear();
                            }
                            // After Clear, the worker loop takes its empty-table branch and sets
                            // its tick count back to 0. A sender registered later therefore goes
                            // out on its first tick.
                            Globals.MessageDispatcher.DispatchUpdateIndicatorMessage2Excel(rangeSetting, TransmissionState.Stopped);
                        }
                        else if (command.Type == CommandType.RefreshData)
                        {
                            // Only asks Excel to refresh this range; nothing is sent to a sign.
                            Globals.MessageDispatcher.DispatchRefreshDataMessage2Excel(rangeSetting, new UpdateRange(this.rangeSetting, false));
                        }
                        else if (command.Type == CommandType.SelectCurrent)
                        {
                            // The index must move before the highlight message goes out, so the
                            // message sees the newly selected current index and the previous one
                            // as OrgIndex.
                            rangeSetting.SetCurrentIndex();
                            Globals.MessageDispatcher.DispatchHighlightCurrentMessage2Excel(rangeSetting);
                        }
                        else if (command.Type == CommandType.Grouping)
                        {
                            // Grouping sends once now, starting from the selected index, without
                            // registering a timed sender.
                            OutputData(rangeSetting, new SenderInfo(command));
                        }
                        else
                        {
                            // A command type with no case here leaves the request without headers.
                            // It is still sent below if the transport string is not empty.
                            switch (command.Type)
                            {
                                case CommandType.SignDimming:
                                    // The Command header carries the numeric value of the Xrtd
                                    // command as decimal text; every case sets it together with
                                    // the sign number.
                                    request.Headers["Command"] = ((int)Xrtd.Dimming).ToString();
                                    request.Headers["Sign"] = command.Row.SignNumber.ToString();
                                    request.Headers["Dimming"] = command.Row.SignDimming.ToString();
                                    break;
                                case CommandType.StartSequence:
                                    request.Headers["Command"] = ((int)Xrtd.StartSequence).ToString();
                                    request.Headers["Sign"] = command.Row.SignNumber.ToString();
                                    request.Headers["DisplayMode"] = command.Row.DisplayMode.ToString();
                                    request.Headers["NumberOfTimes"] = command.Row.DisplayTimes.ToString();
                                    request.Headers["Drive"] = command.Row.SourceDrive.ToString();
                                    request.Headers["Library"] = command.Row.SourceLibrary;
                                    request.Headers["Sequence"] = command.Row.SourceSequence;
                                    break;
                                case CommandType.SelectFrame:
                                    request.Headers["Command"] = ((int)Xrtd.SelectFrame).ToString();
                                    request.Headers["Sign"] = command.Row.SignNumber.ToString();
                                    request.Headers["Frame"] = command.Row.SourceFrame.ToString();
                                    break;
                                case CommandType.CaptureRtd:
                                    request.Headers["Command"] = ((int)Xrtd.CaptureRtd).ToString();
                                    request.Headers["Sign"] = command.Row.SignNumber.ToString();
                                    request.Headers["SourceDrive"] = command.Row.SourceDrive.ToString();
                                    request.Headers["SourceLibrary"] = command.Row.SourceLibrary.ToString();
                                    request.Headers["SourceSequence"] = command.Row.SourceSequence.ToString();
                                    request.Headers["SourceFrame"] = command.Row.SourceFrame.ToString();
                                    request.Headers["DestinationDrive"] = command.Row.DestinationDrive.ToString();
                                    request.Headers["DestinationLibrary"] = command.Row.DestinationLibrary.ToString();
                                    request.Headers["DestinationSequence"] = command.Row.DestinationSequence.ToString();
                                    request.Headers["DestinationFrame"] = command.Row.DestinationFrame.ToString();
                                    // The boolean is written as "1" or "0".
                                    request.Headers["DeleteExisting"] = command.Row.DeleteSequence ? "1" : "0";
                                    break;
                                case CommandType.StartSchedule:
                                    request.Headers["Command"] = ((int)Xrtd.StartSchedule).ToString();
                                    request.Headers["Sign"] = command.Row.SignNumber.ToString();
                                    request.Headers["Drive"] = command.Row.SourceDrive.ToString();
                                    request.Headers["Library"] = command.Row.SourceLibrary.ToString();
                                    request.Headers["Schedule"] = command.Row.SourceSequence.ToString();
                                    break;
                                case CommandType.EndSchedule:
                                    request.Headers["Command"] = ((int)Xrtd.EndSchedule).ToString();
                                    request.Headers["Sign"] = command.Row.SignNumber.ToString();
                                    break;
                                case CommandType.BlankSign:
                                    request.Headers["Command"] = ((int)Xrtd.BlankSign).ToString();
                                    request.Headers["Sign"] = command.Row.SignNumber.ToString();
                                    break;
                            }

                            // An empty transport means the request is built but never sent.
                            if (!string.IsNullOrEmpty(transport))
                            {
                                request.Host = transport;
                                // A new agent is created for each direct command; no agent is kept
                                // between clicks.
                                IXrtdAgent agent = XrtdFactory.CreateAgent(transport);
                                agent.DoRequest(request);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Display/ButtonClick_Fired: " + ex.Message);
            }
        }

        /// <summary>
        /// Joining without a separator lets different pairs collide, e.g. 1 and 23 and 12 and 3
        /// both give "123".
        /// </summary>
        private string FormatSenderKeyString(int keyID, CommandSetting command)
        {
            try
            {
                // Joins the key ID and the command row ID as decimal text. When that fails, for
                // example when a row is missing, the code falls through to the empty string below.
                return string.Format("{0}{1}", keyID, command.Row.ID);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Display/FormatSenderKeyString: " + ex.Message);
            }

            return string.Empty;
        }

        /// <summary>
        /// Called for timed senders on each due tick of the worker loop, and once for grouping from
        /// ButtonClick_Fired. For paging and scrolling, the position advances inside info, so the
        /// same SenderInfo must be passed on every call.
        /// </summary>
        internal void OutputData(RangeSetting rangeSetting, SenderInfo info)
        {
            try
            {
                string result = "";

                // A null list means nothing to send, either because the formatted text was empty
                // or because formatting failed.
                List<XrtdRequest> requests = FormatXrtdRequest(rangeSetting, info, out result);

                // A missing transport also skips the monitor, so the monitor only sees text that
                // was actually handed to an agent.
                if (requests != null && !string.IsNullOrEmpty(info.Transport))
                {
                    IXrtdAgent agent = XrtdFactory.CreateAgent(info.Transport);
                    // All requests for one text go through the same agent, in order of increasing
                    // offset.
                    if (agent != null)
                    {
                        foreach (XrtdRequest request in requests)
                        {
                            agent.DoRequest(request);
                        }

                        // The monitor gets the whole formatted text once, after all requests for
                        // it are sent.
                        if (parent.MonitorStream != null)
                        {
                            parent.MonitorStream(info.Transport, DateTime.Now, result);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("Display/OutputData: " + ex.Message);
            }
        }

        /// <summary>
        /// Largest UDP body in bytes; pieces are cut at exactly this size.
        /// </summary>
        private readonly int UdpPackageSize = 1400;

        /// <summary>
        /// Formats the next page, scroll step or group as ASCII text and wraps it in Data
        /// requests for buffer 0.
        /// </summary>
        private List<XrtdRequest> FormatXrtdRequest(RangeSetting rangeSetting, SenderInfo info, out string result)
        {
            // result is assigned first so that the out value holds the formatted text even when
            // building the requests throws afterwards and null is returned.
            result = "";
            try
            {
                List<XrtdRequest> requests = new List<XrtdRequest>();

                // A command type other than paging, scrolling or grouping leaves result empty, so
                // the method returns null and nothing is sent.
                if (info.Type == CommandType.Paging)
                {
                    //根据轮动部分单位计算下页显示的数据
                    result = Globals.Document.FormatNextPage(rangeSetting, info, ref info.CurIndex);
                }
                else if (info.Type == CommandType.Scrolling)
                {
                    // Paging and scrolling advance the sender's own CurIndex, so each timer tick
                    // continues where the last stopped.
                    result = Globals.Document.FormatNextScroll(rangeSetting, info, false, ref info.CurIndex);
                }
                else if (info.Type == CommandType.Grouping)
                {
                    // Grouping works on a copy of the selected index, so the range's selection is
                    // not moved.
                    int curIndex = rangeSetting.SelectedIndex;
                    result = Globals.Document.FormatNextScroll(rangeSetting, info, true, ref curIndex);
                }

                if (string.IsNullOrEmpty(result))
                {
                    return null;
                }

                // ASCII encoding turns each character outside the ASCII range into '?', so one
                // character always yields one byte and the offsets count characters.
                byte[] buffer = Encoding.ASCII.GetBytes(result);
                // Port is null when the command has no port; the exception is traced and null
                // returned.
                if (info.Port.Protocol == PortProtocol.Udp)
                {
                    // UDP splits the buffer into 1400 byte pieces, each with its byte offset. E.g.
                    // 3000 bytes give offsets 0, 1400, 2800 with 1400, 1400 and 200 bytes.
                    int offset = 0;
                    // The empty-text case has already returned, so this loop always produces at
                    // least one request.
                    while (buffer.Length > offset)
                    {
                        XrtdRequest request = new XrtdRequest();
                        request.Host = info.Transport;
                        request.Headers["Command"] = ((int)Xrtd.Data).ToString();
                        // Every piece goes to buffer 0 with update mode 1; only Offset differs
                        // between pieces.
                        request.Headers["DestinationBuffer"] = "0";
                        request.Headers["UpdateMode"] = "1";
                        request.Headers["Offset"] = offset.ToString();
                        // The last piece takes only the remaining bytes.
                        if (buffer.Length < offset + UdpPackageSize)
                        {
                            // This MemoryStream wraps a slice of the same array instead of copying
                            // it, so buffer must not be changed while requests are pending.
                            request.Body = new MemoryStream(buffer, offset, buffer.Length - offset);
                        }
                        else
                        {
                            request.Body = new MemoryStream(buffer, offset, UdpPackageSize);
                        }
                        requests.Add(request);

                        // The loop ends once the offset reaches the length. For example, exactly
                        // 2800 bytes give two full pieces at offsets 0 and 1400 and no empty third
                        // piece.
                        offset += UdpPackageSize;
                    }
                }
                else
                {
                    // Other protocols send the whole buffer in one request at offset 0.
                    XrtdRequest request = new XrtdRequest();
                    request.Host = info.Transport;
                    request.Headers["Command"] = ((int)Xrtd.Data).ToString();
                    request.Headers["DestinationBuffer"] = "0";
                    request.Headers["UpdateMode"] = "1";
                    request.Headers["Offset"] = "0";
                    request.Body = new MemoryStream(buffer);

                    requests.Add(request);
                }

                return requests;
            }
            catch (Exception ex)
            {
                // Unlike the other traces in this file, this message has no method prefix. The
                // caller treats the null result as "nothing to send".
                Trace.WriteLine(ex.Message);
            }

            return null;
        }
        #endregion
    }
}
