/*
 * Maps model objects to graph element view models, where Member keys match by identity path rather
 * than by instance. ContainsKey and the indexer compare a Member's Identifier, its Owner's
 * Identifier and, recursively, its Complex chain, so a different Member instance describing the
 * same path finds the stored entry. Other keys use the base dictionary lookup. These members hide
 * the base ones rather than override them, so calls made through a Dictionary reference use plain
 * key lookup.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using Member = JaldeMex.ProcessExpert.Templatization.Member;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.Extensions
{
    public class DeferredPortDictionary : Dictionary<object, GraphElementViewModel>
    {
        public new bool ContainsKey(object key)
        {
            bool result = false;
            if (key == null)
            {
                result = false;
            }
            else if (key is Member)
            {
                // This is a linear scan over all Member keys, so its cost grows with the number of
                // entries.
                result = Keys.OfType<Member>().Any(item => this.IsKeyMatching((Member)key, item));
            }
            else
            {
                result = base.ContainsKey(key);
            }
            return result;
        }

        public object GetKey(GraphElementViewModel value)
        {
            object result = null;
            if (value == null)
            {
                result = null;
            }
            else
            {
                KeyValuePair<object, GraphElementViewModel> keyValue = this.FirstOrDefault(item => item.Value == value);
                // When no entry holds this view model, FirstOrDefault yields a default pair whose
                // Value is null, and that maps to a null key.
                result = keyValue.Value == null ? null : keyValue.Key;
            }
            return result;
        }

        public new GraphElementViewModel this[object key]
        {
            get
            {
                GraphElementViewModel result = null;
                if (key == null)
                {
                    result = null;
                }
                else if (key is Member)
                {
                    Member item = this.Keys.OfType<Member>().FirstOrDefault(i => this.IsKeyMatching((Member)key, i));
                    // A Member key with no matching path returns null; a missing non-Member key
                    // still throws through base[key].
                    result = item != null ? base[item] : null;
                }
                else
                {
                    result = base[key];
                }
                return result;
            }
            set
            {
                // A null key is silently ignored on set.
                if (key != null)
                {
                    base[key] = value;
                }
            }
        }

        private bool IsKeyMatching(Member key, Member memberElement)
        {
            return IsMemberFullPathMatching(key, memberElement);
        }

        private bool IsMemberFullPathMatching(Member key, Member memberElement)
        {
            bool isIdMatching = memberElement.Identifier == key.Identifier;
            // Owners match when both are null or when their Identifiers are equal.
            bool isOwnerMatching = memberElement.Owner?.Identifier == key.Owner?.Identifier;

            bool result = isIdMatching && isOwnerMatching;

            if (result)
            {
                // Example: two a.b paths match only if both Complex chains end in null at the same
                // depth; if one chain ends earlier, the match fails.
                if (memberElement.Complex != null && key.Complex != null)
                {
                    result = IsMemberFullPathMatching(key.Complex, memberElement.Complex);
                }
                else
                {
                    result = memberElement.Complex == null && key.Complex == null;
                }
            }

            return result;
        }
    }
}
