/*
 * At client startup, starts a background worker that builds a domain-object service, runs the
 * template-data query and appends the returned entities to a static list owned by the class; the
 * query runs off the caller's thread.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using System;
using System.Collections.Generic;

using System.ComponentModel;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationUtils;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Startup
{
    public static class TemplateDataLoader
    {
        /// <summary>
        /// Filled only by the query continuation and shared by every call, so running
        /// PreloadTemplates twice appends the same entities twice.
        /// </summary>
        private static readonly IList<Entity> TemplateEntities = new List<Entity>();

        [ClientStartupTask]
        public static void PreloadTemplates()
        {
            DoWorkEventHandler wh = (sender, args) =>
            {
                var service = new DomainObjectService("Global", "Global", Guid.NewGuid(), "Logical Frame", CommandInvokingEnvironments.None);

                // The continuation casts the result to ResultObject<IEnumerable<Entity>>, so any
                // other result type makes it throw.
                service.ExecuteQuery(new LoadTemplateData())
                    .ProceedWith(res => TemplateEntities.AddRange(((ResultObject<IEnumerable<Entity>>)res).Result));
            }; var bw = new BackgroundWorker();
            bw.DoWork += wh;
            bw.RunWorkerAsync();
        }
    }
}
