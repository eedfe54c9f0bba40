using System;

using System.Text;
using System.Diagnostics;

using System.IO;

using Privifen.Library.Communications.Xrtd;

namespace RTD
{
    #region XrtdAgentAdapter
    public class XrtdAgentAdapter : IAgentProtocolAdapter
    {
        public XrtdAgentAdapter() { }

        /// <summary>
        /// Serialises the request as ASCII text (its ToString form, which holds the body).
        /// Any failure is traced and gives null instead of a stream.
        /// </summary>
        public System.IO.Stream ConvertRequestToStream(XrtdRequest request)
        {
            try
            {
                byte[] bytes = System.Text.Encoding.ASCII.GetBytes(request.ToString());
                // The capacity only presizes the buffer; MemoryStream grows if the estimate is
                // short.
                Stream stream = new MemoryStream(bytes.Length + (request.Body != null ? (int)request.Body.Length : 0));

                stream.Write(bytes, 0, bytes.Length);
                // The stream is returned positioned at its end, not rewound.
                return stream;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
            }
            return null;
        }
    }
    #endregion
}
