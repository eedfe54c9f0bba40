using System.IO;

namespace Privifen.Library.Tools
{
    /// <summary>
    /// Stream helpers.
    /// </summary>
    public sealed class StreamTools
    {
        private StreamTools()
        {
        }

        /// <summary>
        /// Copies a stream from its current position to its end into another stream.
        /// </summary>
        public static void CopyStream(Stream source, Stream destination)
        {
            byte[] buffer = new byte[8192];
            int count;
            while ((count = source.Read(buffer, 0, buffer.Length)) > 0)
            {
                destination.Write(buffer, 0, count);
            }
        }

        /// <summary>
        /// Gets the whole content of a stream, wherever it is positioned.
        /// </summary>
        public static byte[] GetBytes(Stream stream)
        {
            MemoryStream memoryStream = stream as MemoryStream;
            if (memoryStream == null)
            {
                memoryStream = new MemoryStream();
                stream.Position = 0;
                CopyStream(stream, memoryStream);
            }
            return memoryStream.ToArray();
        }
    }
}
