/*
 * Finds the sentence or the word around a character position in plain text by scanning backward
 * and forward from that position for separator characters. GetCursorSentence uses GetCursorWord
 * and IsNumberPoint so that a period inside a number or after a listed abbreviation does not end a
 * sentence. IsInStrArray does every one-character comparison, and DefaultWordSeps (space, tab,
 * newline, carriage return) marks word boundaries and leading whitespace.
 */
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

        /// <summary>
        /// Returns the sentence containing cursorPos, including its closing separator and without
        /// leading whitespace. cursorPos is then moved to the sentence end, so repeated calls walk
        /// through the text. Example: text "Hi. Go now.", cursor 5, separators ".": start 3, end
        /// 11, leading space skipped, result "Go now.", cursorPos becomes 11.
        /// </summary>
        public static string GetCursorSentence(ref long cursorPos, string text, string[] omitList, string[] senSeps)
        {
            int length;
            long sentenceEnd;
            // cursorPos may equal text.Length, meaning after the last character. Both scans handle
            // that position without reading past the end.
            if (cursorPos > text.Length | cursorPos < 0L)
            {
                throw new ArgumentOutOfRangeException("pos");
            }
            length = text.Length;
            var sentenceStart = 0L;
            sentenceEnd = length;
            int pos = (int)cursorPos;
            // Walks left, testing the character just before pos. A separator at pos-1 makes pos
            // the sentence start, and reaching 0 means the sentence starts the text.
            while (pos >= 0)
            {
                if (pos == 0)
                {
                    sentenceStart = 0L;
                    break;
                }
                if (IsInStrArray(text.Substring(pos - 1, 1), senSeps))
                {
                    string separator = text.Substring(pos - 1, 1);
                    // Only a period gets the special checks. Any other separator in senSeps always
                    // ends the sentence.
                    if (Operators.CompareString(separator, ".", false) == 0)
                    {
                        if (IsNumberPoint(pos - 1, text))
                        {
                            pos--;
                            continue;
                        }
                        // The word checked includes the period itself, because GetCursorWord stops
                        // only at whitespace. For "Mr. Smith", the word is "Mr.", so omitList
                        // entries need their period.
                        if (IsInStrArray(GetCursorWord(pos - 1, text, DefaultWordSeps), omitList))
                        {
                            pos--;
                            continue;
                        }
                    }
                    sentenceStart = pos;
                    break;
                }
                pos--;
            }

            // Walks right from the cursor itself, so a separator right under the cursor ends the
            // sentence there. Running out of text makes the end the text length.
            for (pos = (int)cursorPos; pos <= length; pos++)
            {
                if (pos == length)
                {
                    sentenceEnd = length;
                    break;
                }
                if (IsInStrArray(text.Substring(pos, 1), senSeps))
                {
                    string separator = text.Substring(pos, 1);
                    if (Operators.CompareString(separator, ".", false) == 0)
                    {
                        if (IsNumberPoint(pos, text))
                        {
                            continue;
                        }
                        if (IsInStrArray(GetCursorWord(pos, text, DefaultWordSeps), omitList))
                        {
                            continue;
                        }
                    }
                    // The end is exclusive and placed after the separator, so the period belongs
                    // to the returned sentence.
                    sentenceEnd = pos + 1;
                    break;
                }
            }
            // Moves the start past leading whitespace. If only whitespace lies between start and
            // end, the start meets the end and null is returned.
            for (pos = (int)sentenceStart; pos <= sentenceEnd; pos++)
            {
                if (pos < length)
                {
                    if (!IsInStrArray(text.Substring(pos, 1), DefaultWordSeps))
                    {
                        sentenceStart = pos;
                        break;
                    }
                    sentenceStart = pos + 1;
                }
            }
            cursorPos = sentenceEnd;
            if (sentenceStart >= sentenceEnd)
            {
                return null;
            }
            return text.Substring((int)sentenceStart, (int)(sentenceEnd - sentenceStart));
        }

        /// <summary>
        /// True only for a character with a digit on both sides, as in "3.5" at position 1. The
        /// first and last positions and texts of two or fewer characters never count.
        /// </summary>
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

        /// <summary>
        /// Compares with VB binary string comparison, so matching is exact and case-sensitive. An
        /// empty list gives false.
        /// </summary>
        public static bool IsInStrArray(string item, string[] list)
        {
            foreach (string entry in list)
            {
                if (Operators.CompareString(item, entry, false) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the text between the nearest separators on each side of cursorPos. It returns ""
        /// when the cursor sits on a separator that also follows a separator or the start of the
        /// text, because the start and end then meet.
        /// </summary>
        public static string GetCursorWord(long cursorPos, string text, string[] sepList)
        {
            int pos;
            int wordStart = 0;
            int wordEnd = 0;
            for (pos = (int)cursorPos; pos >= 0; pos--)
            {
                if (pos == 0)
                {
                    wordStart = 0;
                    break;
                }
                if (IsInStrArray(text.Substring(pos - 1, 1), sepList))
                {
                    wordStart = pos;
                    break;
                }
            }
            int length = text.Length;
            for (pos = (int)cursorPos; pos <= length; pos++)
            {
                if (pos == text.Length)
                {
                    wordEnd = text.Length;
                    break;
                }
                if (IsInStrArray(text.Substring(pos, 1), sepList))
                {
                    wordEnd = pos;
                    break;
                }
            }
            if (wordStart < wordEnd)
            {
                return text.Substring(wordStart, wordEnd - wordStart);
            }
            return "";
        }

        // Fields
        private static string[] DefaultWordSeps = new string[] { " ", "\t", "\n", "\r" };
    }
}
