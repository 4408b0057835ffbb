/*
 * Adds compartment bookkeeping to the graph adapter: it keeps the IsLast flag on the final
 * GraphCompartmentViewModel of the collection and clears selection on member view models as they
 * are removed.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Utilities.Specs;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.BaseLib.Model;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.P_IDWA;
using JaldeMex.ProcessExpert.BaseLib.Model.Visitor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components.Visitors;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public class GraphCollectionBlockAdapter : GraphCollectionAdapter
    {

        /// <summary>
        /// The compartment flagged by the previous SetIsLast call, kept so its flag can be cleared
        /// when the end of the list changes.
        /// </summary>
        private GraphCompartmentViewModel previewLast;

        public GraphCollectionBlockAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<object, object> arguments, ViewModelGeneratedEventHandler postGenerate)
            : base(frame, enumerable, arguments, postGenerate)
        {
            
        }

        public GraphCollectionBlockAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<object, object> arguments, ViewModelGeneratedEventHandler postGenerate, Func<object, bool> onetimeFilter, CollectionGeneratedEventHandler collectionGeneratedEvent)
            : base(frame, enumerable, arguments, postGenerate, onetimeFilter, collectionGeneratedEvent)
        {
        }

        /// <summary>
        /// Deselects before the base unregisters the view model from the graph factories.
        /// </summary>
        protected override void OnDeleteChild(object item)
        {
            GraphMemberViewModel viewModel = item as GraphMemberViewModel;
            if (viewModel != null)
            {
                viewModel.IsSelected = false;
            }
            base.OnDeleteChild(item);
        }

        /// <summary>
        /// Runs only after generation, on initial load and after additions, not after deletions.
        /// Example: with compartments A and B, B is flagged; adding C clears B and flags C.
        /// </summary>
        protected override void SetIsLast()
        {
            if (previewLast != null)
                previewLast.IsLast = false;
            previewLast = Collection.LastOrDefault() as GraphCompartmentViewModel;
            if (previewLast != null)
                previewLast.IsLast = true;
            // The base then updates the last complex view model's block.
            base.SetIsLast();
        }

        protected override void CleanUpmanagedResources()
        {
            // Drops the reference so no flag is cleared on a disposed compartment.
            previewLast = null;
            base.CleanUpmanagedResources();
        }
    }

}
