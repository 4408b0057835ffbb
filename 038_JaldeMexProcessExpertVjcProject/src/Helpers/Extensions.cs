/*
 * Extension helpers for project items and repository content. BulkEvict runs an item's eviction
 * against a new VjcBulkUpdate and applies the batch right away. ToIncludeInfo builds an
 * IncludeInfo from repository content, resolving the relative path of its project.ctz. For local
 * sub-project includes, it also copies their file list.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.Core.Exceptions;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.RepositoryCache;
using Content = JaldeMex.ProcessExpert.Repository.Content;
using JaldeMex.ProcessExpert.Vjc.Project.Interfaces;
using JaldeMex.ProcessExpert.Vjc.Repository;
using Appl = JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Vjc.Connector;
using JaldeMex.ProcessExpert.Vjc.Connector.VmCommands;

namespace JaldeMex.ProcessExpert.Vjc.Project.Helpers
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces",
    Justification = "OK to suppress.")]
    public static class Extensions
    {
        #region Eviction

        internal static void BulkEvict(this IVjcEvict item, VjcProject project)
        {
            // A separate batch is made for each call, and ApplyChanges runs only after Evict has
            // been given the batch.
            var updates = new VjcBulkUpdate(false, project, false);
            item.Evict(updates);
            updates.ApplyChanges();
        }

        #endregion Eviction

        #region Conversions

        /// <summary>
        /// Converts to IncludeInfo. 
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="isNameAndSignature">Whether the include should include signature.</param>
        /// <returns></returns>
        public static IncludeInfo ToIncludeInfo(this Content content, bool isNameAndSignature = false)
        {
            // The path is resolved from the content's database and key for the file "project.ctz".
            var contentPath = RepositoryCache.Access.RelativePath(content.Database, content.Key, "project.ctz");

            var files = new List<string>();
            // Other content keeps an empty list rather than null, and IsCtzExtracted uses the same
            // test, so the two fields always agree.
            if (content is LocalProjectContent && (content as LocalProjectContent).IsSubProjectInclude)
            {
                files = new List<string>((content as LocalProjectContent).Files);
            }

            var includeInfo = new IncludeInfo()
            {                
                ContentPath = contentPath,
                Name = content.Identifier,
                Signature = content.Signature,
                IsCtzExtracted = content is LocalProjectContent && (content as LocalProjectContent).IsSubProjectInclude,
                CtzExtractedFiles = files,
                NameWithSignature = isNameAndSignature
            };

            return includeInfo;
        }

        #endregion Conversions
    }
}
