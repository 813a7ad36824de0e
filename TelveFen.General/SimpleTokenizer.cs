/*
 * Splits text into tokens on a configurable list of string delimiters and drops empty pieces.
 * ProcessStringListForgiving is a ready-made setup that accepts lists separated by any mix of
 * whitespace, semicolons and commas, e.g. "a, b;c\nd" gives a, b, c and d.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TelveFen.General
{
    public class SimpleTokenizer
    {
        private List<string> _delimiters;
        public SimpleTokenizer()
        {
            _delimiters = new List<string>();
        }
        public void AddWhitespaceDelimiters()
        {
            _delimiters.Add("\r");
            _delimiters.Add("\n");
            _delimiters.Add(" ");
            _delimiters.Add("\t");
        }
        public void AddDelimiter(string delimiter)
        {
            _delimiters.Add(delimiter);
        }
        public List<string> Tokenize(string original)
        {
            // RemoveEmptyEntries means runs of adjacent delimiters produce no blank tokens. If no
            // delimiters were added, String.Split falls back to splitting on whitespace.
            return original.Split(_delimiters.ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
        }
        public static IList<string> ProcessStringListForgiving(string original)
        {
            SimpleTokenizer tokenizer = new SimpleTokenizer();
            tokenizer.AddWhitespaceDelimiters();
            tokenizer.AddDelimiter(";");
            tokenizer.AddDelimiter(",");
            return tokenizer.Tokenize(original);
        }
    }
}
