#region File Information

//*********************************************************************
// File:            IAgentProtocolAdapter.cs
//
// Date Created:    10/28/09
//
// Description:     Defines the RTD agent protocol adapter interface.
//*********************************************************************

#endregion

#region Using clauses

using Privifen.Library.Communications.Xrtd;
using System.IO;

#endregion

namespace RTD
{
    /// <summary>
    /// Interface which represents an RTD adapter.  Gives different sources
    /// the flexibility to use the RTD agent interface.
    /// </summary>
    public interface IAgentProtocolAdapter
    {
        /// <summary>
        /// Conver the request into an RTD stream using this adapter.
        /// </summary>
        /// <param name="request">
        /// The agent request.
        /// </param>
        /// <returns>
        /// A stream representing the request.
        /// </returns>
        Stream ConvertRequestToStream(XrtdRequest request);
    }
}
