/*
 * Drives the used-by pane for a base template. When navigation reaches a template, it sends a
 * GetUsages query through the context, and the answer builds one template entry per result. The
 * built collection is stored in the navigation state under the queried template. It is shown only
 * if that template is still the current one, so an answer that arrives after the user moved on
 * does not replace what is displayed. Contextual help uses the same keys and rule as the entries.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CompositeEditors;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.FacetEditors;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    /// <summary>
    /// Class FindUsagesViewModel.
    /// </summary>
    /// <seealso cref="NavigationViewModel{FindUsagesBaseTemplateViewModel}" />
    /// <seealso cref="IContextualHelpProvider" />
    public class FindUsagesViewModel : NavigationViewModel<FindUsagesBaseTemplateViewModel>,IContextualHelpProvider
	{
        /// <summary>
        /// Only the tool name is set here; usages are loaded once InitializeNavigation runs for a
        /// template.
        /// </summary>
        public FindUsagesViewModel(BaseTemplate owner, IViewFrame viewFrame)
            : base(owner, viewFrame)
        {
            ToolName = Strings.UsedFrom;
        }

        /// <summary>
        /// This is the query callback. e[0] is the template passed as the extra argument in
        /// InitializeNavigation, and it tells which request this answer belongs to.
        /// </summary>
        private void UsagesResult(IList<GetUsagesResult> result, params object[] e)
        {
            var sender = (BaseTemplate)e[0];

            var col = new ObservableCollection<FindUsagesBaseTemplateViewModel>();

            foreach (var item in result)
            {
                // Usages must be a List<object> at runtime, or the cast throws; temporal results
                // become disabled entries.
                col.Add(new FindUsagesBaseTemplateViewModel(item.BaseTemplate, (List<object>)item.Usages, item.IsTemporal, Frame));
            }

            // The result is stored for the sender even when the sender is no longer current.
            Helper.UpdateValue(Navigation, sender, col);

            UpdateNavigationCommands();

            // For example, query A, then navigate to B before A answers: A's entries are stored,
            // but Collection and the busy flag are left for B's answer.
            if (Current.Equals(sender))
            {
                IsToolBusy = false;
                Collection = col;
            }
        }

        /// <summary>
        /// Initialize or update Navigation
        /// </summary>
        /// <param name="sender">The sender.</param>
        protected override void InitializeNavigation(BaseTemplate sender)
        {
            // The answer is delivered to UsagesResult, with sender passed along as its first extra
            // argument.
            Context.Query<IList<GetUsagesResult>>(
               new GetUsages { Target = sender },
               UsagesResult,
               sender);
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            var src = item.Source as FrameworkElement;
            if (src != null)
            {
                if (src.DataContext is CompositeEditorViewModel)
                {
                    return new HelpContext(@"GT.CE.UsedByPane", false);
                }
                if (src.DataContext is FacetEditorViewModel)
                {
                    return new HelpContext(@"GT.FE.UsedByPane", false);
                }
            }
            return new HelpContext(@"GT.UsedByPane", false);

        }

        /// <summary>
        /// A source that is not a FrameworkElement is not handled.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return (item.HelpItem == null) && item.Source is FrameworkElement && (!(((FrameworkElement)item.Source).DataContext is IViewFrame));
        }
	}
}
