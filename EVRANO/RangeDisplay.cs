using System;
using System.Collections;
using System.Threading;
using System.Diagnostics;
using EVRANO.General;

namespace EVRANO
{
    partial class RangeDisplay : IDisposable
    {
        private Display parent;
        private RangeSetting rangeSetting;

        private int ticker;

        #region proc
        private ManualResetEvent stopEvent = new ManualResetEvent(false);

        /// <summary>
        /// Keyed by command ID, so one command has at most one timed sender per range.
        /// </summary>
        private Hashtable autoSenders = new Hashtable(); //(CommandID, SenderInfo)

        /// <summary>
        /// The worker loop starts at construction and runs until Stop sets the stop event, which
        /// stays set until Start queues the next loop, so one loop runs at a time.
        /// </summary>
        public RangeDisplay(Display parent, RangeSetting rangeSetting)
        {
            this.parent = parent;
            this.rangeSetting = rangeSetting;

            stopEvent.Reset();
            ThreadPool.QueueUserWorkItem(new WaitCallback(StartProc), this);
        }

        public void Start()
        {
            try
            {
                if (stopEvent.WaitOne(0, true))
                {
                    stopEvent.Reset();
                    ThreadPool.QueueUserWorkItem(new WaitCallback(StartProc), this);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        public void Stop()
        {
            try
            {
                stopEvent.Set();
                Globals.MessageDispatcher.DispatchUpdateIndicatorMessage2Excel(rangeSetting, TransmissionState.Stopped);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
        }

        public void Reset()
        {
            Globals.MessageDispatcher.DispatchUpdateIndicatorMessage2Excel(rangeSetting, TransmissionState.None);
        }

        /// <summary>
        /// Worker loop: about once a second, sends every timed sender whose HoldingTime divides the
        /// tick count, until the stop event is set.
        /// </summary>
        private void StartProc(object data)
        {
            RangeDisplay display = (RangeDisplay)data;
            while (true)
            {
                try
                {
                    // The event stays set after being seen, so every loop ends; Start clears it.
                    if (display.stopEvent.WaitOne(0, true))
                    {
                        break;
                    }
                    //to process automatically sending, only for paging and scrolling

                    if (autoSenders.Count > 0)
                    {
                        lock (autoSenders)
                        {
                            foreach (DictionaryEntry de in autoSenders)
                            {
                                SenderInfo info = (SenderInfo)de.Value;
                                // With HoldingTime 3, a sender goes out at ticks 0, 3, 6 and so
                                // on; a HoldingTime below 1 sends on every tick.
                                if (info != null && ticker % Math.Max(info.HoldingTime, 1) == 0)
                                {
                                    Globals.MessageDispatcher.DispatchUpdateIndicatorMessage2Excel(rangeSetting, TransmissionState.Transmitting);
                                    OutputData(rangeSetting, info);
                                }
                            }

                            // The one second wait happens while holding the lock, so button
                            // handlers that change the senders wait until it ends.
                            if (display.stopEvent.WaitOne(1000, true))
                            {
                                break;
                            }
                            // A Stop may have emptied the table after the count was read above.
                            if (autoSenders.Count > 0)
                            {
                                Globals.MessageDispatcher.DispatchUpdateIndicatorMessage2Excel(rangeSetting, TransmissionState.Started);
                            }
                            ticker++;
                        }
                    }
                    else
                    {
                        if (display.stopEvent.WaitOne(1000, true))
                        {
                            break;
                        }

                        // With no senders the tick count restarts at 0, so the next sender goes
                        // out on its first tick.
                        if (ticker != 0)
                        {
                            ticker = 0;
                        }
                    }
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.Message);
                }
            }
        }

        public void Dispose()
        {
            if (stopEvent != null)
            {
                try
                {
                    stopEvent.Set();
                }
                catch { }
            }

            // After this the worker loop fails on the null table each pass, so the stop event must
            // be set first.
            if (autoSenders != null)
            {
                autoSenders = null;
            }
        }
        #endregion
    }
}
