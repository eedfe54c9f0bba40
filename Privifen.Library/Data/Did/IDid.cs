using System;
using System.Collections.Specialized;
namespace Privifen.Library.Data.Did
{
    /// <summary>
    /// Represents a metadata interface to all offline and online
    /// queries within a path of XTn messaging protocols.
    /// </summary>
    public interface IDid : IDisposable
    {
        /// <summary>
        /// Gets the nick name for this DID.
        /// </summary>
        string Name { get; }
        /// <summary>
        /// Gets and sets the class name of the provider that will connect
        /// to the target data repository.
        /// </summary>
        string Provider { get; set; }
        /// <summary>
        /// Gets and sets the information area for the entire set of queries.
        /// </summary>
        string Description { get; set; }
        /// <summary>
        /// Gets and sets the address that will define the requests listened to.
        /// </summary>
        string ListenerUri { get; set; }
        /// <summary>
        /// Gets the property table containing key-value pairs of database connections.
        /// </summary>
        NameValueCollection Properties { get; }
        /// <summary>
        /// Gets the list of hidden and visible queries available to all repository requests.
        /// </summary>
        QueryCollection Queries { get; }
        /// <summary>
        /// Gets the list of only visible queries available to all repository requests.
        /// </summary>
        QueryCollection VisibleQueries { get; }
    }
}
