namespace Zenmera.PopStars
{
    using System.Collections.Generic;
    using System.Xml;

    /// <summary>
    /// Singleton table of classic levels keyed by level number, filled from XML nodes by Load. The
    /// rows must be levels 1 to N with no gap, N at least 2.
    /// </summary>
    public class ClassicLevelConfigs
    {
        /// <summary>
        /// One classic level: number is the target score, counted over the whole run since the
        /// score carries over between levels, and initialize the board text for StarMatrixParser
        /// (empty gives a random board).
        /// </summary>
        public class ClassicLevelConfig
        {
            public int level;
            public int number;
            public string initialize;

            public ClassicLevelConfig(XmlNode node)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "level")
                    {
                        int.TryParse(childNode.InnerXml, out level);
                    }
                    else if (childNode.Name == "number")
                    {
                        int.TryParse(childNode.InnerXml, out number);
                    }
                    else if (childNode.Name == "initialize")
                    {
                        initialize = childNode.InnerXml;
                    }
                }
            }

            public ClassicLevelConfig(int level, int number, string initialize)
            {
                this.level = level;
                this.number = number;
                this.initialize = initialize;
            }
        }

        private static ClassicLevelConfigs instance;
        private Dictionary<int, ClassicLevelConfig> levelConfigs = new Dictionary<int, ClassicLevelConfig>();

        private ClassicLevelConfigs()
        {

        }

        public static ClassicLevelConfigs Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new ClassicLevelConfigs();
                }

                return instance;
            }
        }

        public void Load(XmlNodeList nodes)
        {
            levelConfigs.Clear();
            foreach (XmlNode node in nodes)
            {
                ClassicLevelConfig levelConfig = new ClassicLevelConfig(node);
                levelConfigs.Add(levelConfig.level, levelConfig);
            }
        }

        /// <summary>
        /// Classic play never runs out of levels: past the last row the board text of the last row
        /// is kept and the target keeps growing by the step between the last two rows, e.g. rows
        /// ending 7000, 9000 give 11000 for the next level.
        /// </summary>
        public ClassicLevelConfig Get(int level)
        {
            if (levelConfigs.ContainsKey(level))
            {
                return levelConfigs[level];
            }

            int lastLevel = levelConfigs.Count;
            ClassicLevelConfig last = levelConfigs[lastLevel];
            int step = last.number - levelConfigs[lastLevel - 1].number;
            return new ClassicLevelConfig(level, last.number + (level - lastLevel) * step, last.initialize);
        }
    }
}
