/*
 * Turns the taxonomy model objects of an observable collection into explorer item view models.
 * Ordinary entities become TaxonomyExplorerItemViewModel instances. A DeferredPort becomes one of
 * two deferred view models, chosen by whether the owner's context is a TemplateExplorerContext.
 * The static GetViewModel is also used by TaxonomyExplorerItemViewModel.Update to build child
 * items.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class TaxonomyAdapter : CollectionAdapter<Entity, TaxonomyExplorerItemViewModel>
    {
        public TaxonomyAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<object, object> arguments, CollectionGeneratedEventHandler collectionGeneratedEvent, Func<object, bool> onetimeFilter)
            : base(frame, enumerable, arguments, collectionGeneratedEvent: collectionGeneratedEvent, onetimeFilter: onetimeFilter)
        {
        }

        protected override void OnPreGenerateViewModels(System.Collections.IEnumerable newCollection)
        {
            this.OnGenerateViewModels(newCollection, true);
        }

        protected override TaxonomyExplorerItemViewModel CreateViewModel(object model)
        {
            // An item is constant only when this adapter's context is a TemplateExplorerContext.
            // The adapter's default arguments must be a TaxonomyExplorerOwnerViewModel, or the
            // cast throws.
            return GetViewModel(this.Context.ViewFrame, model, this.Context is TemplateExplorerContext, (TaxonomyExplorerOwnerViewModel)DefaultArguments(this));
        }

        internal static TaxonomyExplorerItemViewModel GetViewModel(IViewFrame frame, object model, bool isConstant, TaxonomyExplorerOwnerViewModel argument)
        {
            if (!(model is DeferredPort))
            {
                return new TaxonomyExplorerItemViewModel(model, frame, isConstant, argument);
            }

            // Deferred ports always get isConstant true, whatever flag was passed in.
            return argument.Context is TemplateExplorerContext ? new TaxonomyExplorerDeferredOnExplorerViewModel((DeferredPort)model, frame, true, argument) : new TaxonomyExplorerDeferredViewModel((DeferredPort)model, frame, true, argument);
        }
    }
}
