using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.ExternalRequest.Providers
{
    /// <summary>
    /// Creates view creator for system type
    /// </summary>
    public class ExternalReferenceSystemProvider : ExternalReferenceCreatorProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalReferenceSystemProvider"/> class.
        /// </summary>
        public ExternalReferenceSystemProvider()
        {
           // Maps SystemItem to the system creator so external reference lists build system rows
           // with it.
           this.Mapper.Add(typeof(SystemItem), typeof(ViewModels.ExternalReferenceSystemCreator));
        }
    }
}
