/*
 * Drives a template browser that loads base templates, marks each item as supported or not for a
 * target template, and filters the list down to the latest versions. Support is checked with a
 * ValidateSupportedBaseTemplate query, and its boolean results are written back to the items by
 * position. Inside a template editor the target is the editor context's aggregate; otherwise it is
 * Model. A request whose first template is not the current target is queued on the context's
 * browser tool and drained by ValidateOnActive when the editor is activated. The second
 * constructor marks a replace dialog, which changes the contextual help topic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.Utilities.Filtering;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Exceptions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Dialogs;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Entities;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Views;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Queries;
using JaldeMex.ProcessExpert.Utilities;
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Utilities.WPF;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class BrowserViewModel : BaseBrowserViewModel, IContextualHelpProvider
    {
       

        private const string TemplateInterfaceSearchHistoryContext = "TemplateInterfaceBrowser";
        private const string RootTemplate = "$EthPortAddress";
        private ViewModelBase avg;

        /// <summary>
        /// Assigned only as a side effect of reading Context, so code that tests `Context is
        /// BaseTemplateEditorContext` and then uses EditorContext depends on that getter having
        /// just run.
        /// </summary>
        private BaseTemplateEditorContext EditorContext;

        private bool isReplace;

        public BaseTemplate Model { get; private set; }

        public Queue<List<BrowserItemTemplateViewModel>> Pendingqueue { get; private set; }

        public TemplatizationContext Context
        {
            get
            {
                // Returns the editor context (caching it in EditorContext) or an explorer context,
                // and null for any other ContextInfo.
                if (Frame.ContextInfo is BaseTemplateEditorContext)
                {
                    EditorContext = (Frame.ContextInfo as BaseTemplateEditorContext);
                    return EditorContext;
                }
                else if (Frame.ContextInfo is TemplateExplorerContext)
                {
                    return Frame.ContextInfo as TemplateExplorerContext;
                }
                return null;
            }
        }

        public object SelectedItem { get; set; }

        [RaisePropertyChanged]
        public ViewModelBase HostDialog
        {
            get
            {
                return avg;
            }
            set
            {
                if (avg != value)
                {
                    avg = value;
                    RaiseViewModelPropertyChanged("HostDialog");
                }
            }
        }
        public BrowserViewModel(IViewFrame viewFrame)
            : base(viewFrame)
        {
            //template model
            Model = Context?.Aggregate as BaseTemplate;
            // Starts busy until OnEditorModeChange or ValidateOnActive changes the state.
            IsToolBusy = true;
            BrowserSearchHistoryContext = TemplateInterfaceSearchHistoryContext;
            // Evaluating Context here also fills EditorContext, which the next lines dereference.
            if (Context is BaseTemplateEditorContext)
            {
                EditorContext.Editor.ChildEditorName = "BrowserViewModel";
                // Removing before adding keeps this instance subscribed at most once.
                EditorContext.Editor.OnActivatedHandler -= Editor_OnActivatedHandler;
                EditorContext.Editor.OnActivatedHandler += Editor_OnActivatedHandler;
            }
        }

        private void Editor_OnActivatedHandler(object sender, EventArgs e)
        {
            ValidateOnActive();
        }

        public override void OnEditorClose()
        {
            base.OnEditorClose();
            if (Context is BaseTemplateEditorContext)
            {
                EditorContext.Editor.OnActivatedHandler -= Editor_OnActivatedHandler;
            }
        }
        // Method for replacing template
        public BrowserViewModel(ViewModelBase hostDialog, IViewFrame viewFrame, object model)
            : this(viewFrame)
        {
            // Replaces the Model taken from the context, so GetTarget outside an editor validates
            // against the template being replaced.
            Model = model as BaseTemplate;
            HostDialog = hostDialog;
            isReplace = true; // replace
        }

        /// <summary>
        /// Queues a batch and drains the queue immediately through ValidateOnActive, so queued
        /// batches are not held until the next activation.
        /// </summary>
        public void AddToPendingUpdates(List<BrowserItemTemplateViewModel> viewModels)
        {
            if (Pendingqueue == null)
            {
                Pendingqueue = new Queue<List<BrowserItemTemplateViewModel>>();
                Pendingqueue.Enqueue(viewModels);
            }
            else
            {
                Pendingqueue.Enqueue(viewModels);
            }

            ValidateOnActive();
        }

        public void ValidateOnActive()
        {
            IsToolBusy = true;
            // With a null or empty queue the method only toggles IsToolBusy.
            if (Pendingqueue != null && Pendingqueue.Any())
            {
                // The target is read once and shared by every batch drained in this pass; each
                // batch sends its own query.
                var target = GetTarget();
                while (Pendingqueue.Any())
                {
                    var items = Pendingqueue.Dequeue();
                    var templateArray = items.Select(item => item.Model).ToArray();

                    InvocateValidateSupportedTemplate(target, templateArray, items);
                }
            }

            IsToolBusy = false;
        }

        protected virtual void LoadSupportedTemplates(List<BrowserItemTemplateViewModel> viewModels)
        {

        }

        /// <summary>
        /// Runs on the UI dispatcher. It validates now when the target's identifier equals the
        /// first template's identifier, when that identifier is RootTemplate, or when IsSave is
        /// false. Otherwise the batch goes to the context's BrowserViewModel queue. Example: target
        /// "A", first item "B", IsSave true, so the batch is queued. A null target hands the items
        /// to LoadSupportedTemplates, which does nothing here.
        /// </summary>
        public override void ValidateSupportedTemplate(List<BrowserItemTemplateViewModel> viewModels, bool IsSave = true)
        {
            var templateArray = viewModels.Select(item => item.Model).ToArray();
            BaseTemplate activeTemplate = templateArray.FirstOrDefault();
            object target = string.Empty;
            DispatchHelper.MarshalIfNeeded(System.Windows.Application.Current.Dispatcher, () =>
            {
                // A disposed context ends the work before any query is sent.
                if (Context != null && Context.IsDisposed)
                {
                    return;
                }
                target = GetTarget();

                if (target != null)
                {
                    if (activeTemplate == null)
                    {
                        return;
                    }
                    // The target is treated as IIdentifiable; the comparison uses only the first
                    // template in the batch.
                    if ((target as IIdentifiable).Identifier.Equals(activeTemplate.Identifier) || RootTemplate.Equals(activeTemplate.Identifier) || !IsSave)
                    {
                        InvocateValidateSupportedTemplate(target, templateArray, viewModels);
                    }
                    else
                    {
                        var tool = (Context.GetTool(typeof(BrowserViewModel)));
                        if (tool != null)
                        {
                            (tool as BrowserViewModel).AddToPendingUpdates(viewModels);
                        }
                    }
                }
                else
                {
                    LoadSupportedTemplates(viewModels);
                }

            });

        }

        /// <summary>
        /// Chooses between the editor's aggregate and the browser's own Model, based on the same
        /// ContextInfo test as Context.
        /// </summary>
        private object GetTarget()
        {
            object target = string.Empty;
            if (Frame.ContextInfo is BaseTemplateEditorContext)
            {
                target = Context.Aggregate; //via editor
            }
            else
            {
                target = Model; //via browser
            }

            return target;
        }

        public void InvocateValidateSupportedTemplate(object target, BaseTemplate[] templateArray, List<BrowserItemTemplateViewModel> viewModels)
        {
            // The query receives the templates in the same order as viewModels, and
            // ValidateTemplatesResult depends on that order to map results back.
            QueryInvocation invocation = Frame.DomainObjectService.ExecuteQuery(
                new ValidateSupportedBaseTemplate
                {
                    Target = target,
                    Templates = templateArray
                });

            // The item list travels to the result handler wrapped in an object array and is
            // unpacked at index 0.
            invocation.ProceedWith((x) => ValidateTemplatesResult(((ResultObject<IEnumerable<bool>>)invocation.Result).Result, new object[] { viewModels }));
            invocation.HandleFaults((x) => HandleFaults(invocation.Result), true);
        }

        /// <summary>
        /// Does nothing on success, ignores RequestMessageEntityLoadFault, and passes every other
        /// fault to ClientExceptionHandler.
        /// </summary>
        private static void HandleFaults(Result result)
        {
            if (!result.IsSuccess)
                if (!(result.Fault is RequestMessageEntityLoadFault))
                {
                    ClientExceptionHandler.HandleFault(result.Fault);
                }
        }

        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // In replace mode the dialog has its own help topic and always claims the request.
            if (isReplace)
            {
                return new HelpContext("GT.ReplaceDialog", false);
            }

            return base.GetHelpContext(item, invokeContext);
        }

        public override bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (isReplace)
            {
                return true;
            }

            return base.CanHandle(item, invokeContext);
        }

        /// <summary>
        /// Sets item i's IsSupported from result i, assuming one result per item in query order.
        /// HasSupportedTemplates is recomputed over the whole FlatCollection, not just this batch,
        /// and then filters are reapplied.
        /// </summary>
        private void ValidateTemplatesResult(IEnumerable<bool> result, object[] e)
        {
            bool[] resultArray = result.ToArray();
            List<BrowserItemTemplateViewModel> viewModels = (List<BrowserItemTemplateViewModel>)e[0];
            for (int i = 0; i < viewModels.Count; i++)
            {
                viewModels[i].IsSupported = resultArray[i];
            }
            HasSupportedTemplates = FlatCollection.Any(item => item.IsSupported);
            RefreshFilters();
        }

       

        protected override List<FilterItem> GenerateFilters()
        {
            List<FilterItem> filters = base.GenerateFilters();
            // Adds a "last version only" filter that is selected by default and combined with the
            // base filters by And.
            List<FilterItem> customFilters = new List<FilterItem>
            {
                new FilterItem(info => ((BrowserItemViewModel)info).IsLastVersion)
                    {
                        Name = TextResources.LastVersionOnly,
                        IsSelected = true,
                        FilterOperation = FilterOperation.And
                    }
            };
            filters.AddRange(customFilters);
            return filters;
        }

        public override void OnEditorStartup()
        {
            // In edit mode the load starts at startup without waiting for a mode change.
            if (Context is BaseTemplateEditorContext && EditorContext.Editor.Mode == EditorMode.Edit)
            {
                OnEditorModeChange();
            }

        }

        public sealed override void OnEditorModeChange()
        {
            if (Context is BaseTemplateEditorContext)
            {
                // Inside an editor, loading waits until the editor has finished starting and then
                // runs only once. Outside an editor there is no guard, so each call reloads.
                if (!EditorContext.Editor.IsStartupComplete || IsStartupComplete)
                {
                    return;
                }
            }

            IsStartupComplete = true;
            IsToolBusy = true;
            // Dragging is enabled only when a templatization context exists.
            AllowDrag = Context != null;

            LoadBaseTemplates();
        }

        protected override void ActivateLiveShaping()
        {
            base.ActivateLiveShaping();
            // Live filtering makes items re-filter when IsLastVersion or IsSupported changes,
            // which ValidateTemplatesResult relies on after setting IsSupported.
            FlatCollectionViewLiveShaping.LiveFilteringProperties.Add("IsLastVersion");
            FlatCollectionViewLiveShaping.LiveFilteringProperties.Add("IsSupported");
        }
    }
}
