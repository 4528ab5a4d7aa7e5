/*
 * Walks a NameValueCollection by index and reads each value through its key, either lazily as
 * KeyValuePairs or by calling a callback.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Collections.Specialized;



static class NameValueCollectionExtension
{
    /// <summary>
    /// Values come from the key indexer, so a key holding values 1 and 2 yields 1,2.
    /// </summary>
    public static IEnumerable Pairs(this NameValueCollection collection)
    {
        int count = collection.Count;
        for (int i = 0; i < count; i++)
        {
            string key = collection.GetKey(i);
            string value = collection[key];
            yield return new KeyValuePair<string, string>(key, value);
        }
    }

    public static void ForEach(this NameValueCollection collection, Action<string, string> action)
    {
        int count = collection.Count;
        for (int i = 0; i < count; i++)
        {
            string key = collection.GetKey(i);
            string value = collection[key];

            action(key, value);
        }
    }
}
