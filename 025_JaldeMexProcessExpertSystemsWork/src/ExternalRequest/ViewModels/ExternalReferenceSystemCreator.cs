using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;
using System;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.ExternalRequest.ViewModels
{
    /// <summary>
    /// Create and instantiate view models for the templatization domain types
    /// </summary>
    public class ExternalReferenceSystemCreator : ExternalReferenceCreator
    {
        /// <summary>
        /// One shared design, created once, is given to every system item this creator makes.
        /// </summary>
        private static readonly GraphicDesign SystemViewDesign = new GraphicDesign(typeof(ExternalReferencesSystemItemViewModel), typeof(ExternalReferencesSystemItemViewModel), "IxSwsxSystem");

        /// <summary>
        /// Constructor
        /// </summary>
        public ExternalReferenceSystemCreator(Type knownType)
            : base(knownType)
        {
        }

        /// <summary>
        /// Given an association, CreateView should create and instantiate a view to render the data
        /// </summary>
        /// <param name="sender">The domain object</param>
        /// <param name="frame">The View Frame</param>
        /// <param name="host">The host context</param>
        /// <returns>ExternalReferencesSystemItemViewModel</returns>
        public override ExternalReferencesItemViewModel CreateItemViewModel(Entity sender, IViewFrame frame, ExternalReferencesSystemViewModel host)
        {
            // Only SystemItem entities get a view model; any other entity yields null, which
            // callers must expect.
            SystemItem system = sender as SystemItem;
            if (system != null)
            {
                // Only the name is passed on; the item view model looks the system up by that name
                // itself.
                var item = new ExternalReferencesSystemItemViewModel(system.Name, frame);
                item.GraphicDesign = SystemViewDesign;
                return item;
            }
            return null;
        }
    }
}
