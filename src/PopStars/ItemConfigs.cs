namespace Zenmera.PopStars
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Singleton table of every item keyed by item id, filled from XML nodes by Load: the in-game
    /// props, the currencies (diamonds 10010, life 10011) and the toys that fire at game start.
    /// </summary>
    public class ItemConfigs
    {
        /// <summary>
        /// Settings for one item; name and desc are localization keys. Any child element not named
        /// below is ignored and leaves its field at the default.
        /// </summary>
        public class ItemConfig
        {
            public int Id;
            public string name;
            public string icon;
            public string desc;
            public int price;
            public ItemType type;
            public int effectType;
            public float effect;

            public ItemConfig(XmlNode node)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "Id")
                    {
                        int.TryParse(childNode.InnerXml, out Id);
                    }
                    else if (childNode.Name == "name")
                    {
                        name = childNode.InnerXml;
                    }
                    else if (childNode.Name == "icon")
                    {
                        icon = childNode.InnerXml;
                    }
                    else if (childNode.Name == "desc")
                    {
                        desc = childNode.InnerXml;
                    }
                    else if (childNode.Name == "price")
                    {
                        int.TryParse(childNode.InnerXml, out price);
                    }
                    else if (childNode.Name == "type")
                    {
                        int itemType = 0;
                        int.TryParse(childNode.InnerXml, out itemType);
                        type = (ItemType)itemType;
                    }
                    else if (childNode.Name == "effectType")
                    {
                        // A PropType value; only toys have one.
                        int.TryParse(childNode.InnerXml, out effectType);
                    }
                    else if (childNode.Name == "effect")
                    {
                        float.TryParse(childNode.InnerXml, out effect);
                    }
                }
            }
        }

        /// <summary>
        /// Stored as plain ints in XML and cast here. Prop is an in-game item, Currency a
        /// diamond or life, Effect a toy.
        /// </summary>
        public enum ItemType
        {
            None,
            Prop,
            Currency,
            Effect,
        }

        private static ItemConfigs instance;
        private Dictionary<int, ItemConfig> itemConfigs = new Dictionary<int, ItemConfig>();

        private ItemConfigs()
        {

        }

        public static ItemConfigs Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ItemConfigs();
                }

                return instance;
            }
        }

        public void Load(XmlNodeList nodes)
        {
            itemConfigs.Clear();
            foreach (XmlNode node in nodes)
            {
                ItemConfig itemConfig = new ItemConfig(node);
                itemConfigs.Add(itemConfig.Id, itemConfig);
            }
        }

        /// <summary>
        /// Returns null for unknown ids; the getters below turn that into 0, empty string or None.
        /// </summary>
        public ItemConfig GetItemConfig(int id)
        {
            if (itemConfigs.ContainsKey(id))
            {
                return itemConfigs[id];
            }
            else
            {
                return null;
            }
        }

        public ItemType GetItemType(int id)
        {
            var config = GetItemConfig(id);
            if (config != null)
            {
                return config.type;
            }

            return ItemType.None;
        }

        /// <summary>
        /// The toys in table order, in a new list.
        /// </summary>
        public List<ItemConfig> GetToyItemConfigs()
        {
            List<ItemConfig> configs = new List<ItemConfig>();
            foreach (var item in itemConfigs)
            {
                if (item.Value.type == ItemType.Effect)
                {
                    configs.Add(item.Value);
                }
            }

            return configs;
        }

        public string GetItemIcon(int id)
        {
            var config = GetItemConfig(id);
            if (config != null)
            {
                return config.icon;
            }

            return string.Empty;
        }

        /// <summary>
        /// Translated on every call, so the text follows the current language.
        /// </summary>
        public string GetItemName(int id)
        {
            var config = GetItemConfig(id);
            if (config != null)
            {
                return Localization.Get(config.name);
            }

            return string.Empty;
        }

        public string GetItemDesc(int id)
        {
            var config = GetItemConfig(id);
            if (config != null)
            {
                return Localization.Get(config.desc);
            }

            return string.Empty;
        }

        /// <summary>
        /// The price in diamonds.
        /// </summary>
        public int GetItemPrice(int id)
        {
            var config = GetItemConfig(id);
            if (config != null)
            {
                return config.price;
            }

            return 0;
        }
    }
}
