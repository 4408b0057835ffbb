using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using System.IO;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Globalization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Repository;
using JaldeMex.ProcessExpert.Vjc.Templatization.Commands;
using JaldeMex.ProcessExpert.Vjc.Templatization.Queries;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.Tools;
using Genie = JaldeMex.ProcessExpert.Vjc.Templatization.Genie;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea
{
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Helper.")]
    public static class Helper
    {
        #region Subject properties and methods

        /// <summary>
        /// Define the slash for URL.
        /// </summary>
        public const Char UrlSlash = '/';
        
        /// <summary>
        /// Expects a slash-separated value of at least three segments, "include/library/type";
        /// "a/b/c" gives "c", and fewer segments throw IndexOutOfRangeException.
        /// </summary>
        public static string GetGenieType(string type)
        {
           var types = type.Split(UrlSlash);
           return types[2];
        }

        /// <summary>
        /// Returns the second segment; "a/b/c" gives "b", and a value with no slash throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static string GetGenieLibrary(string type)
        {
            var types = type.Split(UrlSlash);
            return types[1];
        }

        /// <summary>
        /// Returns the first segment, which is the whole input when it contains no slash; "a/b/c"
        /// gives "a".
        /// </summary>
        public static string GetGenieInclude(string type)
        {
            var types = type.Split(UrlSlash);
            return types[0];
        }

        #endregion Subject properties and methods

        /// <summary>
        /// Process select file action.
        /// </summary>
        /// <param name="file">The file.</param>
        /// <param name="viewModel">The viewModel.</param>
        /// <param name="context">The context.</param>
        public static void ProcessSelectFiles(string file, TemplatizerViewModel viewModel, TemplatizationContext context)
        {
            // Update VM.
            viewModel.StartLoading();
            // The loading state and status are set before the worker starts, so the view shows
            // progress for the whole upload.
            viewModel.UpdateStatus(VjcTemplatizationTexts.UploadingFile);
            viewModel.IsLoadingCatalog = true;

            // Prepare the worker to put the file on the server.
            BackgroundWorker fileReadingWorker = FilesHelper.PutFileOnServerTemp(file, Path.GetExtension(file));

            // Add the include project once the file is on the server.
            fileReadingWorker.RunWorkerCompleted +=
                    ((sender, args) =>
                    {
                        // Result is the server-side path produced by the upload worker; if the
                        // worker failed or returned nothing, the loading state is ended.
                        if (args.Error != null || args.Cancelled || args.Result == null)
                        {
                            viewModel.IsLoadingCatalog = false;
                            viewModel.StopLoading();
                            return;
                        }

                        var argsData = args.Result.ToString();
                        viewModel.UpdateStatus(VjcTemplatizationTexts.GeneratingCatalog);

                        var command = new AddIncludeProject();
                        command.Path = argsData;
                        // The identifier is the file name without its extension, the same key
                        // ImportFile uses to look up existing content.
                        command.Identifier = Path.GetFileNameWithoutExtension(file);
                        context.Execute(
                            command,
                            ProcessAddIncludeProjectResult,
                            viewModel,
                            context);
                    });

            // Start the worker.
            fileReadingWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Processes the AddIncludeProject  command's result.
        /// </summary>
        /// <param name="invocation">The service invocation.</param>
        /// <param name="arguments">The subordinate arguments.</param>
        public static void ProcessAddIncludeProjectResult(ServiceInvocation invocation, params object[] arguments)
        {
            // The arguments are positional: index 0 is the view model and index 1 is the context,
            // in the order ProcessSelectFiles passes them.
            var viewModel = arguments[0] as TemplatizerViewModel;
            if (viewModel == null)
            {
                return;
            }

            var context = arguments[1] as TemplatizationContext;

            // A failure is reported but does not stop the flow, so the include root is reloaded
            // and the catalog flag is cleared in either case.
            if (!invocation.Result.IsSuccess)
            {
                context.Error(VjcTemplatizationTexts.Error, invocation.Result.ReasonForFailure, "Cube3D");
            }

            context.Execute(
                new GetIncludeRoot(),
                viewModel.GetIncludeRootResult);
            // Cleared right after the query is dispatched, not when its result arrives.
            viewModel.IsLoadingCatalog = false;
            viewModel.TooltipCloseButton = CommonResources.Resources.TextResources.ToolTipClose;
        }

        /// <summary>
        /// Asks the user to select a file to import.
        /// </summary>
        /// <param name="viewModel">The associated viewModel.</param>
        public static void SelectFileToImport(TemplatizerViewModel viewModel)
        {
            // Create OpenFileDialog
            OpenFileDialog grdOpenFileDialog = new OpenFileDialog
            {
                Title = string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, ((Genie)((DefaultFrameContext)viewModel.Context).Aggregate).Identifier, VjcTemplatizationTexts.SelectFileImport),
                Multiselect = false,
                Filter = VjcTemplatizationTexts.VjcFileFilter,
            };

            // Process open file dialog box results
            bool? result = grdOpenFileDialog.ShowDialog();
            // Test result.
            if (result != true)
            {
                // A cancelled dialog or one closed without a choice returns false or null; both
                // leave the view model untouched.
                return;
            }

            // Get the resource key.
            var resource = "IxLibrary";
            // Falls back to the "IxLibrary" resource key when the edited original has no graphic
            // design.
            GraphicDesign type = viewModel.Context.GetGraphicDesign(viewModel.Context.Editor.Original);
            if (type != null)
            {
                resource = type.GraphicResourceKey;
            }

            // Create the title detail for the message box.
            string titleDetail = string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, string.Format(CultureInfo.InvariantCulture, Strings.TemplateFormat, viewModel.Context.Editor.Original.Identifier, viewModel.Context.Editor.Original.Version), VjcTemplatizationTexts.ReplaceOrIgnore);

            // The full path is used to read and upload the file, and the safe (name-only) file
            // name is used for the existing-content lookup and the message text.
            ImportFile(viewModel, grdOpenFileDialog.FileName, grdOpenFileDialog.SafeFileName, titleDetail, resource, viewModel.Context);
        }

        /// <summary>
        /// Imports the <paramref name="selectedFileName"/>.
        /// </summary>
        /// <param name="viewModel">The associated viewModel.</param>
        /// <param name="context">Context to execute the importation.</param>
        /// <param name="selectedFileName">The file name of the file to be imported.</param>
        /// <param name="selectedSafeFileName">The safe file name of the file to be imported.</param>
        public static void SelectFileToImport(TemplatizerViewModel viewModel, TemplatizationContext context, string selectedFileName, string selectedSafeFileName)
        {
            // This overload uses the plain replace-or-ignore text as the title and the fixed
            // "IxLibrary" resource, without any template identifier.
            ImportFile(viewModel, selectedFileName, selectedSafeFileName, VjcTemplatizationTexts.ReplaceOrIgnore, "IxLibrary", context);
        }

        /// <summary>
        /// Imports <paramref name="safeFileName"/> at <paramref name="fileName"/>.
        /// </summary>
        /// <param name="viewModel">The associated viewModel.</param>
        /// <param name="fileName">The file name of the file.</param>
        /// <param name="safeFileName">The safe file name of the file.</param>
        /// <param name="titleDetail">Details for the title.</param>
        /// <param name="resource">Resource for the title.</param>
        /// <param name="context">Context to execute the importation.</param>
        public static void ImportFile(TemplatizerViewModel viewModel, string fileName, string safeFileName, string titleDetail, string resource, TemplatizationContext context)
        {
            // Check if the content already exists.
            Content existingContent = viewModel.GetContent(Path.GetFileNameWithoutExtension(safeFileName));
            // Only a name that already exists triggers the version comparison and the
            // confirmation; a new name is imported without asking.
            if (existingContent != null)
            {
                var importProject = new VjcProject(fileName, ProjectState.Live);
                string importVersion = importProject.ReadProjectVersion();
                var message = string.Format(CultureInfo.CurrentUICulture, VjcTemplatizationTexts.ContentFound, safeFileName, existingContent.Version, importVersion);

                // Show message box.
                if (ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame, message, titleDetail, resource, MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No, null, null, false) == MessageBoxResult.No)
                {
                    // Declining ends the loading state and leaves the existing content unchanged.
                    viewModel.StopLoading();
                    return;
                }
            }

            // Import the file.
            ProcessSelectFiles(fileName, viewModel, context);
        }

        /// <summary>
        /// The dictionary ExportType to Icon Qualified ResourceKey.
        /// This is defined here to be shared by the templization basket in Basket workarea and
        /// the the templization work area TemplatizationServerCatalogTreeViewModel.
        /// </summary>
        public static Dictionary<string, string> TypeNameToIconResourceKey = new Dictionary<string, string>
            {
                { VjcTemplatizationTexts.AdvancedAlarm, "TwsVjcAdvancedAlarmDesign" },
                { VjcTemplatizationTexts.TrendTag, "TwsVjcTrendTagDesign" },
                { VjcTemplatizationTexts.VariableTag, "TwsVjcVariableTagDesign" },
                { VjcTemplatizationTexts.Equipment, "TwsVjcEquipmentDesign" },
                { VjcTemplatizationTexts.DigitalAlarm, "TwsVjcDigitalAlarmDesign" },
                { VjcTemplatizationTexts.Genie, "TwsVjcGenieDesign" },
            };
    }
}
