/*
 * A fallback creator builds a generic item named after the entity's identifier and files it under
 * the host system's shared "Other" category, giving both fixed icons.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences
{
    public class ExternalReferenceDefaultCreator : ExternalReferenceCreator
    {
        public ExternalReferenceDefaultCreator(Type knownType) : base(knownType)
        {

        }

        /// <summary>
        /// The sender must implement IIdentifiable or the cast throws; the item gets the host's
        /// frame, not the frame argument.
        /// </summary>
        public override ExternalReferencesItemViewModel CreateItemViewModel(Entity sender, IViewFrame frame, ExternalReferencesSystemViewModel host)
        {
            var entity = new ExternalReferencesItemViewModel(host.Frame)
            {
                NameToShow = ((JaldeMex.ProcessExpert.Core.ObjectContracts.IIdentifiable)sender).Identifier,
                GraphicDesign = UnknowReferenceViewDesign
            };

            // Null system and stage keep the host frame unwrapped; lookup is by name, so every
            // default item lands in one category, whose design is reassigned on each call.
            var cat = host.GetOrCreate(Strings.Other, null, null);
            cat.GraphicDesign = CategoryViewDesign;
            cat.AddItem(entity);
            return entity;
        }
        static readonly GraphicDesign CategoryViewDesign = new GraphicDesign(typeof(ExternalReferenceCategoryViewModel), typeof(ExternalReferenceCategoryViewModel), "IxFolder");
        static readonly GraphicDesign UnknowReferenceViewDesign = new GraphicDesign(typeof(ExternalReferenceCategoryViewModel), typeof(ExternalReferenceCategoryViewModel), "IxTwsxUsage");
    }
}
