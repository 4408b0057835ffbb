namespace JaldeMex.ProcessExpert.TemplatizationWorkArea
{
    using System;
    using ClientEssentials.UIFramework;
    using TemplatizationWorkArea.ViewModels.ExternalReferences;

    /// <summary>
    /// the class <see cref="ExternalReferenceCreator"/> is defines the ExternalReferenceCreator
    /// </summary>
    public abstract class ExternalReferenceCreator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExternalReferenceCreator"/> class.
        /// </summary>
        /// <param name="knownType">Type of the known.</param>
        protected ExternalReferenceCreator(Type knownType)
        {
            // Holds the mapper key this creator was built for, which may be a base type of the
            // actual sender.
            this.KnownType = knownType;
        }

        /// <summary>
        /// Gets the type of the known.
        /// </summary>
        public Type KnownType { get; private set; }
        
        /// <summary>
        /// Creates the item view model.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="host">The host.</param>
        /// <returns>returns the ExternalReferencesItemViewModel</returns>
        public abstract ExternalReferencesItemViewModel CreateItemViewModel(Data.Entity sender, IViewFrame frame, ExternalReferencesSystemViewModel host);
    }
}
