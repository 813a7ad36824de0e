/*
 * String helpers for joining list items with ", " and for splitting on a delimiter while honouring
 * an escape character. SmartSplit walks the input once. It copies ordinary text in chunks up to
 * the next delimiter or escape character and builds each field in a reused StringBuilder.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TelveFen.General
{
    /// <summary>
    /// Miscellaneous string extension methods and extension-like methods.
    /// </summary>
    public class Strings
    {
        public static string GetCommaDelimitedStringFromList<T>(IList<T> lst)
        {
            StringBuilder sb = new StringBuilder();
            // The separator goes only between items, so an empty list gives "" and a single item
            // gets no comma.
            for (var i = 0; i < lst.Count; i++)
            {
                sb.Append(lst[i].ToString());
                if (i < lst.Count - 1)
                    sb.Append(", ");
            }
            return sb.ToString();
        }

        /// <summary>
        /// Split a string but pay attention to certain escape characters if they appear.
        /// </summary>
        /// <param name="input"></param>
        /// <param name="delimiter"></param>
        /// <param name="escapeChar"></param>
        /// <param name="removeEmpty"></param>
        /// <returns></returns>
        public static string[] SmartSplit(string input, char delimiter, char escapeChar, bool removeEmpty)
        {
            // Null input gives an empty array. An empty string gives one empty field unless
            // removeEmpty is set.
            if (input == null)
            {
                return new string[0];
            }

            char[] specialCharacters = new[] { delimiter, escapeChar };

            List<string> resultList = new List<string>();
            var sb = new StringBuilder();

            for (int i = 0; i < input.Length; i++)
            {
                char current = input[i];
                // Only the escape character itself or the delimiter may follow an escape, and that
                // next character is taken literally and skipped. For example, with ',' and '\\',
                // "a\\,b,c" yields "a,b" and "c".
                if (current.Equals(escapeChar))
                {
                    if (i >= input.Length - 1)
                    {
                        throw new ArgumentException(
                            "Uncompleted escape sequence has been encountered at the end of the input");
                    }

                    char next = input[i + 1];
                    if (next != escapeChar && next != delimiter)
                    {
                        throw new ArgumentException("Unknown escape sequence has been encountered: " + current + next);
                    }

                    sb.Append(next);
                    i++;
                }
                else if (current.Equals(delimiter))
                {
                    // With removeEmpty, a delimiter that closes an empty field adds nothing, so
                    // ",,a" gives just "a"; without it, the result is "", "" and "a".
                    if (!removeEmpty || sb.Length > 0)
                    {
                        resultList.Add(sb.ToString());
                        sb.Length = 0;
                    }
                }
                else
                {
                    // Each chunk runs up to the next delimiter or escape character. Setting i one
                    // position before it lets the loop's increment land on that special character
                    // next.
                    int nextSpecialCharIndex = input.IndexOfAny(specialCharacters, i);
                    if (nextSpecialCharIndex < 0)
                    {
                        sb.Append(current);
                    }
                    else
                    {
                        sb.Append(input.Substring(i, nextSpecialCharIndex - i));
                        i = nextSpecialCharIndex - 1;
                    }
                }
            }

            // The last field has no closing delimiter, so it is added after the loop. A trailing
            // delimiter therefore yields a final empty field unless removeEmpty is set.
            if (!removeEmpty || sb.Length > 0)
            {
                resultList.Add(sb.ToString());
            }

            return resultList.ToArray();
        }


    }
}
