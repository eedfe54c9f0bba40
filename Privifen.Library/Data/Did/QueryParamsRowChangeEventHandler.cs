/*
 * Declares the callback signature for events that carry a QueryParamsRowChangeEvent payload.
 */
namespace Privifen.Library.Data.Did
{
    public delegate void QueryParamsRowChangeEventHandler(object sender, QueryParamsRowChangeEvent e);
}
