/*
 * Holds the story level table parsed from XML and answers lookups by level id. Load clears the
 * table and builds one StoryLevelConfig per node, keyed by its levelId. Each config reads child
 * elements by name, parses numbers with int.TryParse and keeps text fields as written. The
 * per-field getters fall back to 0, an empty string, null or 1f for an unknown id. Level unlocking
 * follows the preLevel chain: a level opens once the account has stars recorded for its preLevel.
 */
namespace Zenmera.PopStars
{
    using System.Collections.Generic;
    using System.Xml;

    public class StoryLevelConfigs
    {
        /// <summary>
        /// One parsed level. Numeric fields stay 0 and text fields stay null when their element is
        /// absent or, for numbers, not a valid integer.
        /// </summary>
        public class StoryLevelConfig
        {
            public int levelId;
            public int serial;
            public string openIcon;
            public string closeIcon;
            public int type;
            public int preLevel;
            public int costStar;
            public int targetNum;
            /// <summary>
            /// Color goals per star color. Only colors with a positive count are added.
            /// </summary>
            public Dictionary<Star.StarColor, int> targets = new Dictionary<Star.StarColor, int>();
            public int extraTargetType1;
            public int extraTargetType2;
            public int extraTargetType3;
            /// <summary>
            /// Extra goals keyed by the type read from the matching extraTargetTypeN element.
            /// </summary>
            public Dictionary<ExtraTargetType, int> extraTargets = new Dictionary<ExtraTargetType, int>();
            public int timeLimit;
            public int stepLimit;
            public string starBehavior;
            public string troubleMaker;
            public string initialize;
            public string difficultParam;
            public string threeStarParam;
            public string twoStarParam;
            public string firstWinReward;

            /// <summary>
            /// Child elements are matched by name and processed in document order; unknown names
            /// are ignored.
            /// </summary>
            public StoryLevelConfig(XmlNode node)
            {
                foreach (XmlNode childNode in node.ChildNodes)
                {
                    if (childNode.Name == "levelId")
                    {
                        // On a parse failure TryParse writes 0, so a bad levelId keys the level
                        // under 0.
                        int.TryParse(childNode.InnerXml, out levelId);
                    }
                    else if (childNode.Name == "serial")
                    {
                        int.TryParse(childNode.InnerXml, out serial);
                    }
                    else if (childNode.Name == "openIcon")
                    {
                        openIcon = childNode.InnerXml;
                    }
                    else if (childNode.Name == "closeIcon")
                    {
                        closeIcon = childNode.InnerXml;
                    }
                    else if (childNode.Name == "type")
                    {
                        int.TryParse(childNode.InnerXml, out type);
                    }
                    else if (childNode.Name == "preLevel")
                    {
                        int.TryParse(childNode.InnerXml, out preLevel);
                    }
                    else if (childNode.Name == "costStar")
                    {
                        int.TryParse(childNode.InnerXml, out costStar);
                    }
                    else if (childNode.Name == "targetNum")
                    {
                        int.TryParse(childNode.InnerXml, out targetNum);
                    }
                    else if (childNode.Name == "targetRed")
                    {
                        // A zero, negative or unreadable count leaves the color out. A repeated
                        // targetRed element makes Add throw, because the key already exists.
                        int target = 0;
                        int.TryParse(childNode.InnerXml, out target);
                        if (target > 0)
                        {
                            targets.Add(Star.StarColor.Red, target);
                        }
                    }
                    else if (childNode.Name == "targetPurple")
                    {
                        int target = 0;
                        int.TryParse(childNode.InnerXml, out target);
                        if (target > 0)
                        {
                            // The XML name targetPurple maps to the Violet color.
                            targets.Add(Star.StarColor.Violet, target);
                        }
                    }
                    else if (childNode.Name == "targetBlue")
                    {
                        int target = 0;
                        int.TryParse(childNode.InnerXml, out target);
                        if (target > 0)
                        {
                            targets.Add(Star.StarColor.Blue, target);
                        }
                    }
                    else if (childNode.Name == "targetGreen")
                    {
                        int target = 0;
                        int.TryParse(childNode.InnerXml, out target);
                        if (target > 0)
                        {
                            targets.Add(Star.StarColor.Green, target);
                        }
                    }
                    else if (childNode.Name == "targetYellow")
                    {
                        int target = 0;
                        int.TryParse(childNode.InnerXml, out target);
                        if (target > 0)
                        {
                            targets.Add(Star.StarColor.Yellow, target);
                        }
                    }
                    //extra target
                    else if (childNode.Name == "extraTargetType1")
                    {
                        // The type must come before its extraTarget1 element in the XML. Otherwise
                        // the cast at the Add still sees 0, which is ExtraTargetType.None.
                        int.TryParse(childNode.InnerXml, out extraTargetType1);
                    }
                    else if (childNode.Name == "extraTarget1")
                    {
                        int target = 0;
                        int.TryParse(childNode.InnerXml, out target);
                        if (target > 0)
                        {
                            // The integer is cast to the enum without a range check. Two extra
                            // targets with the same type make Add throw.
                            extraTargets.Add((ExtraTargetType)extraTargetType1, target);
                        }
                    }
                    else if (childNode.Name == "extraTargetType2")
                    {
                        int.TryParse(childNode.InnerXml, out extraTargetType2);
                    }
                    else if (childNode.Name == "extraTarget2")
                    {
                        int target = 0;
                        int.TryParse(childNode.InnerXml, out target);
                        if (target > 0)
                        {
                            extraTargets.Add((ExtraTargetType)extraTargetType2, target);
                        }
                    }
                    else if (childNode.Name == "extraTargetType3")
                    {
                        int.TryParse(childNode.InnerXml, out extraTargetType3);
                    }
                    else if (childNode.Name == "extraTarget3")
                    {
                        int target = 0;
                        int.TryParse(childNode.InnerXml, out target);
                        if (target > 0)
                        {
                            extraTargets.Add((ExtraTargetType)extraTargetType3, target);
                        }
                    }
                    else if (childNode.Name == "timeLimit")
                    {
                        int.TryParse(childNode.InnerXml, out timeLimit);
                    }
                    else if (childNode.Name == "stepLimit")
                    {
                        int.TryParse(childNode.InnerXml, out stepLimit);
                    }
                    else if (childNode.Name == "starBehavior")
                    {
                        starBehavior = childNode.InnerXml;
                    }
                    else if (childNode.Name == "troubleMaker")
                    {
                        troubleMaker = childNode.InnerXml;
                    }
                    else if (childNode.Name == "initialize")
                    {
                        initialize = childNode.InnerXml;
                    }
                    else if (childNode.Name == "difficultParam")
                    {
                        difficultParam = childNode.InnerXml;
                    }
                    else if (childNode.Name == "threeStarParam")
                    {
                        threeStarParam = childNode.InnerXml;
                    }
                    else if (childNode.Name == "twoStarParam")
                    {
                        twoStarParam = childNode.InnerXml;
                    }
                    else if (childNode.Name == "firstWinReward")
                    {
                        firstWinReward = childNode.InnerXml;
                    }
                }
            }
        }

