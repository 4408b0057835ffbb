/*
 * Query that casts its Target to Group and returns the XML catalog Domain builds of update
 * templates in that folder, including nested folders when IncludeSubFolders is true.
 */
using JaldeMex.ProcessExpert.Templatization.Queries;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Templatization.Source.Queries
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Source.Queries")]
    public class GetFolderUpdateTemplatesCatalog : Query<XElement>
    {
        [DataMember]
        public bool IncludeSubFolders { get; set; }

        public override XElement Handle()
        {
            return Domain.GetFolderUpdateTemplatesCatalog((Group)Target, IncludeSubFolders);
        }
    }
}
