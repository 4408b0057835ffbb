/*
 * Query that gathers save information for the target base template: whether the Root reports it as
 * used, its version options and its possible locations.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetSaveVersionOptions : Query<SaveTemplateInformationResult>
    {
        public override SaveTemplateInformationResult Handle()
        {
            BaseTemplate baseTemplate = (BaseTemplate)Target;
            bool isUsed = Root.IsBaseTemplateUsed(baseTemplate);
            List<Version> versions = Root.GetVersionOptions(baseTemplate);
            List<Group> locations = Root.GetLocations(baseTemplate);

            // Unlike GetSaveOptions, none of the parts can be skipped here, so all three Root
            // calls always run.
            return new SaveTemplateInformationResult(isUsed, versions, locations);
        }
    }
}
