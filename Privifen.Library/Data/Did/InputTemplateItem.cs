using System;
using System.Linq;

namespace Privifen.Library.Data.Did
{
    /// <summary>
    /// Interprets part of the DID text from a disk location
    /// </summary>
    public class InputTemplateItem
    {

        /// <summary>
        /// Attribute's name
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// Offset into DID file
        /// </summary>
        public readonly int Offset;

        /// <summary>
        /// Length of the data in the DID file
        /// </summary>
        public readonly int Length;

        /// <summary>
        /// Initializes a new instance of the <see cref="T:InputTemplateItem"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="offset">The offset.</param>
        /// <param name="length">The length.</param>
        public InputTemplateItem(string name, int offset, int length)
        {
            // Values are stored as given, with no check that the offset or length are
            // non-negative.
            Name = name;
            Offset = offset;
            Length = length;
        }

        /// <summary>
        /// Override for debug
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format("{0}, Offset={1}, Length={2}", Name, Offset, Length);
        }

    }
}
