/*
 * Turns import feedback requests into modal dialogs on the WPF dispatcher thread and sends the
 * user's answers back. The import handlers build an ImportDialog titled with an identifier taken
 * from the view model. ShowImportDialog then blocks until the dialog closes, copies the selected
 * instances and workspaces into an ImportFeedbackReply carrying the same RequestGuid, and posts it
 * through the frame's DomainObjectService. Conflict feedback follows the same pattern: conflict
 * records become ConflictItemViewModels, and the choices made in the dialog become ResolvedInfo
 * entries in the posted reply. HandleImportCompletion only displays a summary dialog for a
 * finished import.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Import;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Views;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.Application.Commands.Feedbacks;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    /// <summary>
    /// Contains command processing of the Application model root.
    /// </summary>
    public static class CommandProcessing
    {
        /// <summary>
        /// Handles the import completion.
        /// </summary>
        /// <param name="frame">The frame.</param>
        /// <param name="importResult">The import result.</param>
        public static void HandleImportCompletion(IViewFrame frame, ImportResult importResult)
        {
            // Dispatcher.Invoke is synchronous, so the calling thread waits until the delegate,
            // including the modal dialog, has finished on the UI thread.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // A null result shows no summary at all; the check runs inside the dispatched
                // delegate, so the thread switch still happens.
                if (importResult == null)
                {
                    return;
                }

                // The icon geometry comes from the application resource "Application"; if
                // TryFindResource finds nothing, the as-cast leaves Data null and the dialog still
                // opens.
                var dialogView = new ImportSummaryView()
                {
                    DataContext = new DialogViewModel(importResult),
                    Title = string.Format(CultureInfo.CurrentCulture, TextResources.ImportSummary),
                    IconPath = new Path()
                    {
                        Data = System.Windows.Application.Current.TryFindResource("Application") as System.Windows.Media.Geometry
                    }
                };

                ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(frame, dialogView, false);
            });
        }

        /// <summary>
        /// Process the command of the Application model root.
        /// </summary>
        /// <param name="viewModel">The view model of the viewmodel root.</param>
        /// <param name="importFeedback">The import feedback.</param>
        public static void ImportCommandProcessing(BaseItemViewModel viewModel, ImportFeedback importFeedback)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                // The reply reuses the request's RequestGuid, so the posted answer is tied to the
                // feedback request it answers.
                var importReply = new ImportFeedbackReply() { RequestGuid = importFeedback.RequestGuid, ImportableObjectInfo = new AppImportableObjectInfo() };
                var rootViewModel = viewModel as RootViewModel;
                // The title identifier is chosen as follows: the root uses its System value, other
                // items use Identifier, and a top-level non-root item uses its folder DisplayName.
                var identifier = rootViewModel != null ? rootViewModel.System : viewModel.Identifier;
                // A non-root item without a parent is cast to FolderViewModel here, so such an
                // item must be a folder or the cast throws.
                if (viewModel.Parent == null && rootViewModel == null)
                {
                    identifier = ((FolderViewModel)viewModel).DisplayName;
                }

                // The title reads "identifier: Import" in the current UI culture, and dropping
                // onto the dialog is turned off.
                var importDialgView = new ImportDialog()
                {
                    DataContext = new ImportDialogViewModel(importFeedback, viewModel),
                    Title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", identifier, TextResources.Import),
                    AllowDrop = false,
                    TitleIconVisibility = Visibility.Visible
                };

                ShowImportDialog(viewModel, importDialgView, importReply);
            });
        }

        /// <summary>
        /// Process the import command of the Application model root.
        /// </summary>
        /// <param name="viewModel">The view model of the viewmodel root.</param>
        /// <param name="importFeedback">The import feedback.</param>
        public static void ImportCommandProcessing(InteractiveViewModelBase viewModel, ImportFeedback importFeedback)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                var importReply = new ImportFeedbackReply() { RequestGuid = importFeedback.RequestGuid, ImportableObjectInfo = new AppImportableObjectInfo() };
                // Only a WorkSpaceViewModel opens a dialog; for any other view model nothing is
                // shown and no reply is posted.
                if (viewModel is WorkSpaceViewModel aEditor)
                {
                    string identifier = aEditor.Identifier;
                    var importDialgView = new ImportDialog()
                    {
                        DataContext = new ImportDialogViewModel(importFeedback, viewModel),
                        Title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", identifier, TextResources.Import),
                        AllowDrop = false,
                        TitleIconVisibility = Visibility.Visible
                    };

                    ShowImportDialog(viewModel, importDialgView, importReply);
                }
            });
        }

        /// <summary>
        /// Shows the import dialog modally, then reads the state the user left in its view model to
        /// fill and post the reply; the view's DataContext must be an ImportDialogViewModel.
        /// </summary>
        private static void ShowImportDialog(InteractiveViewModelBase viewModel, ImportDialog view, ImportFeedbackReply reply)
        {
            // This call returns only after the dialog closes, so the code below reads the user's
            // final selections.
            ViewModelMessageServiceHelper.ShowDialogBlockingAll(viewModel, view, false);

            // The using block disposes the dialog view model once the reply has been built and
            // posted.
            using (var importDialogViewModel = (ImportDialogViewModel)view.DataContext)
            {
                // Close signals confirmation; only then are the record lists created and filled,
                // and a cancelled dialog leaves them as the reply was created.
                if (importDialogViewModel.Close)
                {
                    reply.ImportableObjectInfo.InstanceRecords = new List<ApplicationInstanceInfo>();
                    // Only checked instances are copied, so every copied record has IsSelected set
                    // to true.
                    foreach (NodeItemViewModel item in importDialogViewModel.Instances.Where(item => item.IsSelected))
                    {
                        var info = new ApplicationInstanceInfo()
                        {
                            Description = item.Description,
                            Identifier = item.Identifier,
                            IsSelected = item.IsSelected,
                            Location = item.Location,
                            TemplateIdentifier = item.TemplateIdentifier,
                            TemplateVersion = item.TemplateVersion,
                            Action = item.Action,
                            UniqueId = item.UniqueId
                        };
                        reply.ImportableObjectInfo.InstanceRecords.Add(info);
                    }

                    reply.ImportableObjectInfo.WorkSpaceRecords = new List<AssetWorkspaceInfo>();
                    // Workspaces are filtered the same way; only their identifier, action and
                    // action validity are passed back.
                    foreach (NodeItemViewModel item in importDialogViewModel.Workspaces.Where(item => item.IsSelected))
                    {
                        var info = new AssetWorkspaceInfo()
                        {
                            Identifier = item.Identifier,
                            Action = item.Action,
                            IsValidAction = item.IsValidAction
                        };
                        reply.ImportableObjectInfo.WorkSpaceRecords.Add(info);
                    }

                    reply.ImportableObjectInfo.IsRelativePath = importDialogViewModel.IsRelativePath;
                }

                // The reply is posted whether or not the user confirmed, so the requester always
                // receives an answer for its RequestGuid.
                reply.Confirmed = importDialogViewModel.Close;
                viewModel.Frame.DomainObjectService.PostFeedback(reply);
            }
        }

        /// <summary>
        /// Imports the conflict command processing.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="importConflictFeedback">The import conflict feedback.</param>
        public static void ImportConflictCommandProcessing(InteractiveViewModelBase viewModel, ImportConflictFeedback importConflictFeedback)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                var importConflictReply = new ImportConflictFeedbackReply() { RequestGuid = importConflictFeedback.RequestGuid, ResolvedList = new List<ResolvedInfo>() };
                string identifier;
                var rootViewModel = viewModel as RootViewModel;
                var xEditor = viewModel as WorkSpaceViewModel;
                // A workspace editor supplies its own identifier; any other view model is treated
                // as a BaseItemViewModel, and the cast throws if it is not one.
                if (xEditor != null)
                {
                    identifier = xEditor.Identifier;
                }
                else
                {
                    identifier = rootViewModel != null ? rootViewModel.System : ((BaseItemViewModel)viewModel).Identifier;
                    // As in the import handler, a parentless non-root item must be a
                    // FolderViewModel, whose DisplayName becomes the title.
                    if (((BaseItemViewModel)viewModel).Parent == null && rootViewModel == null)
                    {
                        identifier = ((FolderViewModel)viewModel).DisplayName;
                    }
                }

                ObservableCollection<ConflictItemViewModel> conflictViewModels = ConstructConflictItemViewModels(importConflictFeedback);
                // The dialog view model gets the frame and RequestGuid through
                // FeedbackRequestContext, together with the conflict rows built above.
                var importConflictDialgView = new ImportConflictDialog()
                {
                    DataContext = new ImportConflictViewModel(new FeedbackRequestContext(viewModel.Frame, importConflictFeedback.RequestGuid), conflictViewModels),
                    Title = string.Format(CultureInfo.CurrentUICulture, "{0}: {1}", identifier, TextResources.ApplicationImportConflicts),
                    AllowDrop = false,
                    TitleIconVisibility = Visibility.Visible
                };

                ViewModelMessageServiceHelper.ShowDialogBlockingAll(viewModel, importConflictDialgView, false);

                using (var importConflictDialogViewModel = (ImportConflictViewModel)importConflictDialgView.DataContext)
                {
                    // Confirmed must be set before ResolvedConflictInformation runs, because that
                    // method reads reply.Confirmed to decide whether to fill the list.
                    importConflictReply.Confirmed = importConflictDialogViewModel.Confirmation;
                    ResolvedConflictInformation(importConflictReply, importConflictDialogViewModel);

                    viewModel.Frame.DomainObjectService.PostFeedback(importConflictReply);
                }
            });
        }

        /// <summary>
        /// Adds one ResolvedInfo per conflicting instance, in the dialog's order, with the chosen
        /// action and the possibly edited new name; an unconfirmed reply keeps an empty list.
        /// </summary>
        private static void ResolvedConflictInformation(ImportConflictFeedbackReply reply, ImportConflictViewModel dialogViewModel)
        {
            if (reply.Confirmed)
            {
                foreach (ConflictItemViewModel item in dialogViewModel.ConflictingInstances)
                {
                    reply.ResolvedList.Add
                        (
                         new ResolvedInfo
                          {
                              Action = item.SelectedAction,
                              NewInstanceName = item.NewInstanceName
                          }
                        );
                }
            }
        }

        /// <summary>
        /// Builds one row per conflict record, keeping the feedback's order; blank or whitespace
        /// identifiers and templates are shown as the NotApplicable text, while names are copied as
        /// they are.
        /// </summary>
        private static ObservableCollection<ConflictItemViewModel> ConstructConflictItemViewModels(ImportConflictFeedback importConflictFeedback)
        {
            var conflictViewModels = new ObservableCollection<ConflictItemViewModel>();
            foreach (ConflictInfo conflictInfo in importConflictFeedback.ImportConflictObjectInfo.ConflictInstanceRecords)
            {
                var conflictViewModel = new ConflictItemViewModel()
                {
                    NewInstanceIdentifier = string.IsNullOrWhiteSpace(conflictInfo.NewInstanceIdentifier) ? ApplicationTextResources.NotApplicable : conflictInfo.NewInstanceIdentifier,
                    NewInstanceName = conflictInfo.NewInstanceName,
                    OldInstanceIdentifier = string.IsNullOrWhiteSpace(conflictInfo.OldInstanceIdentifier) ? ApplicationTextResources.NotApplicable : conflictInfo.OldInstanceIdentifier,
                    OldInstanceName = conflictInfo.OldInstanceName,
                    Template = string.IsNullOrWhiteSpace(conflictInfo.Template) ? ApplicationTextResources.NotApplicable : conflictInfo.Template
                };
                // The comparison is exact and case-sensitive: "Update" enables updating and marks
                // the row Update, "Create" marks it Create, and any other value leaves both at
                // their defaults.
                if (conflictInfo.Action == "Update")
                {
                    conflictViewModel.EnableUpdate = true;
                    conflictViewModel.Conflict = ConflictItemAction.Update;
                }
                else if (conflictInfo.Action == "Create")
                {
                    conflictViewModel.Conflict = ConflictItemAction.Create;
                }

                conflictViewModels.Add(conflictViewModel);
            }

            return conflictViewModels;
        }
    }
}
