namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Xml.Linq;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
    using JaldeMex.ProcessExpert.CommonResources.Resources;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
    using JaldeMex.ProcessExpert.Templatization.Commands;
    using JaldeMex.ProcessExpert.Templatization.Queries;
    using JaldeMex.ProcessExpert.Utilities.WPF;

    /// <summary>
    /// View Model responsible to show data about a purge executon.
    /// </summary>
    public class PurgeViewModel : CatalogDialogViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PurgeViewModel"/> class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="dialog">The dialog.</param>
        public PurgeViewModel(List<Entity> sender, IViewFrame frame, IModalDialogFeedback dialog)
            : base(sender, frame, dialog)
        {
            this.DependenciesPanelTitle = Strings.LxPurgexCatalogxDependenciesPanel;
            this.DependenciesPanelEmpty = Strings.LxPurgexCatalogxHooksPanel;
            // Everything starts checked, which makes the initial selection a full purge.
            this.CheckAll = true;
            this.RootName = TextResources.LabelTemplateExplorer;
            this.ActionDescription = Strings.LxPurge;
            this.LockMessage = string.Format(CultureInfo.CurrentCulture, Strings.LoadingMessage, Strings.Catalog);
            this.EmptyFlatListMessage = Strings.MsgxEmptyPurgeTemplates;
            this.EmptyTreeListMessage = Strings.MsgxEmptyPurge;
            this.DialogDescription = Strings.MsgxPurgeDialog;
        }

        /// <summary>
        /// Called when on catalog generated.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        protected override void OnCatalogGenerated(XElement catalog)
        {
            // The dialog is locked while the purge command runs. OnPurgeExecuted unlocks it only
            // on fault or failure.
            this.IsLock = true;
            this.Purge(catalog);
        }

        /// <summary>
        /// Purges the specified catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        private void Purge(XElement catalog)
        {
            this.LockMessage = string.Format(CultureInfo.CurrentCulture, Strings.MsgxCatalogxActionExecute, this.ActionDescription);
            // Faults are suppressed globally here. An abort fault and a general failure are
            // handled the same way in OnPurgeExecuted: both just unlock the dialog.
            this.Context.Execute(new Purge { Catalog = catalog }, this.OnPurgeExecuted, TemplatizationContext.GlobalFaultSuppression);

            // The cursor override is cleared on the dispatcher thread. The STA check makes sure
            // Mouse is touched only from a UI-apartment thread.
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
                                                                               {
                                                                                   if (Thread.CurrentThread
                                                                                       .GetApartmentState()
                                                                                       == ApartmentState.STA)
                                                                                   {
                                                                                       Mouse.OverrideCursor = null;
                                                                                   }
                                                                               });
        }

        /// <summary>
        /// Called when purge action is executed.
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="args">The arguments.</param>
        private void OnPurgeExecuted(CommandInvocation invocation, object[] args)
        {
            if (invocation.Result != null && invocation.Result.Fault is AbortFault)
            {
                this.IsLock = false;
                return;
            }

            if ((invocation.Result == null) || !invocation.Result.IsSuccess)
            {
                this.IsLock = false;
                return;
            }

            this.CloseDialog(MessageBoxResult.OK);
        }

        /// <summary>
        /// Generates the base template model.
        /// </summary>
        /// <returns>View model</returns>
        protected override CatalogBaseTemplateViewModel GenerateBaseTemplateViewModel()
        {
            return new PurgeBaseTemplateViewModel(this);
        }

        /// <summary>
        /// Gets the root model.
        /// </summary>
        /// <param name="xmlElement">The XML element.</param>
        /// <returns>View model</returns>
        protected override CatalogFolderViewModel GetRootViewModel(XElement xmlElement)
        {
            // With no templates, the root is null and no tree is built. That case presumably shows
            // the empty message.
            if (this.BaseTemplates == null || this.BaseTemplates.Count == 0)
            {
                return null;
            }

            return base.GetRootViewModel(xmlElement);
        }

        /// <summary>
        /// Gets the original catalog.
        /// </summary>
        protected override void GetOriginalCatalog()
        {
            // Null targets are passed as null, not as an empty list.
            this.Context.Query<XElement>(new GetPurgeCatalog { Targets = this.Targets != null ? this.Targets.Cast<object>().ToList() : null }, this.LoadCatalog);
        }

        /// <summary>
        /// Generates the folder model.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <returns>folder view model</returns>
        protected override CatalogFolderViewModel GenerateFolderViewModel(string name)
        {
            return new PurgeFolderViewModel(this) { NameToShow = name };
        }

        /// <summary>
        /// Generates the reference model.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="id">The identifier.</param>
        /// <returns>reference view model</returns>
        protected override CatalogReferenceViewModel GenerateReferenceViewModel(CatalogBaseTemplateViewModel sender, string id)
        {
            return new PurgeReferenceViewModel(sender, this) { Id = id };
        }

        /// <summary>
        /// Gets the help context.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <param name="invokeContext">The invoke context.</param>
        /// <returns>Help Context.</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.PurgeDialog", false, string.Empty);
        }

        /// <summary>
        /// Определяет, может ли этот объект обработать запрос на контекстную справку.
        /// </summary>
        /// <param name="item">The item.</param><param name="invokeContext">The invoke context.</param>
        /// <returns>
        /// Ответ содержит true, если объект может обработать запрос; в противном случае — ложь.
        /// </returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This only handles requests that carry no specific help item, so item-level help
            // falls through to other providers.
            return item.HelpItem == null;
        }
    }
}
