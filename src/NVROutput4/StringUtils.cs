using Microsoft.VisualBasic;
using System;
using Microsoft.VisualBasic.CompilerServices;

namespace NVROutput4
{
    public class StringUtils
    {
        public StringUtils()
        {
        }

        public static string GetCursorSentence(ref long cursorPos, string text, string[] omitList, string[] senSeps)
        {
            int length;
            long num4;
            if (cursorPos > text.Length | cursorPos < 0L)
            {
                throw new ArgumentOutOfRangeException("pos");
            }
            length = text.Length;
            var num3 = 0L;
            num4 = length;
            int numval = (int)cursorPos;
            while (numval >= 0)
            {
                if (numval == 0)
                {
                    num3 = 0L;
                    break;
                }
                if (IsInStrArray(text.Substring(numval - 1, 1), senSeps))
                {
                    string item = text.Substring(numval - 1, 1);
                    if (Operators.CompareString(item, ".", false) == 0)
                    {
                        if (IsNumberPoint((int)Math.Round((double)(numval - 1)), text))
                        {
                            numval--;
                            continue;
                        }
                        if (IsInStrArray(GetCursorWord((long)(numval - 1), text, DefaultWordSeps), omitList))
                        {
                            numval--;
                            continue;
                        }
                    }
                    num3 = numval;
                    break;
                }
                numval--;
            }

            int num2 = length;
            for (numval = (int)cursorPos; numval <= num2; numval++)
            {
                if (numval == length)
                {
                    num4 = length;
                    break;
                }
                if (IsInStrArray(text.Substring(numval, 1), senSeps))
                {
                    string str2 = text.Substring(numval, 1);
                    if (Operators.CompareString(str2, ".", false) == 0)
                    {
                        if (IsNumberPoint((int)Math.Round((double)numval), text))
                        {
                            continue;
                        }
                        if (IsInStrArray(GetCursorWord((long)numval, text, DefaultWordSeps), omitList))
                        {
                            continue;
                        }
                    }
                    num4 = numval + 1;
                    break;
                }
            }
            for (numval = (int)num3; numval <= ((double)num4); numval++)
            {
                if (numval < length)
                {
                    if (!IsInStrArray(text.Substring(numval, 1), DefaultWordSeps))
                    {
                        num3 = numval;
                        break;
                    }
                    num3 = numval + 1;
                }
            }
            cursorPos = num4;
            if (num3 >= ((double)num4))
            {
                return null;
            }
            return text.Substring((int)Math.Round((double)num3), (int)Math.Round((double)(num4 - num3)));
        }

        private static bool IsNumberPoint(int pos, string text)
        {
            if (((pos > 0) & (pos < (text.Length - 1))) & (text.Length > 2))
            {
                if (Conversions.ToBoolean(Operators.AndObject(Versioned.IsNumeric(text.Substring(pos - 1, 1)), Versioned.IsNumeric(text.Substring(pos + 1, 1)))))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsInStrArray(string item, string[] list)
        {
            foreach (string str2 in list)
            {
                if (Operators.CompareString(item, str2, false) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public static string GetCursorWord(long cursorPos, string text, string[] sepList)
        {
            int num;
            int num2 = 0;
            int num3 = 0;
            for (num = (int)Math.Round((double)cursorPos); num >= 0; num += -1)
            {
                if (num == 0)
                {
                    num2 = 0;
                    break;
                }
                if (IsInStrArray(text.Substring(num - 1, 1), sepList))
                {
                    num2 = (int)Math.Round((double)num);
                    break;
                }
            }
            int length = text.Length;
            for (num = (int)Math.Round((double)cursorPos); num <= length; num++)
            {
                if (num == text.Length)
                {
                    num3 = text.Length;
                    break;
                }
                if (IsInStrArray(text.Substring(num, 1), sepList))
                {
                    num3 = num;
                    break;
                }
            }
            if (num2 < num3)
            {
                return text.Substring(num2, num3 - num2);
            }
            return "";
        }

        // Fields
        private static string[] DefaultWordSeps = new string[] { " ", "\t", "\n", "\r" };
    }
}
