namespace Zenmera.PopStars
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Singleton table of tuning values keyed by name, filled from XML nodes by Load.
    /// </summary>
    public class ParamsConfigs
    {
        /// <summary>
        /// One value; descId is the localization key of the text shown with it, when it has one.
        /// </summary>
        public class ParamsConfig
        {
            public string key;
            public string descId;
            public float value;

            public ParamsConfig(XmlNode node)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "key")
                    {
                        key = childNode.InnerXml;
                    }
                    else if (childNode.Name == "descId")
                    {
                        descId = childNode.InnerXml;
                    }
                    else if (childNode.Name == "value")
                    {
                        float.TryParse(childNode.InnerXml, out value);
                    }
                }
            }
        }

        private static ParamsConfigs instance;
        private Dictionary<string, ParamsConfig> paramsConfigs = new Dictionary<string, ParamsConfig>();

        private ParamsConfigs()
        {

        }

        public static ParamsConfigs Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ParamsConfigs();
                }

                return instance;
            }
        }

        public void Load(XmlNodeList nodes)
        {
            paramsConfigs.Clear();
            foreach (XmlNode node in nodes)
            {
                ParamsConfig paramsConfig = new ParamsConfig(node);
                paramsConfigs.Add(paramsConfig.key, paramsConfig);
            }
        }

        /// <summary>
        /// Returns null for an unknown key.
        /// </summary>
        public ParamsConfig GetParamConfig(string key)
        {
            if (paramsConfigs.ContainsKey(key))
            {
                return paramsConfigs[key];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// The value truncated to an int; 0 for an unknown key.
        /// </summary>
        public int GetParamValue(string key)
        {
            var config = GetParamConfig(key);
            if (config != null)
            {
                return (int)config.value;
            }

            return 0;
        }
    }
}
