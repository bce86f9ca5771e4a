using System.Collections.Generic;

namespace SoldaTec
{
    /// <summary>
    /// UtilsTools' table helpers, called on the cell's string.
    /// </summary>
    public static class StringExtensions
    {
        public static List<string> GetDatasFromSign(this string str, string sign)
        {
            return UtilsTools.GetDatasFromSign(str, sign);
        }

        public static T ReturnEnumType<T>(this string str)
        {
            return UtilsTools.ReturnEnumType<T>(str);
        }
    }
}
