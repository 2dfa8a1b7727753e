namespace Zenmera.PopStars
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Singleton list of the diamond packs sold for real money, in table order, filled from XML
    /// nodes by Load.
    /// </summary>
    public class StoreConfigs
    {
        /// <summary>
        /// One pack: the billing product id and the diamonds it gives.
        /// </summary>
        public class StoreItemConfig
        {
            public string productId;
            public int diamond;

            public StoreItemConfig(XmlNode node)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "productId")
                    {
                        productId = childNode.InnerXml;
                    }
                    else if (childNode.Name == "diamond")
                    {
                        int.TryParse(childNode.InnerXml, out diamond);
                    }
                }
            }
        }

        private static StoreConfigs instance;
        private List<StoreItemConfig> storeItemConfigs = new List<StoreItemConfig>();

        private StoreConfigs()
        {

        }

        public static StoreConfigs Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StoreConfigs();
                }

                return instance;
            }
        }

        public void Load(XmlNodeList nodes)
        {
            storeItemConfigs.Clear();
            foreach (XmlNode node in nodes)
            {
                storeItemConfigs.Add(new StoreItemConfig(node));
            }
        }

        /// <summary>
        /// Returns the live list.
        /// </summary>
        public List<StoreItemConfig> GetStoreItemConfigs()
        {
            return storeItemConfigs;
        }
    }
}
