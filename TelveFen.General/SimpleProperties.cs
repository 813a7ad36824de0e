/*
 * In-memory string key/value store, saved as plain text with one "key:value" line per entry.
 * Colons inside keys or values are escaped as "\:" on save. Loading trims each line and skips
 * blank lines and lines starting with "#". Later lines overwrite earlier keys, so AddFromFile can
 * overlay a file onto defaults already set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace TelveFen.General
{
    public class SimpleProperties
    {
        Dictionary<string, string> _properties = new Dictionary<string, string>();

        /// <summary>
        /// Missing keys read as null instead of throwing; setting a key adds or replaces it.
        /// </summary>
        public string this[string key]
        {
            get
            {
                string value;
                if (_properties.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
            set
            {
                _properties[key] = value;
            }
        }

        public void SaveToFile(string path)
        {
            StringBuilder sb = new StringBuilder();

            foreach (string key in _properties.Keys)
            {
                string value = _properties[key];
                if (value != null)
                    value = value.Replace(":", "\\:");
                // A null value is written as nothing after the colon, so it reads back as an empty
                // string.
                sb.AppendLine(key.Replace(":", "\\:") + ":" + value);
            }
            File.WriteAllText(path, sb.ToString());
        }
        /// <summary>
        /// Returns null rather than an empty store when the file does not exist.
        /// </summary>
        public static SimpleProperties LoadFromFile(string path)
        {
            SimpleProperties result = new SimpleProperties();
            if (!File.Exists(path))
                return null;

            result.AddFromFile(path);
            return result;
        }

        public void AddFromFile(string path)
        {
            // A missing file is ignored, and the current entries stay unchanged.
            if (File.Exists(path))
            {
                var arr = File.ReadAllLines(path);
                int index = 0;
                foreach (var line in arr)
                {
                    ParseLine(line, index);
                    index++;
                }
            }
        }

        private void ParseLine(string line, int index)
        {
            line = line.Trim();
            line = line.Replace("\\:", "\b");
            // The comment check runs after trimming, so an indented "#" line is also skipped.
            if (line.StartsWith("#"))
                return;
            if (line == string.Empty)
                return;
            string[] columns = line.Split(':');
            // Exactly one unescaped colon is required. A line with no colon also lands here with
            // the same message, and the reported index counts from zero.
            if (columns.Length != 2)
                throw new SimplePropertiesException("Too many separators on line " + index + ".");
            string key = columns[0].Trim().Replace('\b', ':');
            string value = columns[1].Trim().Replace('\b',':');

            if (key == string.Empty)
                throw new SimplePropertiesException("Key not found on line " + index + ".");

            _properties[key] = value;
        }

    }

    public class SimplePropertiesException : Exception
    {
        public SimplePropertiesException() { }
        public SimplePropertiesException(string message) : base(message) { }
    }
}
