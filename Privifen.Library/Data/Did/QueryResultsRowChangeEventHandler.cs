/*
 * Declares the callback signature for events that carry a QueryResultsRowChangeEvent payload.
 */
namespace Privifen.Library.Data.Did
{
    public delegate void QueryResultsRowChangeEventHandler(object sender, QueryResultsRowChangeEvent e);
}
