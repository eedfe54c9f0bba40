namespace Privifen.Library.Data.Did {
	/// <summary>
	/// The InputTemplateFile enumerator
	/// </summary>
	public partial class InputTemplateFile {
		/// <summary>
		/// Allows for iteration on the InputTemplateFile class
		/// </summary>
		public class InputTemplateItemEnumerator : System.Collections.IEnumerator {
			/// <summary>
			/// RealEnumerator 
			/// </summary>
			private System.Collections.IEnumerator baseEnumerator;

			/// <summary>
			/// The file mapping list
			/// </summary>
			private System.Collections.IEnumerable collection;

			/// <summary>
			/// Default constructor
			/// </summary>
			/// <param name="mappings">the InputTemplateFile to iterate</param>
			public InputTemplateItemEnumerator(InputTemplateFile mappings) {
				// Wraps the collection's own enumerator. Changing the list while enumerating makes
				// MoveNext throw.
				collection = mappings;
				baseEnumerator = collection.GetEnumerator();
			}

			/// <summary>
			/// The CurrentItem in the InputTemplateFile
			/// </summary>
			public InputTemplateItem Current {
				get {
					// The cast assumes every entry is an InputTemplateItem. Load and the typed Add
					// and Insert only store that type.
					return (InputTemplateItem) this.baseEnumerator.Current;
				}
			}

			///<summary>
			/// The current item in the InputTemplateFile
			/// </summary>
			object System.Collections.IEnumerator.Current {
				get { return this.baseEnumerator.Current; }
			}

			/// <summary>
			/// Returns true if there is another iteration
			/// </summary>
			/// <return><TT>true</TT> if there is another iteration</return>
			public bool MoveNext() {
				// Returns false once past the last item, including on an empty list.
				return this.baseEnumerator.MoveNext();
			}

			/// <summary>
			/// Resets to the beginning
			/// </summary>
			public void Reset() {
				// Goes back to before the first item, so MoveNext must be called before Current.
				this.baseEnumerator.Reset();
			}
		}
	}
}
