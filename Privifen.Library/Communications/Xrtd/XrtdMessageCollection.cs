using System.Collections;

namespace Privifen.Library.Communications.Xrtd
{
    /// <summary>
    /// A list of messages, such as the requests an adapter decodes from one block of data.
    /// </summary>
    public class XrtdMessageCollection : CollectionBase
    {
        public XrtdMessageCollection()
        {
        }

        public XrtdMessage this[int index]
        {
            get { return (XrtdMessage)List[index]; }
            set { List[index] = value; }
        }

        public int Add(XrtdMessage message)
        {
            return List.Add(message);
        }
    }
}
