namespace Zenmera.PopStars
{
    using System.Xml;

    /// <summary>
    /// The one step-mode setup. Load takes the setting elements themselves (the children of the
    /// XML root), not rows.
    /// </summary>
    public class StepLimitLevelConfigs
    {
        private static StepLimitLevelConfigs instance;

        public string initialize;
        public string difficultParam;
        public int limitStep;
        public int cost;
        private string rewardDiamond;

        private StepLimitLevelConfigs()
        {

        }

        public static StepLimitLevelConfigs Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StepLimitLevelConfigs();
                }

                return instance;
            }
        }

        public void Load(XmlNodeList nodes)
        {
            foreach (XmlNode node in nodes)
            {
                if (node.Name == "initialize")
                {
                    initialize = node.InnerXml;
                }
                else if (node.Name == "difficultParam")
                {
                    difficultParam = node.InnerXml;
                }
                else if (node.Name == "limitStep")
                {
                    int.TryParse(node.InnerXml, out limitStep);
                }
                else if (node.Name == "cost")
                {
                    int.TryParse(node.InnerXml, out cost);
                }
                else if (node.Name == "rewardDiamond")
                {
                    rewardDiamond = node.InnerXml;
                }
            }
        }

        /// <summary>
        /// rewardDiamond is "minScore,diamond;..." with rising scores; the last band the score
        /// reaches decides, and a score below the first band earns 0.
        /// </summary>
        public int GetRewardDiamond(int score)
        {
            int diamond = 0;
            foreach (string band in rewardDiamond.Split(';'))
            {
                string[] infos = band.Split(',');
                if (score >= int.Parse(infos[0]))
                {
                    diamond = int.Parse(infos[1]);
                }
            }

            return diamond;
        }
    }
}
