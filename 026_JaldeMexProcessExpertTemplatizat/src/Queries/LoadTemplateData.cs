using System;
using System.Collections.Generic;
using System.Linq;

using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Data;
using System.Runtime.Serialization;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Load Template Data Query.
    /// This query is used to load in-memory Template Data from DataProvider.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class LoadTemplateData : Query<IEnumerable<Data.Entity>>
    {
        /// <summary>
        /// Enumerates the groups, the base templates and the attributes of the templates.
        /// </summary>
        /// <returns>IEnumerable of entities.</returns>
        public override IEnumerable<Data.Entity> Handle()
        {
            // The results are produced lazily: nothing is read until enumeration starts, and the
            // data provider is taken from the context current at that time.
            IDataProvider context = SvcExecutionContext.Current.DataProvider;

            // All groups come before any template, and each template's attributes follow it
            // directly, so consumers can resolve parents before children.
            foreach (Group group in context.All<Group>())
            {
                yield return group;
            }

            foreach (BaseTemplate baseTemplate in context.All<BaseTemplate>())
            {
                yield return baseTemplate;
                // Only Template instances have attributes; other base templates are yielded alone.
                Template template = baseTemplate as Template;
                if (template != null)
                {
                    foreach (Attribute attribute in template.Attributes)
                    {
                        yield return attribute;
                    }
                }
            }
        }
    }
}
