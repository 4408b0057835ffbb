/*
 * Specialises the collection adapter for graph entities: view models are created and released
 * through the editor graph's factories, model notifications are dropped while the graph reports
 * CollectionAdapterDisabled, and after each generation the last complex view model's block updates
 * its last compartment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Utilities.MVVM;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Utilities.Specs;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components
{
    public class GraphCollectionAdapter : CollectionAdapter<Entity, GraphObject>
    {
        /// <summary>The editor's context, whose graph registers the view models.</summary>
        public new BaseTemplateEditorContext Context { get { return base.Context as BaseTemplateEditorContext; } }

        public GraphCollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<object, object> arguments, ViewModelGeneratedEventHandler postGenerate)
            : base(frame, enumerable, arguments, postGenerate)
        {
        }

        public GraphCollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<object, object> arguments, ViewModelGeneratedEventHandler postGenerate, Func<object, bool> onetimeFilter, CollectionGeneratedEventHandler collectionGeneratedEvent)
            : base(frame, enumerable, arguments, postGenerate, onetimeFilter, collectionGeneratedEvent)
        {
        }

        protected override void OnGenerateViewModels()
        {
            base.OnGenerateViewModels();
            SetIsLast();
        }

        /// <summary>
        /// Looks only at the final item; if it is not a GraphComplexViewModel or has no block,
        /// nothing happens.
        /// </summary>
        protected virtual void SetIsLast()
        {
            var lastComplex = Collection.LastOrDefault() as GraphComplexViewModel;
            if ((lastComplex == null) || (lastComplex.GraphBlock == null)) 
                return;
            lastComplex.GraphBlock.UpdateLastCompartment();
        }

        protected override GraphObject CreateViewModel(object model)
        {
            // DefaultArguments is called without a null check, so this adapter needs an arguments
            // function; a result that is not an IList<object> is passed as null.
            return Context.Graph.Factories.RegisterViewModel(model, DefaultArguments(model) as IList<object>);
        }

        protected override void OnDeleteChild(object item)
        {
            // Called after the view model has left Collection; the cast holds because TVm is
            // GraphObject.
            Context.Graph.Factories.UnregisterViewModel((GraphObject)item);
        }

        protected override void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Notifications arriving while disabled are dropped, not queued, so those changes are
            // not mirrored afterwards.
            if (Context.Graph.CollectionAdapterDisabled)
                return;
            base.CollectionChanged(sender, e);
        }

        protected override void CleanUpmanagedResources()
        {
            base.CleanUpmanagedResources();
        }
    }
}
