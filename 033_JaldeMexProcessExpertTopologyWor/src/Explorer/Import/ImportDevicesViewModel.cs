using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Commands.ExportImport;
using JaldeMex.ProcessExpert.TopologyWorkArea.Controls;
using JaldeMex.ProcessExpert.TopologyWorkArea.Resources;
using JaldeMex.ProcessExpert.TopologyWorkArea.Source.Explorer.Catalog;
using System.Xml.XPath;
using JaldeMex.ProcessExpert.Branding;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Import
{
    using Csv = JaldeMex.ProcessExpert.TopologyWorkArea.Source.Explorer.Catalog.Csv;

    /// <summary>
    /// Encapsulates the logic of importing devices to a topology explorer node.
    /// </summary>
    public class ImportDevicesViewModel : ImportViewModel, IContextualHelpProvider
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImportDevicesViewModel"/> class.
        /// </summary>
        /// <param name="viewModelBase">Base class for View model.</param>
        /// <param name="frame">Name of the view.</param>
        /// <param name="dialog">Dialog object</param>
        /// <param name="allTargetBusyItems">Busy Item</param>
        public ImportDevicesViewModel(ViewModelBase viewModelBase, IViewFrame frame, ModalDialogWithFeedback dialog, List<IBusyIndicator> allTargetBusyItems)
            : base(viewModelBase, frame, dialog, allTargetBusyItems)
        {
        }

        /// <summary>
        /// Gets the localized title of the dialog box.
        /// </summary>
        public override string DialogTitle
        {
            get
            {
                return TextResources.ImportDevices;
            }
        }

        /// <summary>
        /// XPath relative to the first element under the catalogue root, selecting every child
        /// element of its "Children" node.
        /// </summary>
        private readonly string childrenNode = "Children/*";
       
        /// <summary>
        /// Gets the original catalog.
        /// </summary>
        protected override void GetOriginalCatalog()
        {
            var viewTitle = Context.ViewFrame.ViewTitle;
           
            // The view title is passed as the file to load; a null result means nothing could be
            // read and puts the dialog into its error state without uploading.
            var csvData = Csv.Load(viewTitle);

            if (csvData == null)
            {
                ErrorState = true;
                return;
            }

            // Upload is asynchronous; a failure only closes the dialog, and success continues in
            // OnUploaded.
            Csv.Upload(csvData, false, OnUploaded, OnUploadException);
        }

        private void OnUploadException(Exception expcetion)
        {
            CloseDialog();
        }

        private void OnUploaded(string serverFile)
        {
            // The server path is kept so the second upload in OnCatalogGenerated can update the
            // same file.
            File = serverFile;

            Context.Execute(
                new ImportDevicesSynchronize { File = File },
                OnCatalogSynchronized);
        }

        private void OnCatalogSynchronized(CommandInvocation invocation, object[] e)
        {
            try
            {

                // A failed result shows its fault message, then falls through to the else branch
                // below, which closes the dialog. A failed result without a fault closes the
                // dialog with no message.
                if (invocation.Result != null && !invocation.Result.IsSuccess && invocation.Result.Fault != null)
                {
                    ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                          this,
                          invocation.Result.Fault.Message,
                          TextResources.LabelError,
                          "TwsEquipment",
                          MessageBoxButton.OK,
                          MessageBoxImage.Error,
                          MessageBoxResult.OK);
                }

                if (invocation.Result != null && invocation.Result.IsSuccess)
                {
                    var catalog = ((ResultObject<XElement>)invocation.Result).Result;

                    if (
                        catalog != null
                        && ((catalog.Elements().First().XPathSelectElements(childrenNode).ToList().Count) == 0))
                    {
                        ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                            this,
                            TopologyTextResources.CsvFileHasNoData,
                            TextResources.LabelError,
                            "TwsEquipment",
                            MessageBoxButton.OK,
                            MessageBoxImage.Error,
                            MessageBoxResult.OK);

                        CloseDialog();

                        return;
                    }
                    
                    LoadCatalog(catalog);
                }
                else
                {
                    // Reached for a null result as well as a failed one, so the dialog never stays
                    // open waiting for a catalogue.
                    CloseDialog();
                }
            }
            catch (Exception exception)
            {
                CloseDialog();

                // Rethrowing the caught variable this way resets the stack trace to this line; the
                // dialog is already closed before the exception propagates.
                throw(exception);
            }
        }

            /// <summary>
            /// Called when a catalogue has been generated.
            /// </summary>
            /// <param name="catalog">The catalogue representing the device.</param>
            protected override void OnCatalogGenerated(XElement catalog)
        {
            // The reviewed catalogue is merged back into the uploaded file and uploaded a second
            // time with the flag set to true; the import runs only after that upload completes.
            Csv.Upload(Csv.Update(File, catalog), true, Import);
        }

        /// <summary>
        /// Gets the command to execute to import the catalog.
        /// </summary>
        /// <param name="serverFile">The server path of the file that contains the catalog.</param>
        /// <returns>
        /// Returns the command to execute to import the catalog.
        /// </returns>
        protected override UserCommand GetCommand(string serverFile)
        {
            var command = new ImportDevices { ImportFile = serverFile };

            // With an absolute path the target is left null, so the import does not place devices
            // under the selected node.
            command.Target = IsAbsolutePath ? null : this.Target;

            return command;

        }

        /// <summary>
        /// Help Context for a code based contextual help provider.
        /// </summary>
        /// <param name="item">This parameter indicates UI element at the cursor
        /// position to invoke contextual help. This is always null for Dialog based Views</param>
        /// <param name="invokeContext">This parameter provides information on how the request for contextual help
        ///  was made. This distinguishes between F1 and '?'/help, which can be used in case of Dialog based Views,
        ///  to give different kind of help for same View.</param>
        /// <returns>
        /// HelpContext object
        /// </returns>
        public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // The lite product installation gets its own help topic.
            if (BrandingResourceMapper.IsInstalledProductLite)
            {
                return new HelpContext("TE.ImportDeviceDialogASP", false, "");
            }

            return new HelpContext("TE.ImportDeviceDialog", false, "");
        }
    }
}
