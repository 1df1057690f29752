using System;
using System.Collections.Generic;

namespace Elvezo.Core.BasicTypes
{
    internal static class DictionaryExtensions
    {
        /// <summary>
        /// Returns a value for a given key. Returns null if the key does not exist.
        /// </summary>
        public static String GetValueOrDefault(this IDictionary<String, String> table, String key)
        {
            String value;
            return (table.TryGetValue(key, out value)) ? value : null;
        }
    }
}
