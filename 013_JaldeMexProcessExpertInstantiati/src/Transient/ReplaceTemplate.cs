/*
 * Defines data contracts for template replacement results. `ReplaceTemplateResult` adds summaries
 * and two lists of instance keys to `Result`. `ReplaceTemplateSummary` pairs a full path with a
 * description. `UpdateReplaceTemplateItem` describes one entity together with its template
 * identifier and two version strings. Only members marked `DataMember` are serialized, and the
 * fixed contract namespace has to match on both serializing and deserializing sides.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class ReplaceTemplateResult : Result
    {
        [DataMember]
        public IList<ReplaceTemplateSummary> ReplaceTemplateSummaries { get; set; }
        /// <summary>
        /// Instances are listed by their 64-bit keys rather than as full objects.
        /// </summary>
        [DataMember]
        public IList<Int64> ReplacedInstances { get; set; }
        [DataMember]
        public IList<Int64> LinkedInstances { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class ReplaceTemplateSummary
    {
        [DataMember]
        public string FullPath
        {
            get;
            set;
        }
        [DataMember]
        public string Description
        {
            get;
            set;
        }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Instantiation.Transient")]
    public class UpdateReplaceTemplateItem
    {
        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string FullPath { get; set; }
        [DataMember]
        public long EntityKey { get; set; }
        [DataMember]
        public string EntityType { get; set; }
        [DataMember]
        public string EntityName { get; set; }
        [DataMember]
        public string TemplateIdentifier { get; set; }
        [DataMember]
        public string TemplateVersion { get; set; }
        [DataMember]
        public string LatestTemplateVersion { get; set; }
    }
}
