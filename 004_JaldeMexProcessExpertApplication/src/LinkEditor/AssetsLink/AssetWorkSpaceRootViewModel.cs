#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer.AssetsLink;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Collections;
using JaldeMex.ProcessExpert.Core.DataObjects;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Systems;
using ViewModels = JaldeMex.ProcessExpert.ApplicationWorkArea.Source.Editors.LinkEditor.ViewModels;
using CommonHelper = JaldeMex.ProcessExpert.InstantiationWorkArea.Helper.CommonHelper;

#endregion


namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.AssetsLink
{
    /// <summary>
    /// Root View Model class for Hierarchical Asset Work Spaces
    /// </summary>
    public class AssetWorkSpaceRootViewModel : WorkSpaceViewModel, ISingleTargetPasteHandler, IDeletor
    {
        #region Private Fields

        /// <summary>
        /// Holds the same frame passed to the base constructor.
        /// </summary>
        private IViewFrame frame;

        // flag used to indicate create work space in progress
        private bool createChildInProgress;
        #endregion

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="AssetWorkSpaceRootViewModel"/> class.
        /// </summary>
        /// <param name="frame">
        /// The frame.
        /// </param>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <param name="parent">
        /// The parent.
        /// </param>
        public AssetWorkSpaceRootViewModel(IViewFrame frame, BaseEntity model, IViewModel parent) : base(model, frame, parent)
        {
            // The root node shows the frame's icon with a fixed brush key.
            this.IconResourceKey = frame.IconResourceKey;
            this.IconBrushKey = "BR_SE_Spruce_green";
            // Created before AddWorkSpaces, which adds into it.
            this.WorkSpaces = new ObservableCollection<WorkSpaceViewModel>();
            this.Identifier = model.Identifier;
            this.IsExpanded = true;

            this.frame = frame;
            // The frame content must be a SystemsDomainExplorerViewModel, or the cast throws. The
            // subscription below keeps this view model reachable from the system model.
            var source = (SystemsWorkArea.Explorer.SystemsDomainExplorerViewModel)this.frame.Content;
            source.Model.PropertyChanged -= this.SystemDomainModelPropertyChanged;
            source.Model.PropertyChanged += this.SystemDomainModelPropertyChanged;

            // Replaces the model identifier set above, so the root node shows the system name.
            Identifier = source.Model.Identifier;
            this.Description = model.Description;

            // Wraps the existing workspaces first; later additions and removals then arrive
            // through CollectionChanged. The create flag is false here, so none of them enters
            // edit mode.
            this.AddWorkSpaces(model);
            ((Application.AssetWorkspaceRoot)model).AssetWorkSpaces.CollectionChanged += this.AssetWorkSpacesCollectionChanged;
        }

        private void SystemDomainModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Runs on any property change of the system model, not only its identifier. A sender
            // that is not a PeSystem sets Identifier to null.
            Identifier = (sender as PeSystem)?.Identifier;
        }

        /// <summary>
        /// Work spaces collection changed.
        /// </summary>
        /// <param name="sender">
        /// The source.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void AssetWorkSpacesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are mirrored. Replace, Move and Reset leave WorkSpaces
            // unchanged.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    foreach (var item in e.NewItems)
                    {
                        this.AddWorkSpace(item as BaseEntity);
                    }

                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (var item in e.OldItems)
                    {
                        this.RemoveWorkSpace(item);
                    }

                    break;
            }
        }


        /// <summary>
        /// Adds the  work spaces.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        private void AddWorkSpaces(BaseEntity model)
        {
            // The model must be an AssetWorkspaceRoot, or "as" yields null and the loop throws.
            foreach (var workSpace in (model as AssetWorkspaceRoot).AssetWorkSpaces)
            {
                this.AddWorkSpace(workSpace);
            }
        }

        /// <summary>
        /// Adds the work space.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        /// <returns>
        /// The <see cref="AssetWorkSpaceViewmodel"/>.
        /// </returns>
        private AssetWorkSpaceViewmodel AddWorkSpace(BaseEntity model)
        {
            var newViewModel = new AssetWorkSpaceViewmodel(model, this.frame, this);

            this.WorkSpaces.Add(newViewModel);
            // Only the first workspace added after CreateWorkSpace enters edit mode and is
            // selected. The flag is cleared on every add.
            if (this.createChildInProgress)
            {
                newViewModel.IsEditing = true;
                newViewModel.SetSelected();
            }

            this.createChildInProgress = false;
            return newViewModel;
        }

        /// <summary>
        /// Removes the work space.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        private void RemoveWorkSpace(object model)
        {
            // Matched by model reference. If nothing matches, Remove(null) returns false and the
            // tree stays as it is.
            var workSpaceVm = this.WorkSpaces.FirstOrDefault(x => x.Model == model);
            this.WorkSpaces.Remove(workSpaceVm);
        }

        /// <summary>
        /// Deletes the work space.
        /// </summary>
        /// <param name="assetWorkSpaceViewmodel">
        /// The asset work space view model.
        /// </param>
        public void DeleteWorkSpace(AssetWorkSpaceViewmodel assetWorkSpaceViewmodel)
        {
            // Only asks the domain service to delete. The node leaves the tree when the model
            // collection raises Remove.
            this.frame.DomainObjectService.ExecuteCommand(new Application.Commands.DeleteWorkSpace() { Target = Model, item = (AssetWorkSpace)assetWorkSpaceViewmodel.Model });

        }

        /// <summary>
        /// Creates the work space.
        /// </summary>
        public void CreateWorkSpace()
        {
            // Set before running the command so the Add it triggers puts the new node into edit
            // mode. If no workspace is added, the flag stays set for the next Add.
            this.createChildInProgress = true;
            this.frame.DomainObjectService.ExecuteCommand(new Application.Commands.CreateWorkSpace() { Target = Model });

            // Expands the root so the new child is visible.
            if (!IsExpanded)
            {
                IsExpanded = true;
            }
        }

        /// <summary>
        /// Return true if assetworkspace has valid children otherwise return false.
        /// </summary>
        public bool HasValidChildren()
        {
            // Any child counts; the children are not inspected.
            return this.WorkSpaces.Count > 0;
        }
        #endregion

        #region ISingleTargetPasteHandler implementation
        /// <summary>
        /// Do Nothing.
        /// </summary>
        public void BeforePaste()
        {
        }

        /// <summary>
        /// Do Nothing.
        /// </summary>
        public void AfterPasteCompleted(Result pasteResult, List<CopyPasteDataItem> pasteDataItems, List<CopyPasteDataItem> failedDataItem, bool ismultitargetPaste)
        {
        }

        /// <summary>
        /// Determine whether paste can be done on the asset target.
        /// </summary>
        /// <returns>Returns a tuple containing Paste Possibility and List Items Paste Possibilty </returns>
        public Tuple<bool, bool> CanPaste()
        {
            // Paste is allowed only when the clipboard holds internal data whose first item comes
            // from this frame's system; other items are not checked. The second value is always
            // true.
            bool isPasteAllowed = false;
            var data = CopyPasteHelper.RetrieveDataInternalFormat();
            var pasteSystemKey = CommonHelper.FindSystem(Frame).Key;
            if (data != null)
            {
                var item = data.FirstOrDefault();
                if (item?.SystemKey == pasteSystemKey)
                {
                    isPasteAllowed = true;
                }
            }

            return new Tuple<bool, bool>(isPasteAllowed, true);
        }

        /// <summary>
        /// Gets the target object.
        /// </summary>
        /// <param name="system">System of the target object.</param>
        /// <param name="key">Key of the target object.</param>
        /// <returns>Requested object.</returns>
        public object GetTargetObject(string system, long key)
        {
            // The key is looked up as an AssetWorkspaceRoot in the given system.
            return ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetObject(
                new ObjUid(system, typeof(AssetWorkspaceRoot), key));
        }


        /// <summary>
        /// Gets the System name.
        /// </summary>
        /// <param name="systemKey">System key to get system name.</param>
        /// <returns>System name</returns>
        public string GetSystemName(long systemKey)
        {
            // Systems are looked up under the "Global" system name. An unknown key yields an empty
            // string.
            var peSystem = ClientContext.Instance.Host.CommunicationObject.ObjectStore.GetObject(
                new ObjUid("Global", typeof(PeSystem), systemKey)) as PeSystem;

            if (peSystem == null)
            {
                return string.Empty;
            }

            return peSystem.Identifier;
        }

        /// <summary>
        /// Do Nothing.
        /// </summary>
        public void ProcessFault(Result result)
        {
        }

        /// <summary>
        /// Do Paste the selected instances to the aseet target.
        /// </summary>
        /// <param name="pasteCommand">Represents a inherited user command to be executed based on the type of paste trigger</param>
        /// <param name="pasteArgs">Holds the single target paste arguments</param>
        public void DoPaste(UserCommand pasteCommand, SingleTargetPasteArgs pasteArgs)
        {
            // The paste is carried out entirely by the given command.
            Frame.DomainObjectService.ExecuteCommand(pasteCommand);
        }
        #endregion

        #region IDeletor implementation
        /// <summary>
        /// Deletes the item from the workspace tree.
        /// </summary>
        /// <param name="itemsToDelete">List of workspaces to be deleted</param>
        /// <param name="deleteCommand">user command</param>
        public void Delete(IList<IDeletable> itemsToDelete, UserCommand deleteCommand)
        {
            // Only items implementing IBusyIndicator are marked. The list is captured so the same
            // items are cleared once the command completes.
            var busyItems = itemsToDelete.OfType<IBusyIndicator>().ToList();
            foreach (var busyItem in busyItems)
            {
                busyItem.IsBusy = true;
            }

            Frame.DomainObjectService.ExecuteCommand(deleteCommand)
                .OnInvocationCompleted(() =>
                {
                    // Runs in the completion callback of the delete command.
                    foreach (var busyItem in busyItems)
                    {
                        busyItem.IsBusy = false;
                    }
                });
        }
        #endregion
    }
}
