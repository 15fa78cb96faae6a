// Stand-in for ArabicSupport: reverses text into right-to-left display order (no letter shaping), Hindu digits on request.
using System;

namespace ArabicSupport
{
    public static class ArabicFixer
    {
        public static string Fix(string str, bool showTashkeel, bool useHinduNumbers)
        {
            if (string.IsNullOrEmpty(str))
            {
                return str;
            }
            char[] chars = str.ToCharArray();
            Array.Reverse(chars);
            if (useHinduNumbers)
            {
                for (int i = 0; i < chars.Length; i++)
                {
                    if (chars[i] >= '0' && chars[i] <= '9')
                    {
                        chars[i] = (char)('\u0660' + (chars[i] - '0'));
                    }
                }
            }
            return new string(chars);
        }
    }
}
