/*
 * Acts as the top node of the application explorer tree, built from the root Folder. It wraps the
 * subfolders as child view models and starts expanded when any exist. The node refuses renaming
 * and carries a system name and key that raise property-change notifications. It also answers
 * contextual help requests from the instance selection in its inner grid.
 */
using System;
using System.Linq.Expressions;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Helpers;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Utilities.Extensions;
using JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Interfaces;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using InstantiationTextResources = JaldeMex.ProcessExpert.InstantiationWorkArea.Resources.InstantiationTextResources;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
    public class RootViewModel : BaseItemViewModel, ISystemsDomainRootViewModel, IContextualHelpProvider
    {
        public RootViewModel(IViewFrame view, Folder root, FolderViewModelConstructionInfo folderInfo)
            : base(root, null, view)
        {
            IconResourceKey = "Application";
            
            // Children get a fresh construction info that shares the user-level settings and names
            // this node as owner. The caller's folderInfo is then also given this node as its
            // owner.
            Children =
                root.Folders.AsViewModelCollection<Folder, IExplorerTreeItemViewModel>(this,
                                                                                        new FolderViewModelConstructionInfo(folderInfo.UserLevelSettings) { Owner = this });
            folderInfo.Owner = this;            
            AllowDragDrop = true;
            HasInnerContentToExpand = root.Instances.Count > 0;

            if (Children.Count() > 0)
            {
                IsExpanded = true;
            }
            
            IsRoot = true;
            InnerContentCollapsedToolTip = InstantiationTextResources.ShowInstances;
            InnerContentExpandedToolTip = InstantiationTextResources.HideInstances;
        }

        private string system;

        /// <summary>
        /// The root can never be renamed; both values are false.
        /// </summary>
        public override Tuple<bool, bool> CanRename()
        {
            return new Tuple<bool, bool>(false, false);
        }

        public string System
        {
            get { return system; }
            set
            {
                system = value;
                RaiseViewModelPropertyChanged(() => System);
            }
        }

        private long key;
        public long Key
        {
            get { return key; }
            set
            {
                key = value;
                RaiseViewModelPropertyChanged(() => Key);
            }
        }

        /// <summary>
        /// With no subfolders but some instances, the instance grid is opened instead of the tree
        /// node. In every other case the node itself is expanded, even when it has no children.
        /// </summary>
        public void ExpandFirstLevel()
        {
            if (Children.Count() <= 0 && HasInnerContentToExpand)
            {
                ExpandInnerContent();
                return;
            }
            IsExpanded = true;
        }
        /// <summary>
        /// For the active frame, exactly one selected instance gives help on its template. Zero or
        /// several selected instances give an error context. For a selected item, an instance view
        /// model gives its template help. Every other case falls back to the root folder topic.
        /// </summary>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (invokeContext == ContextualHelpInvokeContext.ActiveFrame)
            {
                var frameContent = SelectedInstances();
                if (frameContent.Count == 1)
                {
                    var instance = frameContent[0];
                    return new HelpContext(instance.TemplateIdentifier, true, instance.TemplateVersion);
                }
                return new HelpContext("Contextual help cannot be shown when multiple elements are selected",
                                       Data.TrailSeverity.Error);
            }
            if (invokeContext == ContextualHelpInvokeContext.SelectedItem)
            {
                var inst = item.HelpItem as InstanceViewModel;
                if (inst != null)
                {
                    return new HelpContext(inst.TemplateIdentifier, true, inst.TemplateVersion);
                }
            }
            return new HelpContext("AE.Rootfolder", false, "");
        }

        /// <summary>
        /// The root accepts every help request, so GetHelpContext must handle every combination of
        /// arguments.
        /// </summary>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

    }
}
