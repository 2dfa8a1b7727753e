namespace Zenmera.PopStars
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// The starting inventory of a new save, item id to count, filled from XML nodes by Load. It is
    /// read when the item storage is built, so it must be loaded before the account.
    /// </summary>
    public class InitiateConfigs
    {
        private static InitiateConfigs instance;

        public Dictionary<int, int> ownItems = new Dictionary<int, int>();

        private InitiateConfigs()
        {

        }

        public static InitiateConfigs Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new InitiateConfigs();
                }

                return instance;
            }
        }

        /// <summary>
        /// One node per item, with itemId and count child elements; a repeated itemId throws on
        /// Add.
        /// </summary>
        public void Load(XmlNodeList nodes)
        {
            ownItems.Clear();
            foreach (XmlNode node in nodes)
            {
                int itemId = 0;
                int count = 0;
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "itemId")
                    {
                        int.TryParse(childNode.InnerXml, out itemId);
                    }
                    else if (childNode.Name == "count")
                    {
                        int.TryParse(childNode.InnerXml, out count);
                    }
                }
                ownItems.Add(itemId, count);
            }
        }
    }
}
