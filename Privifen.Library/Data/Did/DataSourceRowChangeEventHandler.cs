/*
 * Declares the callback signature for events that carry a DataSourceRowChangeEvent payload.
 */
namespace Privifen.Library.Data.Did
{
    public delegate void DataSourceRowChangeEventHandler(object sender, DataSourceRowChangeEvent e);
}
