namespace EVRANO
{
	/// <summary>
	/// Labels of the collection properties shown in the PropertyGrid.
	/// These labels should be used consistently wherever the collections are displayed.
	/// </summary>
	class CollectionLabels
	{
		#region Constants
		/// <summary>Label of the package collection.</summary>
		public const string PackageCollectionLabel	= "Package Collection...";

		/// <summary>Label of the field collection.</summary>
		public const string FieldCollectionLabel	= "Field Collection...";
		#endregion
	}
}
