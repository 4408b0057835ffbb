/*
 * Implements the Delete command for lazy application folders and instances in the application
 * explorer. Before deleting, GetUserConfirmation shows a blocking dialog: a Yes/No question
 * normally, or an OK-only notice when the item's application browser has not loaded, in which case
 * it returns false. GetDeletableItems walks the selected targets and gathers instance keys,
 * recursing through nested application folders, into two lists. After deletion, OnDeleted passes
 * those lists and the frame saved during confirmation to the first project manager extension
 * found, if there is one.
 */
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Browser;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationUtils;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.Commands
{
    /// <summary>
    /// Bound to the Delete key and to the context menu of lazy folder and lazy instance view
    /// models, in the shared "Delete" behavior group, so one class serves both item kinds.
    /// </summary>
    [KeyInputGestureBinding(KeyData.Delete)]
    [CommandBinding(typeof(LazyApplicationFolderViewModel), CommandTriggers.InvokedFromContextMenu, 
        CommandInvokingEnvironments.WindowsApplication, "", DisplayCategory = 102, DisplayOrder = 1, SharedBehaviorGroup = "Delete")]
    [CommandBinding(typeof(LazyApplicationInstanceViewModel), CommandTriggers.InvokedFromContextMenu, 
                    CommandInvokingEnvironments.WindowsApplication, "ApplicationExplorer", DisplayCategory = 102, 
                    DisplayOrder = 1, SharedBehaviorGroup = "Delete")]
    public class DeleteLazyItemWrapper : MultiDeleteExplorerItem
    {
        /// <summary>
        /// Replaces the delete confirmation text with customized application delete confirmation text
        /// </summary>
        protected override bool GetUserConfirmation(string confirmationTitle, string confirmationMessage)
        {
            var target = (IViewModel) Target;
            // Saved for OnDeleted, which has no target of its own to read the frame from; until
            // this method runs it stays null.
            frame = target.Frame;
            // A single target shows its own icon key, while a multi-selection always uses the
            // generic "Application" icon.
            var icon = AllTargets.Count == 1 ? ((InteractiveViewModelBase) target).IconResourceKey : "Application";
            if (AllTargets.Count > 1)
            {
                // Only the first selected item is checked for browser loading, so a
                // multi-selection is blocked only when that first item's browser is not loaded.
                var instanceViewModel = AllTargets[0] as InstanceViewModel;
                var folderViewModel = AllTargets[0] as FolderViewModel;
                if(IsApplicationBrowserLoading(instanceViewModel,folderViewModel))
                    // If app browser is loading, disable delete confirmation dialog with only Ok button
                {
                    confirmationMessage = ApplicationWorkArea.Resources.ApplicationTextResources.CannotDeleteSelectedItems;

                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(target.Frame, confirmationMessage,
                                                                                      confirmationTitle, icon,
                                                                                      MessageBoxButton.OK,
                                                                                      MessageBoxImage.Asterisk,
                                                                                      MessageBoxResult.OK);

                    return false;
                }
                // Defaults to No, so closing the dialog any way other than choosing Yes means no
                // deletion.
                return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(target.Frame, confirmationMessage,
                    confirmationTitle,icon, MessageBoxButton.YesNo,MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;
            }
            // At most one of these casts succeeds for a given target; if neither does, the
            // identifier, description and kind text stay empty.
            var model = target as InstanceViewModel;
            var folderModel = target as FolderViewModel;
            string identifier = string.Empty;
            string description = string.Empty;
            string globalSyncWarning = string.Empty;
            if (model != null)
            {
                identifier = model.Identifier;
                description = model.Description;
                // The lower-cased resource text names the item kind and fills the first
                // placeholder of the CannotDeleteItem message; the identifier fills the second.
                globalSyncWarning = TextResources.Instance.ToLower(CultureInfo.CurrentUICulture);

            }
            if (folderModel != null)
            {
                identifier = folderModel.Identifier;
                description = folderModel.Description;
                globalSyncWarning = TextResources.Folder.ToLower(CultureInfo.CurrentUICulture);

            }

            if(IsApplicationBrowserLoading(model,folderModel))
                {
                        confirmationMessage = string.Format(CultureInfo.CurrentUICulture,
                                                        ApplicationWorkArea.Resources.ApplicationTextResources.
                                                            CannotDeleteItem,
                                                        globalSyncWarning, identifier);

                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(target.Frame, confirmationMessage,
                                                                                      confirmationTitle, icon,
                                                                                      MessageBoxButton.OK,
                                                                                      MessageBoxImage.Asterisk,
                                                                                      MessageBoxResult.OK);

                    return false;
                }

            // The detail box shows the item's identifier and description under the confirmation
            // text, using the spruce green icon fill in place of the default content fill.
            MessageBoxDetail messageBoxDetail = ViewModelMessageServiceHelper.GetDetailMessageBox(identifier, description, icon, target.Frame);
            messageBoxDetail.IconFill = "SE_Spruce_green";
            messageBoxDetail.OverrideContentFill = true;
            bool deleteResult = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(target.Frame, confirmationMessage,
                confirmationTitle, icon, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, messageBoxDetail) == MessageBoxResult.Yes;

        
            return deleteResult;
        }

        private bool IsApplicationBrowserLoading(InstanceViewModel instance, FolderViewModel folder)
        {
            // Since && binds tighter than ||, this is true when either given model exists and its
            // application browser is not loaded. For example, instance null and folder not loaded
            // gives true, and both null gives false.
            return instance != null && !instance.IsApplicationBrowserLoaded ||
                   folder != null && !folder.IsApplicationBrowserLoaded;
        }

        protected override void OnDeleted()
        {
            // Only the first extension implementing IProjectManagerExtension is used; with none
            // registered, nothing is done after deletion.
            var requirements =
                ClientContext.Instance.Host.AppExtension.GetExtensions().FirstOrDefault(
                    ext => ext is IProjectManagerExtension) 
                as IProjectManagerExtension;
            if (requirements != null)
            {
                // The keys are the ones collected by GetDeletableItems, so it must have run before
                // this call for the lists to be filled.
                requirements.HandleInstanceDeletionOrUpdate(frame, deletableInstanceKeys, linkedInstanceKeys);
            }
        }

        protected override void GetDeletableItems()
        {
            foreach (var target in AllTargets)
            {
                InstanceViewModel instanceViewModel = target as InstanceViewModel;
                if (instanceViewModel != null)
                {
                    // An instance view model whose model is not an Instantiation.Instance is not
                    // added here and falls through to the folder check below.
                    var childInstance = instanceViewModel.Model as Instantiation.Instance;
                    if (childInstance != null)
                    {
                        AddInstance(childInstance);
                        continue;
                    }
                }
                FolderViewModel folderViewModel = target as FolderViewModel;

                if (folderViewModel != null)
                {
                    // Folders whose model is not an ApplicationFolder contribute no keys.
                    var applicationFolder = folderViewModel.Model as Application.ApplicationFolder;
                    if (applicationFolder != null)
                    {
                        AddInstancesInFolder(applicationFolder);
                    }
                }
            }
        }

        private void AddInstancesInFolder(Application.ApplicationFolder applicationFolder)
        {
            if (applicationFolder != null)
            {
                if (applicationFolder.Instances.Count > 0)
                {
                    applicationFolder.Instances.ForEach(childInstance => AddInstance(childInstance));
                }
                if (applicationFolder.Folders.Count > 0)
                {
                    // Child folders that are not ApplicationFolder become null through the cast
                    // and are skipped by the null check at the top, so recursion covers the whole
                    // application-folder subtree.
                    applicationFolder.Folders.ForEach(folder => AddInstancesInFolder(folder as Application.ApplicationFolder));
                }
            }
        }

        private void AddInstance(Instantiation.Instance instance)
        {
            // The Contains check keeps each instance key once even if an instance is reached both
            // directly and through a selected parent folder; the linked keys below are appended
            // without such a check.
            if (deletableInstanceKeys.Contains(instance.Key) == false)
            {
                deletableInstanceKeys.Add(instance.Key);
            }
            linkedInstanceKeys.AddRange(ApplicationWorkArea.ApplicationUtilities.GetLinkedAndAssignedInstances(instance as Application.ApplicationInstance));
        }

        /// <summary>
        /// Keys of the selected instances and of every instance inside the selected folders, filled
        /// by GetDeletableItems and read in OnDeleted.
        /// </summary>
        private List<long> deletableInstanceKeys = new List<long>();

        /// <summary>
        /// Keys returned for each collected instance by GetLinkedAndAssignedInstances, passed along
        /// so the extension can handle the related instances.
        /// </summary>
        private List<long> linkedInstanceKeys = new List<long>();
        private IViewFrame frame = null;
    }
}
