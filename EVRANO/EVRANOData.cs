using System.Data;

namespace EVRANO
{
    /// <summary>
    /// The cache of the data shown on the sheets: one table per data range, which Document
    /// builds from the range's columns.
    /// </summary>
    internal class EVRANOData : DataSet
    {
    }
}
