using System;

namespace Privifen.Library.Data.Did {
	/// <summary>
	/// Represents the InputTemplateFile as a list
	/// </summary>
	public partial class InputTemplateFile {
		/// <summary>
		/// Adds a specific item to the end of the list.
		/// </summary>
		/// <param name="val">The item to be added to the list.</param> 
		public int Add(InputTemplateItem val) {
			// Returns the index of the new item. The item keeps its own offset, so packing is not
			// rechecked.
			return List.Add(val);
		}

		/// <summary>
		/// Adds the items of specified array to the end of the list.
		/// </summary>
		/// <param name="val">The array whose items are to be added to the list.</param> 
		public void AddRange(InputTemplateItem[] val) {
			// Items are added one at a time. If one is rejected, the earlier ones stay added, and
			// a null array throws.
			for (int i = 0; i < val.Length; i++) {
				Add(val[i]);
			}
		}

		/// <summary>
		/// Determines whether a specified item is in the list.
		/// </summary>
		/// <param name="val">The item to locate in the list.</param> 
		public bool Contains(InputTemplateItem val) {
			// Matching uses the item's Equals.
			return List.Contains(val);
		}

		/// <summary>
		/// Copies the list or a portion of it to an array.
		/// </summary>
		/// <param name="array">The array into which items of the list are to be copied.</param>
		/// <param name="index">The zero-based index in array at which copying is to begin.</param>
		public void CopyTo(InputTemplateItem[] array, int index) {
			List.CopyTo(array, index);
		}

		/// <summary>
		/// Returns the zero-based index of the first occurrence of a
		/// specified item in the list.
		/// </summary>
		/// <param name="val">The item to locate in the list.</param> 
		public int IndexOf(InputTemplateItem val) {
			return List.IndexOf(val);
		}

		/// <summary>
		/// Inserts an item at a specified position in the list.
		/// </summary>
		/// <param name="index">The zero-based index at which val should be inserted.</param>
		/// <param name="val">The item to insert into the list.</param> 
		public void Insert(int index, InputTemplateItem val) {
			// Offsets of the other items are not shifted, so they no longer describe a packed
			// record.
			List.Insert(index, val);
		}

		/// <summary>
		/// Returns the enumerator for this instance.
		/// </summary>
		/// <returns>The <see cref="InputTemplateItemEnumerator"/> instance.</returns>
		public InputTemplateItemEnumerator GetEnumerator() {
			//Return our custom enumerator
			return new InputTemplateItemEnumerator(this);
		}

		/// <summary>
		/// Removes the first occurrence of a specific item in the list.
		/// </summary>
		/// <param name="val">The item to remove from the list.</param> 
		public void Remove(InputTemplateItem val) {
			// Removing an item leaves a gap, because the offsets after it are not recomputed.
			List.Remove(val);
		}
	}
}
