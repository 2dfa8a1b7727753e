namespace Zenmera.PopStars
{
    public static class StringUtils
    {
        /// <summary>
        /// Puts tokens[i] in place of every "{i}" in the format, e.g. "Level {0}" with "3" gives
        /// "Level 3".
        /// </summary>
        public static string ReplaceToken(string format, params string[] tokens)
        {
            string result = format;
            for (int i = 0; i < tokens.Length; i++)
            {
                result = result.Replace("{" + i + "}", tokens[i]);
            }
            return result;
        }
    }
}
