/*
 * Converts identifier names between underscore-separated and camel-case styles.
 */
using System;
using System.Text;

namespace WelneVan
{
    public class StringUtils
    {
    #region name to camel name
        public static string CamelName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return string.Empty;
            }

            // Without underscores, only the first character is lowercased: "PlayerName" becomes
            // "playerName".
            if (!name.Contains("_"))
            {
                return name.Substring(0, 1).ToLower() + name.Substring(1);
            }

            StringBuilder result = new StringBuilder();
            string[] camels = name.Split('_');

            // Empty segments from leading, trailing or doubled underscores are skipped. Later
            // segments are capitalised, so "MAX_HP_VALUE" becomes "_maxHpValue", and a name made
            // only of underscores gives an empty string.
            foreach (string camel in camels)
            {
                if (string.IsNullOrEmpty(camel))
                {
                    continue;
                }

                //update thie varibable name start with _
                if (result.Length == 0)
                {
                    result.Append('_');
                    result.Append(camel.ToLower());
                }
                else
                {
                    result.Append(camel.Substring(0, 1).ToUpper());
                    result.Append(camel.Substring(1).ToLower());
                }
            }

            return result.ToString();
        }
        #endregion

        #region name to underscore
        public static string UnderScoreName(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return name;
            }
            StringBuilder result = new StringBuilder();

            for (int i = 0; i < name.Length; i++)
            {
                string temp = name.Substring(i, 1);
                // A '_' is inserted before every character that ToUpper leaves unchanged and that
                // is not a digit, which covers capitals and also symbols. For example, "PlayerHP"
                // gives "_Player_H_P", and the original case is kept.
                if (temp == temp.ToUpper() && !char.IsDigit(temp[0]))
                {
                    result.Append('_');
                }
                result.Append(temp);
            }

            return result.ToString();
        }
        #endregion
    }
}
