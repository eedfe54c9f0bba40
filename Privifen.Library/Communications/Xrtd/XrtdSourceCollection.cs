using System.Collections;

namespace Privifen.Library.Communications.Xrtd
{
    /// <summary>
    /// The sources an engine routes requests from. Sources are matched with Equals, so Remove
    /// takes out the registered source equal to the one given.
    /// </summary>
    public class XrtdSourceCollection : CollectionBase
    {
        public XrtdSourceCollection()
        {
        }

        public XrtdSource this[int index]
        {
            get { return (XrtdSource)List[index]; }
        }

        public int Add(XrtdSource source)
        {
            return List.Add(source);
        }

        public void Remove(XrtdSource source)
        {
            List.Remove(source);
        }
    }
}
