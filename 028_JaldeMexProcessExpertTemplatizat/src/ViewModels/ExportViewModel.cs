/*
 * Drives the export dialog. Once the base dialog has built a catalog, it asks the user for a
 * target file through Sbk.Save and runs an Export command with that catalog through the context.
 * On success it downloads the resulting server file to the chosen path. IsLock marks the dialog
 * busy from the file choice on: a cancelled choice, or a failed or aborted command, clears it. The
 * catalog comes from a GetCatalog query for the dialog's targets, with LoadCatalog as the
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.Templatization.Queries;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    public class ExportViewModel : CatalogDialogViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportViewModel"/> class.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="dialog">The dialog.</param>
        public ExportViewModel(List<Entity> sender, IViewFrame frame, IModalDialogFeedback dialog)
            : base(sender, frame, dialog)
        {
            this.RootName = CommonResources.Resources.TextResources.LabelTemplateExplorer;
            this.ActionDescription = CommonResources.Resources.TextResources.Export;
            this.LockMessage = String.Format(CultureInfo.CurrentCulture, Strings.LoadingMessage, Strings.Catalog);
            this.EmptyFlatListMessage = Strings.MsgxEmptyExportTemplates;
            this.EmptyTreeListMessage = Strings.MsgxEmptyExport;
            this.DialogDescription = Strings.MsgxExportDialog;
            this.WaringVisiblity = true;
        }

        /// <summary>
        /// Called when the catalog is completely generated.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        protected override void OnCatalogGenerated(XElement catalog)
        {
            // The lock is set before the save dialog opens. A null file name means the user
            // cancelled, so the lock is released and no export runs.
            IsLock = true;
            string fileName = Sbk.Save();
            if (fileName != null)
            {
                Export(catalog, fileName);
            }
            else
            {
                IsLock = false;
            }
        }

        /// <summary>
        /// Exports the specified catalog.
        /// </summary>
        /// <param name="catalog">The catalog.</param>
        /// <param name="fileName">Name of the file.</param>
        private void Export(XElement catalog, string fileName)
        {
            // The lock message now names the export action, replacing the loading text set in the
            // constructor.
            this.LockMessage = String.Format(CultureInfo.CurrentCulture, Strings.MsgxCatalogxActionExecute, this.ActionDescription);
            // The chosen file name is passed as the command's extra argument and comes back to
            // OnExportExecuted as args[0]. The fault suppression option comes from the context.
            this.Context.Execute(
                new Templatization.Commands.Export { Catalog = catalog },
                OnExportExecuted,
                fileName,
                TemplatizationContext.GlobalFaultSuppression);
            
            // Clears any wait cursor on the UI thread. Mouse.OverrideCursor is only touched when
            // that thread is STA, since WPF input requires an STA thread.
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () => { if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA) Mouse.OverrideCursor = null; });
            CloseDialog(MessageBoxResult.OK);
        }

        /// <summary>
        /// Called when [export executed].
        /// </summary>
        /// <param name="invocation">The invocation handler.</param>
        /// <param name="args">The arguments.</param>
        private void OnExportExecuted(CommandInvocation invocation, object[] args)
        {
            // An aborted command and any other failure or missing result are handled the same way:
            // the dialog is unlocked and no download is attempted.
            if (invocation.Result != null && invocation.Result.Fault is FoundationEssentials.FaultContracts.AbortFault)
            {
                IsLock = false;
                return;
            }

            if (invocation.Result == null || !invocation.Result.IsSuccess)
            {
                IsLock = false;
                return;
            }

            var fileName = args[0].ToString();

            // A successful result of type ResultObject<string> supplies the server file that
            // Sbk.Download copies to the client path before closing the dialog. Any other result
            // type leaves the dialog untouched.
            var result = invocation.Result as ResultObject<string>;
            if (result != null)
            {
                Sbk.Download(result.Result, fileName, () => CloseDialog(MessageBoxResult.OK));
            }
        }

        /// <summary>
        /// Get the original catalog.
        /// </summary>
        protected override void GetOriginalCatalog()
        {
            // With no targets, GetCatalog receives a null list rather than an empty one.
            Context.Query<XElement>(
                new GetCatalog { Targets = this.Targets != null ? this.Targets.Cast<object>().ToList() : null },
                LoadCatalog);
        }

        #region IContextualHelpProvider Membres

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("GT.ExportDialog", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Only requests with no specific help item are handled, and they all map to the same
            // export-dialog help context.
            return item.HelpItem == null;
        }

        #endregion
    }
}
