/*
 * Turns the Repository.Content items of an observed collection into root TemplatizerNodeViewModels
 * for a templatizer tree.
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
    public class TemplatizerCollectionAdapter : CollectionAdapter<JaldeMex.ProcessExpert.Repository.Content, JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels.TemplatizerNodeViewModel>
    {
        /// <summary>
        /// All arguments go unchanged to the base CollectionAdapter, including the handler that is
        /// passed each generated view model.
        /// </summary>
        public TemplatizerCollectionAdapter(IViewFrame frame, INotifyCollectionChanged enumerable, Func<Object, Object> arguments, ViewModelGeneratedEventHandler postGenerate)
            : base(frame, enumerable, arguments, postGenerate)
        {
        }

        /// <summary>
        /// An item that is not a Content yields null. Each Content becomes an expanded root node
        /// built on the context's view frame.
        /// </summary>
        protected override TemplatizerNodeViewModel CreateViewModel(object model)
        {
            JaldeMex.ProcessExpert.Repository.Content content = model as JaldeMex.ProcessExpert.Repository.Content;
            if (content == null)
                return null;
            return new TemplatizerNodeViewModel(content, Context.ViewFrame) { IsExpanded = true, IsRoot = true };
        }
    }
}
