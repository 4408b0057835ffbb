/*
 * Maps a document link element to its instance-side link: CrDocumentElement gives
 * InstanceCrDocument, UrlElement gives InstanceUrlLink, each built from the element and the owning
 * instance; any other element type raises NotSupportedException naming its Type.
 */
using JaldeMex.ProcessExpert.Solver;

namespace JaldeMex.ProcessExpert.Instantiation
{
    public static class DocumentLinkFactory
    {
        public static InstanceDocumentLink CreateDocumentLink(DocumentLinkElement documentLinkElement, Instance instance)
        {
            if (documentLinkElement is CrDocumentElement)
            {
                return new InstanceCrDocument(documentLinkElement, instance);
            }

            if (documentLinkElement is UrlElement)
            {
                return new InstanceUrlLink(documentLinkElement, instance);
            }

            throw new System.NotSupportedException("Type '" + documentLinkElement.Type + "' not supported yet.");
        }
    }
}
