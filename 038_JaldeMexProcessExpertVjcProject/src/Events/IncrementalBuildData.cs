namespace JaldeMex.ProcessExpert.Vjc.Project.Events
{
    using JaldeMex.ProcessExpert.FoundationEssentials.Messaging;
    using System.Collections.Generic;

    /// <summary>
    /// IncrementalBuildData class
    /// </summary>
    public class IncrementalBuildData : IMessage
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IncrementalBuildData" /> class.
        /// </summary>
        public IncrementalBuildData()
        {
            // Every collection is created here and the setters are private, so readers never see
            // null; they only start empty.
            DeletedFacets = new HashSet<string>();
            ModifiedFacets = new HashSet<string>();
            // Pages are keyed by a numeric page key and store an identifier string; facets and
            // files are stored as strings, and data facets as longs.
            DeletedPages = new Dictionary<long, string>();
            ModifiedPages = new Dictionary<long, string>();
            ModifiedFiles = new HashSet<string>();
            DeletedFiles = new HashSet<string>();
            ModifiedDataFacets = new HashSet<long>();
        }

        /// <summary>
        /// Gets the modified data facets.
        /// </summary>
        public HashSet<long> ModifiedDataFacets { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [rebuild required].
        /// </summary>
        /// <value>
        /// <c>true</c> if [rebuild required]; otherwise, <c>false</c>.
        /// </value>
        public bool RebuildRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [ignore incremental build conditions].
        /// </summary>
        /// <value>
        /// <c>true</c> if [ignore incremental build conditions]; otherwise, <c>false</c>.
        /// </value>
        public bool IsIgnoreIncrementalBuildConditions { get; set; }

        /// <summary>
        /// Gets the modified files.
        /// </summary>
        public HashSet<string> ModifiedFiles { get; private set; }

        /// <summary>
        /// Gets the deleted files.
        /// </summary>
        public HashSet<string> DeletedFiles { get; private set; }

        /// <summary>
        /// Gets the deleted facets.
        /// </summary>
        public HashSet<string> DeletedFacets { get; private set; }

        /// <summary>
        /// Gets the modified facets.
        /// </summary>
        public HashSet<string> ModifiedFacets { get; private set; }

        /// <summary>
        /// Gets the modified pages.
        /// </summary>
        public Dictionary<long, string> ModifiedPages { get; private set; }

        /// <summary>
        /// Gets the deleted pages.
        /// </summary>
        public Dictionary<long, string> DeletedPages { get; private set; }

        /// <summary>
        /// Adds the modified data facets element.
        /// </summary>
        /// <param name="key">The key.</param>
        internal void AddModifiedDataFacets(long key)
        {
            // The Contains check is redundant, because HashSet.Add already ignores a key that is
            // present; the result is one entry per key.
            if (!ModifiedDataFacets.Contains(key))
            {
                ModifiedDataFacets.Add(key);
            }
        }

        /// <summary>
        /// Adds the modified facets element.
        /// </summary>
        /// <param name="facetKey">The facet key.</param>
        internal void AddModifiedFacets(string facetKey)
        {
            if (!ModifiedFacets.Contains(facetKey))
            {
                ModifiedFacets.Add(facetKey);
            }
        }

        /// <summary>
        /// Adds the deleted facets element.
        /// </summary>
        /// <param name="facetKey">The facet key.</param>
        internal void AddDeletedFacets(string facetKey)
        {
            if (!DeletedFacets.Contains(facetKey))
            {
                DeletedFacets.Add(facetKey);
            }
        }

        /// <summary>
        /// Adds the modified/deleted pages element.
        /// </summary>
        /// <param name="pageKey">The page key.</param>
        /// <param name="indentifier">The indentifier.</param>
        /// <param name="isModified">if set to <c>true</c> [is modified].</param>
        internal void AddModifiedDeletedPages(long pageKey, string indentifier, bool isModified)
        {
            // A page key goes to ModifiedPages or DeletedPages, never to both from one call. A
            // repeated key overwrites the stored identifier, so the last call wins.
            if (isModified)
            {
                if (!ModifiedPages.ContainsKey(pageKey))
                {
                    ModifiedPages.Add(pageKey, indentifier);
                }
                else
                {
                    ModifiedPages[pageKey] = indentifier;
                }
            }
            else
            {
                if (!DeletedPages.ContainsKey(pageKey))
                {
                    DeletedPages.Add(pageKey, indentifier);
                }
                else
                {
                    DeletedPages[pageKey] = indentifier;
                }
            }
        }
    }
}
