using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Utilities
{
    /// <summary>
    /// Dictionary helpers.
    /// </summary>
    public static class DictionaryExtensions
    {
        /// <summary>
        /// Sets the value of a key, adding the key when it is missing.
        /// </summary>
        public static void UpdateValue<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue value)
        {
            dictionary[key] = value;
        }
    }
}
