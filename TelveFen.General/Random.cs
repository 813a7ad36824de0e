using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveFen.General
{
    /// <summary>
    /// Simple random provider.
    /// </summary>
    public static class Random
    {
        /// <summary>
        /// One shared generator; it is not synchronized, so concurrent calls from several threads
        /// need outside locking.
        /// </summary>
        private static System.Random generator = new System.Random();

        /// <summary>
        /// Returns true/false.
        /// </summary>
        /// <returns></returns>
        public static bool Get5050()
        {
            return generator.Next(2) == 1;
        }

        /// <summary>
        /// Returns a random int between min and max inclusive.
        /// </summary>
        /// <param name="min"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        public static int BetweenInclusive(int min, int max)
        {
            // Adds one because Next treats max as exclusive; max equal to int.MaxValue overflows.
            return generator.Next(min, max + 1);
        }

        /// <summary>
        /// Returns true a given percentage of the time.  e.g. passing 50 will return true 50% of the time.
        /// </summary>
        /// <param name="percent"></param>
        /// <returns></returns>
        public static bool PercentChance(float percent)
        {
            // Zero is handled apart because NextDouble can return exactly 0, which would pass the
            // <= test. 25 gives threshold 0.25; 100 or more always returns true.
            if (percent == 0)
                return false;

            double threshold = percent / 100f;

            return generator.NextDouble() <= threshold;
        }

        /// <summary>
        /// Chooses a random element from the given collection.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="coll"></param>
        /// <returns></returns>
        public static T RandomFromCollection<T>(ICollection<T> coll)
        {
            int count = coll.Count;
            if (count == 0)
                throw new ArgumentException("Collection cannot be empty.");

            int which = BetweenInclusive(0, count - 1);
            // ElementAt walks the collection for non-list types, so the cost is linear in the
            // index.
            return coll.ElementAt(which);
        }

        public static string GenerateRandomText(int length)
        {
            
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            const string content = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz., ";
            for (int i = 0; i < length; i++)
            {
                sb.Append(content[BetweenInclusive(0, content.Length - 1)]);
            }
            return sb.ToString();
        }
    }
}
