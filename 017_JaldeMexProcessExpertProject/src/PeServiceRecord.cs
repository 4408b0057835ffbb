/*
 * Export record for a service item that adds only an import tree node built from its identifier.
 */
namespace JaldeMex.ProcessExpert.Project
{
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.FoundationUtils;

    public class PeServiceRecord : ProjectItemRecord
    {
        public PeServiceRecord(PeService projectItem) : base(projectItem)
        {
        }

        public virtual NodeItem CreateImportHierarchy()
        {
            // The node keeps the NodeItem defaults, such as selected and valid, and gets the type
            // id looked up for PeService.
            return new NodeItem { Identifier = Identifier, TypeId = TypeCache.Current.GetEntityTypeId(typeof(PeService)) };
        }
    }
}
