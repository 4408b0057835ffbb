/*
 * A tree-node view model for an asset workspace that handles renaming, copying, deleting and
 * opening the link editor. Setting Identifier to a new value after the first one sends an update
 * command through ProcessChangeName. A failed or concurrently blocked rename restores the old name
 * and sets CancelEditing. IsEditing takes a rename lock on the model when editing starts and
 * releases it when editing ends. OpenLinkEditor opens or reuses a hidden link-editor frame keyed
 * by the workspace key, view-locks the workspace and all its application instances, and can then
 * select one instance node in the editor.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor;
using JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.AssetsLink;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Interfaces;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Utilities.WPF;
using TextResources = JaldeMex.ProcessExpert.CommonResources.Resources.TextResources;
using IDeletable = JaldeMex.ProcessExpert.ClientEssentials.UIFramework.IDeletable;
using CommonHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.CommonHelper;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.AssetsLink
{
    /// <summary>
    /// Asset workspace view model
    /// </summary>
    public class AssetWorkSpaceViewmodel : WorkSpaceViewModel, ILinkEditorViewModel, IRenamable, ICopyable, IDeletable
    {
        /// <summary>
        /// Backing field for IsEditing; it changes only through the setter, which also takes or
        /// releases the rename lock.
        /// </summary>
        private bool _isEditing;
        private bool _cancelEditing;
        /// <summary>
        /// The display name shown and edited in the tree. It stays null until the first non-null
        /// assignment, and OnModelPropertyChanged refreshes it from the model.
        /// </summary>
        private string identifier;
        private string _identifierErrorMessage;

        public bool IsEditing
        {
            get
            {
                return _isEditing;
            }

            set
            {
                // Assigning the current value again does nothing, so the lock is neither acquired
                // nor released a second time.
                if (_isEditing != value)
                {
                    // Do not allow start editing if the left mouse button pressed state is undetermined and Do not allow if lock cannot be acquired.
                    if ((Mouse.LeftButton == MouseButtonState.Pressed && !_isEditing) ||
                        (value && !CanRename().Item2))
                    {
                        // Starting an edit while the left mouse button is held down is ignored.
                        // CanRename returns true in both items, so the lock test alone never
                        // blocks here.
                        return;
                    }

                    _isEditing = value;
                    if (_isEditing)
                    {
                        // The field is set before locking, so the lock follows the new editing
                        // state.
                        AcquireLockForRename();
                    }
                    else
                    {
                        ReleaseLockForRename();
                    }

                    RaiseViewModelPropertyChanged("IsEditing");
                }
            }
        }

        [RaisePropertyChanged]
        public bool CancelEditing
        {
            get
            {
                return _cancelEditing;
            }

            set
            {
                if (_cancelEditing != value)
                {
                    _cancelEditing = value;
                    RaiseViewModelPropertyChanged("CancelEditing");
                }
            }
        }
        [RaisePropertyChanged]
        public string NameChangeErrorIdentifier
        {
            // Holds the fault message from the last rename that failed; a completed rename clears
            // it.
            get { return _identifierErrorMessage; }
            set
            {
                if (!(_identifierErrorMessage == value))
                {
                    _identifierErrorMessage = value;
                    RaiseViewModelPropertyChanged("NameChangeErrorIdentifier");
                }
            }
        }

        public override string Identifier
        {
            get
            {
                return identifier;
            }
            set
            {

                // Null values and repeats of the same value are ignored.
                if (identifier != value && value != null)
                {
                    //The identifier check in domainobjectserive.update prevents change after validation failed
                    //Addded sequence check to accomodate Identifier while addin. Can be Removed if the behavior is changed.
                    if (identifier == null)
                    {
                        // The first assignment only initialises the name and sends nothing to the
                        // backend.
                        identifier = value;
                        RaiseViewModelPropertyChanged(() => Identifier);
                    }
                    else if (!identifier.Equals(value))
                    {
                        // ProcessChangeName does not store the new value in the field; the field
                        // changes only through OnModelPropertyChanged once the model reports its
                        // new Identifier, or is reset to oldValue on a fault.
                        ProcessChangeName(identifier, value);
                        RaiseViewModelPropertyChanged(() => Identifier);
                    }
                }
            }
        }



        /// <summary>
        /// Trigger the backend service to update the database, and refresh the UI.
        /// Can be overridden in the derived class.
        /// </summary>
        protected virtual void ProcessChangeName(string oldValue, string newValue)
        {
            // A rename that differs only in case or surrounding spaces, for example "WS1" to " ws1
            // ", is not sent. Raising the change makes the bound UI show the stored name again.
            if (oldValue.Trim().Equals(newValue.Trim(), StringComparison.OrdinalIgnoreCase))
            {
                RaiseViewModelPropertyChanged(() => Identifier);
                return;
            }

            // Cleared again in the invocation-completed callback, whether or not the command
            // fails.
            IsBusy = true;

            // Invoking the command through a service

            var command = UpdateProperty("Identifier", CommandInvokingEnvironments.UiThread, newValue, oldValue);
            // On a fault the error is shown, the old name is kept in the field, and CancelEditing
            // tells the view to leave edit mode.
            command.HandleFaults(res =>
            {
                NameChangeErrorIdentifier = res.Fault.Message;
                ViewModelMessageServiceHelper.ShowMessageBlockingAll(this, NameChangeErrorIdentifier, string.Format(CultureInfo.InvariantCulture, "{0}: {1}", oldValue, TextResources.ActionRename), IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Error);
                identifier = oldValue;
                CancelEditing = true;
            });
            command.OnInvocationCompleted(() =>
            {
                IsBusy = false;
                NameChangeErrorIdentifier = null;
                // A ConcurrentUsageFault also cancels the edit and re-raises Identifier so that
                // the UI shows the unchanged name. Any other outcome sets CancelEditing back to
                // false, ready for the next rename.
                if (command.Result != null && command.Result.Fault != null && command.Result.Fault.GetType() == typeof(ConcurrentUsageFault))
                {
                    CancelEditing = true;
                    RaiseViewModelPropertyChanged(() => Identifier); //This is to set the identifier to its original value.
                }
                else
                {
                    CancelEditing = false;
                }
            });
        }

        public AssetWorkSpaceViewmodel(object model, IViewFrame frame, IViewModel parent)
            : base(model, frame, parent)
        {
            IconResourceKey = "WorkspaceEditorIcon";
            IconBrushKey = "BR_SE_Spruce_green";

            ((AssetWorkSpace)(object)Model).InstancesPostionData.CollectionChanged += new NotifyCollectionChangedEventHandler(InstancesPostionDataCollectionChanged);

        }

        /// <summary>
        /// Handles selection of node on the UI when new application instance is added to Asset workspace
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void InstancesPostionDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var action = e.Action;
            switch (action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only additions are handled. Each new position goes to the link editor frame
                    // view model, or is skipped if the frame holds different content.
                    foreach (LinkedInstancePosition applicationInstance in e.NewItems)
                    {
                        (Frame.Content as LinkEditor.FrameViewModel)?.HandleNewlyAddedNode(applicationInstance);
                    }

                    break;
                default:
                    break;
            }
        }
        /// <summary>
        ///     Will cancel the rename
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void CancelRename(string propertyName)
        {
            // Only the Identifier property can be reverted. It takes the name from the model and
            // clears its validation errors.
            if (propertyName == "Identifier")
            {
                IIdentifiable entity = Model as IIdentifiable;
                if (entity != null)
                {
                    // The value still goes through the Identifier setter, so a model name that
                    // differs from the stored one is sent as a rename.
                    Identifier = entity.Identifier;
                    RemoveValidationErrors(propertyName);
                }
            }
        }

        /// <summary>
        /// Acquires the lock for the view models Model.
        /// </summary>
        private void AcquireLockForRename()
        {

            var entity = Model as Entity;
            // Models that are not entities are never locked.
            if (entity == null) return;

            var lockableEntity = entity as ILockableEntity;
            // The lock is requested only for lockable entities that are not already showing a
            // lock.
            if (lockableEntity != null && !lockableEntity.ShowLock)
            {
                Frame.DomainObjectService.ExecuteCommand(new SetViewFrameLock { Target = Model, Purpose = TextResources.ActionRename, IsLockIconRequired = true });
            }

        }

        /// <summary>
        /// Releases the lock for the view models Model.
        /// </summary>
        private void ReleaseLockForRename()
        {

            if (Model is Entity)
            {
                // Release is sent for any entity model, even when no lock was taken on acquire.
                Frame.DomainObjectService.ExecuteCommand(new ReleaseViewFrameLock { Target = Model });
            }
        }


        #region IRenamable Members

        /// <summary>
        /// Determines whether this instance can access the instantiation model.
        /// </summary>
        /// <returns></returns>
        public Tuple<bool, bool> CanRename()
        {
            // Item2 is read by the IsEditing setter as permission to take the rename lock.
            return new Tuple<bool, bool>(true, true);
        }

        /// <summary>
        /// Puts the folder and inline into edit mode.
        /// </summary>
        public void Rename()
        {
            // Stick to same route, by setting the IsEditing property
            IsEditing = true;
        }

        #endregion

        #region Helper methods

        /// <summary>
        /// Selects this node in the tree, then opens the editor with the given instance selected. A
        /// key of 0 opens the editor without selecting an instance.
        /// </summary>
        public void OpenAssetWorkspaceAndSelectedNode(long instanceKey)
        {
            SetSelected();
            OpenLinkEditor(instanceKey);
        }

        /// <summary>
        /// Set the asset workspace node as selected
        /// </summary>
        public void SetSelected()
        {
            ((WorkSpaceViewModel)(object)Parent).IsExpanded = true;
            
            // The selection is queued at background priority so that it runs after the parent
            // node's expansion has been processed.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                var assetLinkWorkspaceViewModel = (Frame.Content as FrameViewModel)?.TreeViewBrowserViewModel.AssetWorkspaceTreeViewModel;
                if (assetLinkWorkspaceViewModel != null)
                {
                    assetLinkWorkspaceViewModel.SelectedItem = this;
                }
            });
        }
        
        /// <summary>
        /// Opens the link editor 
        /// </summary>
        /// <param name="instanceKeyToSelectOnLoad">instance 'long' key to bring into view and select in linked editor</param>
        public void OpenLinkEditor(long instanceKeyToSelectOnLoad = 0)
        {
            // Check if asset workspace is already open
            var currentAssetWorkspace = (AssetWorkSpace)(object)Model;
            // The frame signature depends on the workspace key, so reopening the same workspace
            // finds the existing frame. The factory builds a new frame view model only when none
            // exists.
            var currentAssetWorkSpaceframe = new FrameCreationParameters(Frame.System, ClientContext.Instance.Host.MainApplicationName, "LinkEditor", typeof(LinkEditor.FrameViewModel), currentAssetWorkspace.Key, () => new AssetWorkSpaceFrameViewModel(currentAssetWorkspace, Frame)) { Hidden = true };
            
            // Recorded before OpenFrame so that the callback below can tell an existing frame,
            // which is activated, from a new one, which is shown.
            var frameActive = FramesManager.GetFrame(currentAssetWorkSpaceframe.Signature) != null;

            IViewFrame editorFrame;
            
            // Collect all keys to be locked
            var allKeys = new List<TransientEntityInfo>();
            // Every application instance and the workspace itself are view-locked together before
            // a new editor loads.
            if (Model != null)
            {
                foreach (ApplicationInstance instance in ((AssetWorkSpace)(object)Model)?.ApplicationInstances)
                {
                    allKeys.Add(new TransientEntityInfo { Entity = instance, Identifier = instance.Identifier });
                }
            }

            allKeys.Add(new TransientEntityInfo { Entity = currentAssetWorkspace, Identifier = currentAssetWorkspace.Identifier });

            var frameViewModel = Frame.Content as FrameViewModel;

            // The editor opens beside the currently active inner frame, or in the first default
            // work area if no frame is active.
            IViewFrame parentFrame = frameViewModel?.InnerWorkspace.AllFrames.FirstOrDefault(x => x.IsActive);

            if (parentFrame != null)
            {
                editorFrame = parentFrame.Owner.OpenFrame(currentAssetWorkSpaceframe);
            }
            else
            {
                var workspace = (Frame.Content as FrameViewModel).InnerWorkspace;
                editorFrame = workspace.FirstOrDefaultWorkArea.OpenFrame(currentAssetWorkSpaceframe);
            }

            editorFrame.IconResourceKey = "WorkspaceEditorIcon";
            
            // An already-loaded editor needs no new lock or data load; it is only brought forward.
            if (editorFrame.IsLoaded)
            {
                editorFrame.Activate();
                
                if (instanceKeyToSelectOnLoad != 0)
                {
                    BringIntoViewAndSelectNode(instanceKeyToSelectOnLoad, editorFrame);
                }
            }
            else
            {
                // The remaining steps run only after the view lock on all collected entities has
                // been acquired.
                editorFrame.DomainObjectService.ExecuteCommand(new AcquireViewLockOnFrame { EntitiesInfo = allKeys, Purpose = "editing workspace" }).ProceedWith(() =>
                {
                    if (frameActive)
                    {
                        editorFrame.Activate();
                    }
                    else
                    {
                        // A new frame is shown with int.MaxValue as the argument to Show.
                        editorFrame.Show(int.MaxValue);
                    }

                    editorFrame.IsGcForced = true;
                    editorFrame.Content.Title = Identifier;
                    CloseFrameHandler.EnableFrames(editorFrame, false);
                    // Data is loaded after the frame is shown, titled and set up, and any
                    // selection request comes after that.
                    editorFrame.LoadData();
                    
                    if (instanceKeyToSelectOnLoad != 0)
                    {
                        BringIntoViewAndSelectNode(instanceKeyToSelectOnLoad, editorFrame);
                    }
                });
            }
        }

        private static void BringIntoViewAndSelectNode(long instanceKeyToSelectOnLoad, IViewFrame editorFrame)
        {
            // Queued at background priority so that the search runs after pending dispatcher work,
            // such as building the editor's instance nodes.
            DispatchHelper.DispatcherQueueBackground(() =>
            {
                if (editorFrame.Content is LinkEditor.FrameViewModel assetWorkSpace)
                {
                    // Instances are matched by their ApplicationInstance key. No selection happens
                    // if no instance matches.
                    var instance =
                        assetWorkSpace.Instances.FirstOrDefault(
                              item => (item.Model as ApplicationInstance).Key.Equals(instanceKeyToSelectOnLoad));

                    if (instance != null)
                    {
                        assetWorkSpace.BringIntoView(instance);
                        assetWorkSpace.GraphBinder.SelectBlock(instance);
                    }
                }
            });

        }

        public bool AllowCopy()
        {
            return true;
        }

        /// <summary>
        /// Cut and copy to workspace only allows for text
        /// </summary>
        /// <returns></returns>
        public string CopyDataTextFormat()
        {
            // Returns an empty string when the model is not an AssetWorkSpace.
            var targetWorkspace = Model as AssetWorkSpace;
            if (targetWorkspace == null)
            {
                return string.Empty;
            }

            // Format is "identifier;database;type name", for example
            // "WS1;Main;JaldeMex...AssetWorkSpace".
            return targetWorkspace.Identifier + ";" + targetWorkspace.Database + ";" + targetWorkspace.GetType()?.ToString();
        }

        public Entity CopyDataInternalFormat()
        {
            return Model as AssetWorkSpace;
        }

        #endregion

        public long FindSystemKey()
        {
            return CommonHelper.FindSystem(Frame).Key;
        }
        /// <summary>
        /// Only Identifier changes are handled. They write straight to the field, not through the
        /// setter, so that a backend-confirmed name does not start another rename.
        /// </summary>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Identifier")
            {
                identifier = (Model as AssetWorkSpace).Identifier;
                RaiseViewModelPropertyChanged(() => Identifier);
            }
        }

        #region IDeletable Members
        
        /// <summary>
        /// The display name.
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the full path.
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// Gets the display type name.
        /// </summary>
        /// <value>
        /// The display type name.
        /// </value>
        public override string DisplayTypeName
        {
            get { return TextResources.AssetWorkspace; }
        }

        public string ConfirmationMessage()
        {
            return string.Format(CultureInfo.InvariantCulture, TextResources.DeleteConfirmationMessage, DisplayTypeName);
        }

        public string ConfirmationTitle()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Identifier, TextResources.ActionDelete);
        }

        public DeleteConfirmationData CanDelete()
        {
            DeleteConfirmationData canDelete;
            // Both cases allow deletion. An ApplicationRoot model only hides the confirmation.
            if ((Model is ApplicationRoot))
            {
                canDelete = new DeleteConfirmationData() { IsVisible = false, CanDelete = true };
            }
            else
            {
                canDelete = new DeleteConfirmationData() { IsVisible = true, CanDelete = true };
            }

            return canDelete;
        }

        /// <summary>
        /// If this object type overrides the CanDelete method in ModelAdapterBase, it must provide an override of
        /// this method to return itself
        /// </summary>
        /// <returns></returns>
        public IDeletor GetDeletor()
        {
            // Deletion goes through the parent root view model; the result is null if the parent
            // is of another type.
            return Parent as AssetWorkSpaceRootViewModel;
        }

        /// <summary>
        /// Gets the user confirmation.
        /// </summary>
        /// <param name="confirmationTitle">Confirmation title</param>
        /// <param name="confirmationMessage">Confirmation message</param>
        /// <param name="targetCount">Total number of objects to be deleted</param>
        /// <returns>
        /// True - If confirmed, else false.
        /// </returns>
        public bool GetUserConfirmation(string confirmationTitle, string confirmationMessage, int targetCount)
        {
            var viewModel = this as IViewModel;
            // A single target uses this node's icon, while several targets use the "Application"
            // icon.
            var iconName = targetCount == 1 ? ((InteractiveViewModelBase)(object)viewModel).IconResourceKey : "Application";

            bool deleteConfirmed;
            // Several targets get a plain yes/no box. One target gets a detail box showing its
            // identifier and description. Both boxes default to No.
            if (targetCount > 1)
            {
                deleteConfirmed = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame, confirmationMessage, confirmationTitle, iconName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No) == MessageBoxResult.Yes;
            }
            else
            {
                var assetWorkspace = this as WorkSpaceViewModel;
                var identifier = assetWorkspace.Identifier;
                var description = assetWorkspace.Description;
                var message = ViewModelMessageServiceHelper.GetDetailMessageBox(identifier, description, iconName, viewModel.Frame);

                message.IconFill = "SE_Spruce_green";
                message.OverrideContentFill = true;
                deleteConfirmed = ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(viewModel.Frame, confirmationMessage, confirmationTitle, iconName, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No, message) == MessageBoxResult.Yes;
            }
            // True only when the user answers Yes.
            return deleteConfirmed;
        }
        #endregion

    }
}
