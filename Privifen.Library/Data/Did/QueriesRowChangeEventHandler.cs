/*
 * Declares the callback signature for events that carry a QueriesRowChangeEvent payload.
 */
namespace Privifen.Library.Data.Did
{
    public delegate void QueriesRowChangeEventHandler(object sender, QueriesRowChangeEvent e);
}
