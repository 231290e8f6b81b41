/*
 * Decides whether a string counts as absent: null, blank after trimming, or the literal text
 * "null".
 */
using System;

namespace PrileDor.Future.ServerRestapi.Restapi.OKEx
{
    class StringUtil
    {
        public static Boolean isEmpty(String str)
        {
            if (str == null)
            {
                return true;
            }
            else
            {
                // Trim runs first, so " null " and "   " both return true. The "null" match is
                // case-sensitive, so "NULL" returns false.
                String _str = str.Trim();
                if (_str.Length == 0)
                {
                    return true;
                }
                else if (_str.Equals("null"))
                {
                    return true;
                }
                return false;
            }
        }
    }
}
