/*
 * Builds flags for each template, keyed by template key: whether it is externally referenced, and
 * whether it is the latest, latest approved or latest usable version among templates that share
 * its identifier. All base templates are grouped by identifier, and each group is sorted by
 * version in descending order and scanned once. Two flags mark the first approved entry and the
 * first entry that is approved or deprecated.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization.Transient;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// A query to get the information about templates.
    /// </summary>
    [SuppressMessage("PESRules.PESStyleRules", "SE2001:MinCommentRatio", Justification = "Necesary comments are included.")]
    public class GetTemplateInformation : Query<Dictionary<long, TemplateInformation>>
    {
        public override Dictionary<long, TemplateInformation> Handle()
        {
            Dictionary<long, TemplateInformation> templateInformation = new Dictionary<long, TemplateInformation>();
            IEnumerable<Template> linkedTemplates = Domain.GetExternallyReferenced();

            // Set of external linked template keys.
            HashSet<long> linkedTemplateKeys = new HashSet<long>();
            // Collecting the keys into a set makes the InUse check for each template a
            // constant-time lookup.
            foreach (Template linkedTemplate in linkedTemplates)
            {
                linkedTemplateKeys.Add(linkedTemplate.Key);
            }

            // ToList loads every base template before grouping, so the grouping runs in memory.
            IEnumerable<IGrouping<Type, IGrouping<string, BaseTemplate>>> templatesGroupedBaseTemplateTypes = 
                (from item in SvcExecutionContext.Current.DataProvider.All<BaseTemplate>().ToList()
                group item by item.Identifier into strTemplates
                group strTemplates by strTemplates.GetType());

            bool foundApprovedVersion = false, foundUsableVersion = false;
            foreach (List<BaseTemplate> templateList in 
                (from item in templatesGroupedBaseTemplateTypes 
                 from g in item 
                 select g.OrderByDescending(i => i.Version).ToList()))
            {
                for (int i = 0; i < templateList.Count; i++)
                {
                    bool isLastApprovedVersion = false, isLastUsableVersion = false;
                    // Example, with versions sorted 3.0, 2.0, 1.0 and states other, Deprecated,
                    // Approved: 3.0 gets IsLastVersion, 2.0 gets IsLastUsableVersion, and 1.0 gets
                    // only IsLastApprovedVersion, because a usable version was already found.
                    if (templateList[i].State == StateType.Approved && !foundApprovedVersion)
                    {
                        isLastApprovedVersion = true;
                        foundApprovedVersion = true;
                    }

                    if ((templateList[i].State == StateType.Approved || templateList[i].State == StateType.Deprecated) 
                        && !foundUsableVersion)
                    {
                        isLastUsableVersion = true;
                        foundUsableVersion = true;
                    }
                    
                    // Fill template information per template
                    templateInformation.Add(templateList[i].Key, new TemplateInformation
                    {
                        InUse = linkedTemplateKeys.Contains(templateList[i].Key),
                        IsLastVersion = i == 0,
                        IsLastApprovedVersion = isLastApprovedVersion,
                        IsLastUsableVersion = isLastUsableVersion
                    });
                }
                // The flags reset for each identifier group, so each group gets its own latest
                // approved and latest usable entries.
                foundApprovedVersion = false;
                foundUsableVersion = false;
            }

            return templateInformation;
        }
    }
}
