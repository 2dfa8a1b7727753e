namespace Zenmera.PopStars
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Singleton table of story level tutorials keyed by level id, filled from XML nodes by Load.
    /// </summary>
    public class GuideConfigs
    {
        /// <summary>
        /// One tutorial: a sprite name and the localization key of its text.
        /// </summary>
        public class GuideConfig
        {
            public int levelId;
            public string icon;
            public string desId;

            public GuideConfig(XmlNode node)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "levelId")
                    {
                        int.TryParse(childNode.InnerXml, out levelId);
                    }
                    else if (childNode.Name == "icon")
                    {
                        icon = childNode.InnerXml;
                    }
                    else if (childNode.Name == "desId")
                    {
                        desId = childNode.InnerXml;
                    }
                }
            }
        }

        private static GuideConfigs instance;
        private Dictionary<int, GuideConfig> guideConfigs = new Dictionary<int, GuideConfig>();

        private GuideConfigs()
        {

        }

        public static GuideConfigs Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new GuideConfigs();
                }

                return instance;
            }
        }

        public void Load(XmlNodeList nodes)
        {
            guideConfigs.Clear();
            foreach (XmlNode node in nodes)
            {
                GuideConfig guideConfig = new GuideConfig(node);
                guideConfigs.Add(guideConfig.levelId, guideConfig);
            }
        }

        /// <summary>
        /// Returns null for a level without a tutorial.
        /// </summary>
        public GuideConfig GetGuideConfig(int levelId)
        {
            if (guideConfigs.ContainsKey(levelId))
            {
                return guideConfigs[levelId];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Tutorials belong to story levels, whose ids overlap the classic level numbers, so the
        /// classic and step modes never show one. A story level shows its tutorial on its first
        /// play only: the game marks the level as played right after asking.
        /// </summary>
        public bool NeedShowGuide(int levelId, PlayMode mode)
        {
            if (mode == PlayMode.Classic || mode == PlayMode.StepLimited)
            {
                return false;
            }

            return GetGuideConfig(levelId) != null && !AccountManager.Instance.GetStoryLevelHasPlay(levelId);
        }
    }
}