        /// <summary>
        /// Kinds of extra goals, numbered from 0 in declaration order to match the integers in the
        /// XML.
        /// </summary>
        public enum ExtraTargetType
        {
            None,
            Ice,
            Rock,
            Poision,
        }

        /// <summary>
        /// Lazily created on first access through Instance.
        /// </summary>
        private static StoryLevelConfigs instance;
        private Dictionary<int, StoryLevelConfig> levelConfigs = new Dictionary<int, StoryLevelConfig>();

        /// <summary>
        /// Private so that the only instance is the one Instance creates.
        /// </summary>
        private StoryLevelConfigs()
        {

        }

        public static StoryLevelConfigs Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new StoryLevelConfigs();
                }

                return instance;
            }
        }

        public void Load(XmlNodeList nodes)
        {
            // A reload replaces the previous table. If Add throws on a repeated levelId, the nodes
            // read before it stay loaded.
            levelConfigs.Clear();
            foreach (XmlNode node in nodes)
            {
                StoryLevelConfig levelConfig = new StoryLevelConfig(node);
                // Two nodes with the same levelId make Add throw.
                levelConfigs.Add(levelConfig.levelId, levelConfig);
            }
        }

        /// <summary>
        /// Returns null for an id that was never loaded. Every getter below goes through this
        /// lookup.
        /// </summary>
        public StoryLevelConfig GetStoryLevelConfig(int levelId)
        {
            if (levelConfigs.ContainsKey(levelId))
            {
                return levelConfigs[levelId];
            }
            else
            {
                return null;
            }
        }

        public int GetSerial(int levelId)
        {
            // Unknown levels give serial 0.
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.serial;
            }

            return 0;
        }

        public int GetPreLevel(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.preLevel;
            }

            return 0;
        }

        /// <summary>
        /// Unknown levels give an empty string, but a known level without openIcon gives null.
        /// </summary>
        public string GetOpenIcon(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.openIcon;
            }

            return string.Empty;
        }

        public string GetCloseIcon(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.closeIcon;
            }

            return string.Empty;
        }

        /// <summary>
        /// Reads targetNum as written. It is not computed from the targets dictionary.
        /// </summary>
        public int GetTargetCount(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.targetNum;
            }

            return 0;
        }

        /// <summary>
        /// Returns the same field as GetStarCost.
        /// </summary>
        public int GetCostStar(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.costStar;
            }

            return 0;
        }

        /// <summary>
        /// Returns the dictionary stored in the config itself, so a caller that changes it changes
        /// the loaded level. Unknown levels give null.
        /// </summary>
        public Dictionary<Star.StarColor, int> GetStarColorTargets(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.targets;
            }

            return null;
        }

        /// <summary>
        /// Same rule as GetStarColorTargets, for the extra goals.
        /// </summary>
        public Dictionary<ExtraTargetType, int> GetExtraTargets(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.extraTargets;
            }

            return null;
        }

        /// <summary>
        /// Only Ice and Rock have icons. None, Poision and any other value give an empty string.
        /// </summary>
        public string GetExtraTargetIcon(ExtraTargetType type)
        {
            switch (type)
            {
                case ExtraTargetType.None:
                    return string.Empty;
                case ExtraTargetType.Ice:
                    return "ice_2";
                case ExtraTargetType.Rock:
                    return "star_rock_2";
                default:
                    return string.Empty;
            }
        }

        public int GetTimeLimit(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.timeLimit;
            }

            return 0;
        }

        /// <summary>
        /// Unknown levels give an empty string, but a known level without the element gives null.
        /// </summary>
        public string GetStarBehavior(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.starBehavior;
            }

            return string.Empty;
        }

        public string GetTroubleMaker(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.troubleMaker;
            }

            return string.Empty;
        }

        /// <summary>
        /// Only a positive limit counts. Zero, an unparsed value or an unknown level means no time
        /// limit.
        /// </summary>
        public bool HasTimeLimit(int levelId)
        {
            return GetTimeLimit(levelId) > 0;
        }

        public int GetStepLimit(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.stepLimit;
            }

            return 0;
        }

        /// <summary>
        /// Positive stepLimit only. Example: stepLimit 25 returns true, and 0 returns false.
        /// </summary>
        public bool HasStepLimit(int levelId)
        {
            return GetStepLimit(levelId) > 0;
        }

        public int GetStarCost(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return config.costStar;
            }

            return 0;
        }

        /// <summary>
        /// A level counts as cleared when the account has more than 0 stars recorded for it.
        /// </summary>
        public bool IsClear(int levelId)
        {
            return AccountManager.Instance.GetStoryLevelStars(levelId) > 0;
        }

        public bool IsOpen(int levelId)
        {
            // Ids of 1 or less are open without a lookup. Any higher id needs a loaded config
            // whose preLevel is cleared. Example: level 5 with preLevel 4 opens once level 4 has
            // at least one star.
            if (levelId > 1)
            {
                var config = GetStoryLevelConfig(levelId);
                if (config != null)
                {
                    var preLevelId = config.preLevel;
                    return IsClear(preLevelId);
                }
                // A higher id that is not in the table stays closed.
                return false;
            }
            return true;
        }

        /// <summary>
        /// firstWinReward is read as "id,count", split on commas; returns null for an unknown level
        /// or a missing or empty string.
        /// </summary>
        public string[] GetRewardString(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                // The element text is used exactly as written, so spaces around the comma remain
                // part of each field.
                var reward = config.firstWinReward;
                // A level whose XML has no firstWinReward element leaves the field null.
                if (!string.IsNullOrEmpty(reward))
                {
                    return reward.Split(",".ToCharArray());
                }
            }

            return null;
        }

        /// <summary>
        /// Expects a level that has a reward string and takes its first field. Example: "3,50"
        /// gives 3.
        /// </summary>
        public int GetRewardId(int levelId)
        {
            var rewardStrs = GetRewardString(levelId);
            var idStr = rewardStrs[0];
            return int.Parse(idStr);
        }

        /// <summary>
        /// Second field of the same string. Example: "3,50" gives 50. int.Parse throws if the field
        /// is not a whole number.
        /// </summary>
        public int GetRewardCount(int levelId)
        {
            var rewardStrs = GetRewardString(levelId);
            var countStr = rewardStrs[1];
            return int.Parse(countStr);
        }

        /// <summary>
        /// Unknown levels give 1f. For a known level, float.Parse uses the current culture's number
        /// format and throws if threeStarParam is missing or unreadable.
        /// </summary>
        public float GetThreeStarCoefficient(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return float.Parse(config.threeStarParam);
            }

            return 1f;
        }

        /// <summary>
        /// Same parsing and fallback as GetThreeStarCoefficient, for twoStarParam.
        /// </summary>
        public float GetTwoStarCoefficient(int levelId)
        {
            var config = GetStoryLevelConfig(levelId);
            if (config != null)
            {
                return float.Parse(config.twoStarParam);
            }

            return 1f;
        }

        /// <summary>
        /// Finds a level whose preLevel equals the given id and returns the first match in
        /// dictionary enumeration order, or 0 if none matches. Levels without a preLevel element
        /// hold 0, so an input of 0 can match them.
        /// </summary>
        public int GetNextLevelId(int levelId)
        {
            foreach (var item in levelConfigs)
            {
                if (item.Value.preLevel == levelId)
                {
                    return item.Key;
                }
            }

            return 0;
        }

        /// <summary>
        /// Boss levels are identified by id alone: any id of 1000 or more, whether or not it is
        /// loaded.
        /// </summary>
        public bool IsBossLevel(int levelId)
        {
            return levelId >= 1000;
        }
    }
}
