/*
 * Holds the daily login reward table as one shared instance, created on the first access to
 * Instance. Load replaces the rows with one DailyRewardConfig per XML node, each parsed from its
 * day, itemId and num child elements. The lookups scan the rows in load order for the first whose
 * day matches. An absent day gives 0 for both item id and count, the same as a row holding zeros.
 */
namespace Zenmera.PopStars
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Singleton list of the login rewards, one row per day in table order, filled from XML nodes
    /// by Load.
    /// </summary>
    public class DailyRewardConfigs
    {
        /// <summary>
        /// The reward for one day: num of the item itemId.
        /// </summary>
        public class DailyRewardConfig
        {
            public int day;
            public int itemId;
            public int num;

            /// <summary>
            /// Other child names are ignored. A missing or non-numeric value leaves the field at 0,
            /// since TryParse writes 0 on failure, and a repeated child overwrites the earlier one.
            /// Example: &lt;day&gt;3&lt;/day&gt;&lt;num&gt;x&lt;/num&gt; gives day 3, itemId 0, num
            /// 0.
            /// </summary>
            public DailyRewardConfig(XmlNode node)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "day")
                    {
                        int.TryParse(childNode.InnerXml, out day);
                    }
                    else if (childNode.Name == "itemId")
                    {
                        int.TryParse(childNode.InnerXml, out itemId);
                    }
                    else if (childNode.Name == "num")
                    {
                        int.TryParse(childNode.InnerXml, out num);
                    }
                }
            }
        }

        private static DailyRewardConfigs instance;
        /// <summary>
        /// Kept in Load order, which decides which row wins when two rows share a day.
        /// </summary>
        private List<DailyRewardConfig> dailyRewardConfigs = new List<DailyRewardConfig>();

        private DailyRewardConfigs()
        {

        }

        public static DailyRewardConfigs Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new DailyRewardConfigs();
                }

                return instance;
            }
        }

        public void Load(XmlNodeList nodes)
        {
            // Cleared first, so a second Load replaces the table instead of appending to it.
            dailyRewardConfigs.Clear();
            foreach (XmlNode node in nodes)
            {
                dailyRewardConfigs.Add(new DailyRewardConfig(node));
            }
        }

        /// <summary>
        /// Returns the live list.
        /// </summary>
        public List<DailyRewardConfig> GetDailyRewardConfigs()
        {
            return dailyRewardConfigs;
        }

        /// <summary>
        /// The first row for that day; null when there is none.
        /// </summary>
        private DailyRewardConfig GetDailyRewardConfig(int day)
        {
            foreach (DailyRewardConfig config in dailyRewardConfigs)
            {
                if (config.day == day)
                {
                    return config;
                }
            }

            return null;
        }

        public int GetDailyRewardId(int day)
        {
            var config = GetDailyRewardConfig(day);
            if (config != null)
            {
                return config.itemId;
            }

            return 0;
        }

        public int GetDailyRewardNum(int day)
        {
            var config = GetDailyRewardConfig(day);
            if (config != null)
            {
                return config.num;
            }

            return 0;
        }
    }
}
