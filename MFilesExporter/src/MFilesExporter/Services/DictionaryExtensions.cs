/*
 * Gives any IDictionary a lookup that returns the caller's fallback when the key is absent; a key
 * stored with a null value still yields null.
 */
using System.Collections.Generic;

namespace MFilesExporter.Services
{
    internal static class DictionaryExtensions
    {
        public static TValue GetValueOrDefault<TKey, TValue>(this IDictionary<TKey, TValue> dictionary, TKey key, TValue defaultValue)
        {
            return dictionary.TryGetValue(key, out var value) ? value : defaultValue;
        }
    }
}
