/*
 * Builds the wizard's variant of the templatizer tree. It creates WizardTemplatizerNodeViewModel
 * roots, which also receive the TemplatizationContext that the adapter stores.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Specialized;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Components
{
    public class WizardTemplatizerCollectionAdapter : TemplatizerCollectionAdapter
    {
        /// <summary>
        /// Kept from the constructor so that each node is built on this frame rather than on
        /// Context.ViewFrame, which the base adapter uses.
        /// </summary>
        private IViewFrame frame;
        /// <summary>
        /// The context is handed to every node, which queries through it.
        /// </summary>
        private TemplatizationContext context;

        public WizardTemplatizerCollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<Object, Object> arguments, ViewModelGeneratedEventHandler postGenerate, TemplatizationContext context)
            : base(frame, enumerable, arguments, postGenerate)
    {
        this.frame = frame;
        this.context = context;
    }

        /// <summary>
        /// As in the base adapter, an item that is not a Content yields null, and each Content
        /// becomes an expanded root node.
        /// </summary>
        protected override TemplatizerNodeViewModel CreateViewModel(object model)
        {
            JaldeMex.ProcessExpert.Repository.Content content = model as JaldeMex.ProcessExpert.Repository.Content;
            if (content == null)
                return null;
            return new WizardTemplatizerNodeViewModel(content, frame, context) { IsExpanded = true, IsRoot = true };
        }
    }
}
