/*
 * Lists the kinds of template, from Application (0) to SyntaxNonComputibleFacet (5), plus the
 * aliases Facet, Content, SinglePage and None.
 */
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Templatization
{
    [DataContract(Name = "TemplateType", Namespace = "JaldeMex.ProcessExpert.Templatization")]
    public enum TemplateType
    {
        [EnumMember]
        Application,
        [EnumMember]
        Topological,
        [EnumMember]
        Equipment,
        [EnumMember]
        Instance,
        [EnumMember]
        Client,
        [EnumMember]
        SyntaxNonComputibleFacet,
        Facet = SyntaxNonComputibleFacet,
        Content = Application,
        SinglePage = Client,
        /// <summary>
        /// None equals both Application and Content, so a default TemplateType reads as any of
        /// these three names.
        /// </summary>
        None = Application
    }
}
