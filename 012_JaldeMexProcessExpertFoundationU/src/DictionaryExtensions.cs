/*
 * Dictionary lookups and removal that report a missing key through the return value instead of an
 * exception.
 */
using System;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.FoundationUtils
{
    public static class DictionaryExtensions
    {
        public static Boolean TryRemove<TKey, TValue>(
            this IDictionary<TKey, TValue> dictionary,
            TKey key)
        {
            // Returns false when the key is absent, and otherwise the result of Remove.
            return dictionary.ContainsKey(key) && dictionary.Remove(key);
        }

        public static String SafeGetField<TKey>(this IDictionary<TKey, String> dictionary,
            TKey key)
        {
            String retVal;
            // Only a missing key yields an empty string. A key stored with a null value returns
            // null.
            if (!dictionary.TryGetValue(key, out retVal))
                return String.Empty;
            return retVal;
        }
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> dictionary,
            TKey key,
            TValue defaultValue)
        {
            TValue outValue;
            // A missing key returns the caller's default, not default(TValue).
            if (!dictionary.TryGetValue(key, out outValue))
                return defaultValue;

            return outValue;
        }
    }

}
