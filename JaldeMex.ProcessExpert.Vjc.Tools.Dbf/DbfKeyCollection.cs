/*
 * Holds an ordered list of strings that are compared element by element after trimming and
 * upper-casing. The hash is built from the same normalized values, so collections that compare
 * equal hash alike. Order matters: "A","B" differs from "B","A". ToString joins the original,
 * unnormalized values with commas.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Tools.Dbf
{
    /// <summary>
    /// An ordered list of values (field names or the key values of a row), compared by value
    /// (field names and values without regard to case) so it can key a set.
    /// </summary>
    public class DbfKeyCollection : IEnumerable<string>, IEquatable<DbfKeyCollection>
    {
        private readonly List<string> items;

        public DbfKeyCollection()
        {
            items = new List<string>();
        }

        public DbfKeyCollection(IEnumerable<string> values)
        {
            items = new List<string>(values);
        }

        public int Count => items.Count;

        public string this[int index] => items[index];

        public void Add(string value)
        {
            // Add stores null as empty, and Normalize treats null as empty too, so null and ""
            // compare equal; the list constructor keeps nulls as given.
            items.Add(value ?? string.Empty);
        }

        public static implicit operator DbfKeyCollection(string value)
        {
            // Lets a single string stand for a one-value key, e.g. DbfKeyCollection k = "ID".
            return new DbfKeyCollection { value };
        }

        public bool Equals(DbfKeyCollection other)
        {
            return other != null && items.Select(Normalize).SequenceEqual(other.items.Select(Normalize));
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as DbfKeyCollection);
        }

        public override int GetHashCode()
        {
            // Example: " a " and "A" both normalize to "A", so they hash alike; ToUpperInvariant
            // makes the result independent of the current culture.
            return items.Aggregate(17, (h, v) => h * 31 + Normalize(v).GetHashCode());
        }

        public override string ToString()
        {
            return string.Join(",", items);
        }

        public IEnumerator<string> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal static string Normalize(string value)
        {
            return (value ?? string.Empty).Trim().ToUpperInvariant();
        }
    }
}
