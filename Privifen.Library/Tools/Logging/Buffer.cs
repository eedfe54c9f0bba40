using System;
using System.Collections;

namespace Privifen.Library.Tools.Logging
{
    /// <summary>
    /// Holds log entries in memory until the Logger writes them to the log. A write takes the
    /// entries that were in the buffer when PrepareToWrite ran (or when the buffer became full);
    /// entries added while it runs stay for the next write.
    /// </summary>
    internal sealed class Buffer
    {
        private readonly ArrayList entries = new ArrayList();

        private int bufferSize;

        // The number of entries the next write takes
        private int prepared;

        // The number of entries handed out by GetBuffer, removed by ClearBuffer
        private int taken;

        /// <summary>
        /// Raised when an added entry brings the buffer to its size.
        /// </summary>
        public event EventHandler OnBufferFull;

        public Buffer(int bufferSize)
        {
            this.bufferSize = bufferSize;
        }

        public int BufferSize
        {
            get { return this.bufferSize; }
            set { this.bufferSize = value; }
        }

        public int Count
        {
            get
            {
                lock (this.entries)
                {
                    return this.entries.Count;
                }
            }
        }

        public void AddToBuffer(LogEntry entry)
        {
            bool full;

            lock (this.entries)
            {
                this.entries.Add(entry);
                full = this.entries.Count >= this.bufferSize;
                if (full)
                {
                    this.prepared = this.entries.Count;
                }
            }

            EventHandler handler = this.OnBufferFull;
            if (full && handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        public void PrepareToWrite()
        {
            lock (this.entries)
            {
                this.prepared = this.entries.Count;
            }
        }

        public LogEntry[] GetBuffer()
        {
            lock (this.entries)
            {
                this.taken = this.prepared;
                return (LogEntry[])this.entries.GetRange(0, this.taken).ToArray(typeof(LogEntry));
            }
        }

        public void ClearBuffer()
        {
            lock (this.entries)
            {
                this.entries.RemoveRange(0, this.taken);
                this.prepared -= this.taken;
                this.taken = 0;
            }
        }
    }
}
