namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    /// <summary>
    /// the class <see cref="ExternalReferenceDefaultProvider"/> is defines the ExternalReferenceDefaultProvider
    /// </summary>
    public class ExternalReferenceDefaultProvider : ExternalReferenceCreatorProvider 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalReferenceDefaultProvider"/> class.
        /// </summary>
        public ExternalReferenceDefaultProvider()
        {            
            // Data.Entity is the broadest key, so any entity sender is handled by the default
            // creator unless a later, more specific mapping matches first.
            this.Mapper.Add(typeof(Data.Entity), typeof(ViewModels.ExternalReferences.ExternalReferenceDefaultCreator));
        }
    }
}
