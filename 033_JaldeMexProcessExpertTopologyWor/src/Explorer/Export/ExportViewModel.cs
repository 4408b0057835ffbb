/*
 * Drives the export dialog. Once the base class produces a catalog, OnCatalogGenerated asks the
 * user for a local .sbk path. Export then sends an Export command with that catalog through
 * Context, marks the target items busy and closes the dialog. When the command finishes,
 * OnExportExecuted either unlocks the view and reports the fault, or downloads the server-side
 * file to the chosen path. The chosen path travels through the command call as its first argument.
 */
namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Export
{
    using System.Collections.Generic;
    using System.Globalization;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;
    using System.Xml.Linq;

    using ClientEssentials.Exceptions;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Helpers;

    using Controls;

    using Data;

    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.FaultContracts;

    using Resources;

    using Topology.Commands.ExportImport;
    using Topology.Queries;

    using Utilities.WPF;

    using Catalog;

    /// <summary>
    /// Defines export view model.
    /// </summary>
    public class ExportViewModel : CatalogDialogViewModel, IContextualHelpProvider
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the ExportViewModel class.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="frame">A ViewFrame.</param>
        /// <param name="dialog">Modal dialog.</param>
        /// <param name="allTargetBusyItems">All items which will be disabled while waiting for server respond about export operation.</param>
        public ExportViewModel(IEnumerable<Entity> sender, IViewFrame frame, ModalDialogWithFeedback dialog, List<IBusyIndicator> allTargetBusyItems) : base(sender, frame, dialog, allTargetBusyItems)
        {
            // These three texts feed the shared dialog layout of the base view model, so the same
            // base serves export with export-specific wording.
            this.DialogDescription = TopologyTextResources.MsgxExportDialog;
            this.EmptyTreeListMessage = TopologyTextResources.MsgxEmptyExport;
            this.ActionDescription = TopologyTextResources.Export;
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Loads Catalog Data
        /// </summary>
        /// <param name="catalog">Xml Element</param>
        /// <param name="args">Args param</param>
        protected override void LoadCatalog(XElement catalog, object[] args)
        {
            base.LoadCatalog(catalog, args);
            if (this.IsPasswordProtected)
            {
                // The literal "topological" fills the placeholder in the shared warning text,
                // which is only shown when the loaded catalog is password protected.
                this.ExportPasswordWarningMessage = string.Format(CultureInfo.InvariantCulture, TopologyTextResources.ExportWithPasswordProtectionWarningMsg, "topological");
            }
        }

        /// <summary>
        /// Method to be executed when Catalog is generated
        /// </summary>
        /// <param name="catalog"> Catalog element</param>
        protected override void OnCatalogGenerated(XElement catalog)
        {
            string file = Sbk.Save();
            if (file != null)
            {
                // Export is only reached with a non-null path, which it later hands to
                // OnExportExecuted.
                this.Export(catalog, file);
            }
            else
            {
                // A cancelled save dialog returns null; clearing IsLock releases the lock so the
                // user can act again.
                this.IsLock = false;
            }
        }

        /// <summary>
        /// Method to export current catalog
        /// </summary>
        /// <param name="catalog">Xml Element</param>
        /// <param name="fileName">File name</param>
        private void Export(XElement catalog, string fileName)
        {
            this.LockMessage = string.Format(CultureInfo.CurrentCulture, TopologyTextResources.MsgxCatalogxActionExecute, this.ActionDescription);
            // Blocks closing while the command is in flight; OnExportExecuted restores it before
            // looking at the result.
            this.Dialog.CanUserClose = false;

            if (this.AllTargetBusyItems != null)
            {
                // Every registered busy item is disabled here. The callback passed to
                // PostInvocationCompleteHandleBusyStatus below is what enables them again.
                this.AllTargetBusyItems.ForEach(x => x.IsBusy = true);
            }

            // fileName is passed as the invocation argument, so it comes back as args[0] in
            // OnExportExecuted.
            this.Context.Execute(new Export { Catalog = catalog }, this.OnExportExecuted, fileName).PostInvocationCompleteHandleBusyStatus(
                    () =>
                    {
                        if (this.AllTargetBusyItems != null)
                        {
                            this.AllTargetBusyItems.ForEach(x => x.IsBusy = false);
                        }
                    });

          // The cursor reset is marshalled to the application dispatcher, and Mouse is only
          // touched on an STA thread.
          DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher,
          () =>
          {
              if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
              {
                  Mouse.OverrideCursor = null;
              }
          });

          // The dialog closes here without waiting for the server's reply; the reply is handled
          // later by OnExportExecuted.
          this.CloseDialog(MessageBoxResult.OK);
        }

        /// <summary>
        /// Handles Export executed event
        /// </summary>
        /// <param name="invocation">A service invocation</param>
        /// <param name="args"> Args</param>
        private void OnExportExecuted(CommandInvocation invocation, object[] args)
        {
            this.Dialog.CanUserClose = true;
            // An abort is checked first, so it only unlocks and returns without showing any
            // message.
            if (invocation.Result != null && invocation.Result.Fault is AbortFault)
            {
                this.IsLock = false;
                return;
            }

            // A null result also counts as a failure, but every branch below needs a non-null
            // result, so a null result only unlocks.
            if (invocation.Result == null || !invocation.Result.IsSuccess)
            {
                this.IsLock = false;

                if (invocation.Result != null && invocation.Result.Fault is ExportImportFault)
                {
                    ViewModelMessageServiceHelper.ShowDetailedMessageBlockingAll(this, TopologyTextResources.EquipmentsNotFound, invocation.Result != null ? invocation.Result.ReasonForFailure : null, TopologyTextResources.Warning, "TwsEquipment", MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                    // After the missing-equipment warning, the catalog is requested again from the
                    // server so the dialog shows its current state.
                    this.GetOriginalCatalog();
                }
                else if (invocation.Result != null && invocation.Result.Fault is ConcurrentUsageFault)
                {
                    ClientExceptionHandler.ShowConcurrentUsageFault((ConcurrentUsageFault)invocation.Result.Fault);
                }
                else
                {
                    if (invocation.Result != null)
                    {
                        ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, invocation.Result.ReasonForFailure, JaldeMex.ProcessExpert.CommonResources.Resources.TextResources.LabelError, "TwsEquipment", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.OK, false);
                    }
                }
            }
            else
            {
                // Path the user picked in Sbk.Save, passed through Context.Execute.
                var fileName = args[0].ToString();
                // On success the result is expected to carry the server file path. A result of any
                // other type means nothing is downloaded.
                var result = invocation.Result as ResultObject<string>;

                // Download file to the pc
                if (result != null)
                {
                    // Sbk.Download copies the server file to fileName. Because a post action is
                    // given, its completion handler deletes the server temp file and then closes
                    // the dialog.
                    Sbk.Download(
                        result.Result,
                        fileName,
                        () =>
                        {
                            this.CloseDialog(MessageBoxResult.OK);
                        });
                }
            }
        }

        /// <summary>
        /// Get Original Catalog
        /// </summary>
        protected override void GetOriginalCatalog()
        {
            // Re-queries the catalog for the current targets. LoadCatalog then sets the password
            // warning again when needed.
            this.Context.Query<XElement>(new GetCatalog { Target = this.Targets }, this.LoadCatalog);
        }
        #endregion

        #region IContextualHelpProvider Members

        /// <summary>
        /// Gets Help Context
        /// </summary>
        /// <param name="item">contextual help data</param>
        /// <param name="invokeContext">context help invoke</param>
        /// <returns>help context</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Fixed help topic for this dialog, whatever item or invoke context is passed.
            return new HelpContext("TE.ExportDialog", false);
        }

        /// <summary>
        /// Can Handle IContextualHelpProvider
        /// </summary>
        /// <param name="item">Contextual Help Data</param>
        /// <param name="invokeContext">Contextual Help Invoke Context</param>
        /// <returns>return value</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Claims every help request, so the export dialog's topic is always used.
            return true;
        }
        #endregion
    }
}
