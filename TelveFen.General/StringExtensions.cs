/*
 * Case-insensitive string checks, plus an extension wrapper around Strings.SmartSplit. The prefix
 * and containment tests use ordinal comparison and reject a null key. The equality test goes
 * through culture-sensitive string.Compare and accepts nulls.
 */
using System;

namespace TelveFen.General
{
    public static class StringExtensions
    {
        public static bool JXStartsWithIgnoreCase(this string source, string key)
        {
            if (key == null)
                throw new ArgumentNullException("key cannot be null.");

            // An empty key is found at index 0, so every source string starts with it and contains
            // it.
            return source.IndexOf(key, StringComparison.OrdinalIgnoreCase) == 0;
        }

        public static bool JXContainsIgnoreCase(this string source, string key)
        {
            if (key == null)
                throw new ArgumentNullException("key cannot be null.");

            return source.IndexOf(key, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool JXEqualsIgnoreCase(this string source, string key)
        {
            return string.Compare(source, key, ignoreCase: true) == 0;
        }

        public static string[] JXSmartSplit(this string input, char delimiter, char escapeChar, bool removeEmpty)
        {
            return TelveFen.General.Strings.SmartSplit(input, delimiter, escapeChar, removeEmpty);
        }
    }
}
