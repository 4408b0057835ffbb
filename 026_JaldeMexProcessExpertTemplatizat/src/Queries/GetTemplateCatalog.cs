/*
 * Query that builds the catalog XML for a base template. The template is Target when Target is
 * one, and otherwise it is looked up by Identifier and Version.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class GetTemplateCatalog : Query<XElement>
    { 
        [DataMember]
        public string Identifier { get; set; }
        [DataMember]
        public string Version { get; set; }
        public override XElement Handle()
        {
            BaseTemplate temp;
            // Version is parsed only on the fallback path, so it can be left unset when Target is
            // already a BaseTemplate.
            if ((temp = Target as BaseTemplate) == null)
                temp = Domain.GetBaseTemplate(Identifier, new Version(Version));
            return Domain.GetTemplateCatalog(temp);
        }
    }
}
