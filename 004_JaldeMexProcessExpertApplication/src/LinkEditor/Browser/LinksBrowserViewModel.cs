/*
 * Shows the application's instances in a browser tree for picking link targets. It hides the main
 * instance and any instance already shown in the frame. A filter added to the base filters decides
 * visibility per item, and a folder stays visible only while some instance beneath it is not in
 * the frame. Once the tree root is created, the folder path leading to the main instance is
 * expanded and its deepest matched level is brought into view. Help requests on a tree item
 * resolve to that item's template.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Utilities.Filtering;
using System;
using System.Windows;
using Models = JaldeMex.ProcessExpert.Templatization.Models;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor.Browser
{
    public class LinksBrowserViewModel : BrowserViewModel, IContextualHelpProvider
    {
        #region Fields

        private const string LinksEditorSearchHistoryContext = "LinksEditor";
        private readonly ApplicationInstance mainInstance;
        /// <summary>
        /// Held by reference, not copied, so the filters see later changes to the frame's list each
        /// time they run.
        /// </summary>
        private readonly IList<InstanceViewModel> frameInstanceViewModels;

        #endregion Fields

        #region Constructors

        public LinksBrowserViewModel(ApplicationInstance mainInstance, IViewFrame frame, IList<InstanceViewModel> frameInstanceViewModels) : 
            base(frame, null, 0)
        {
            this.mainInstance = mainInstance;
            this.frameInstanceViewModels = frameInstanceViewModels;
            // Expansion needs the built tree, so it waits for this event; the handler is removed
            // again in CleanUpUnmanagedResources.
            TreeRootCreated += OnRootCreated;

            BrowserSearchHistoryContext = LinksEditorSearchHistoryContext;
            UsePlantStructureSorting = true;
            FilterAndSortOnViewModelColumns.Add(nameof(LazyInstanceViewModel.FullPath));
        }

        #endregion

        protected override List<FilterItem> GenerateFilters()
        {
            var baseFilters = base.GenerateFilters();
            // Selected from the start so the exclusion applies without any user action.
            FilterItem filterItem = new FilterItem(item => FilterItems(item)){IsSelected = true};
            baseFilters.Add(filterItem);
            return baseFilters;
        }

        private bool FilterItems(object item)
        {
            if (item is Instance instance)
            {
                // The main instance is matched by Key, while frame instances are matched by model
                // equality.
                return instance.Key != mainInstance.Key && !frameInstanceViewModels.Select(i => i.Model).Contains(instance);
            }
            // Items that are neither instances nor folders always pass.
            return !(item is Folder folder) || HasValidInstancesToShow(folder);
        }

        private bool HasValidInstancesToShow(Folder folder)
        {
            var frameInstances = frameInstanceViewModels.Select(instance => instance.Model);
            // Recursive: a folder passes if any direct instance or any nested folder passes, so a
            // folder with no instances anywhere below it fails.
            return folder.Instances.Any(instance => !frameInstances.Contains(instance)) ||
                   folder.Folders.Any(HasValidInstancesToShow);
        }

        private void OnRootCreated(object sender, EventArgs e)
        {
            ExpandMainInstanceFolder();
        }

        //We will expand the folder path of main instance
        private void ExpandMainInstanceFolder()
        {
            Folder folder = mainInstance.Parent;

            // Nothing is expanded when the main instance sits directly under the root, or when its
            // folder would show nothing.
            if (folder is ApplicationRoot || !HasValidInstancesToShow(folder))
            {
                return;
            }

            List<long> expandPattern = FolderKeysToExpand(mainInstance.Parent).ToList();
            ILazyParentViewModel folderView = TreeRoot;

            foreach (long key in expandPattern)
            {
                // Matches by entity Key among the filtered children only; if a key is not found,
                // the walk stays at the current level and tries the next key there.
                var folderParentView = (ILazyParentViewModel)folderView.FilteredChildren.FirstOrDefault(item => ((Entity)item.Model).Key == key);
                if (folderParentView != null)
                {
                    folderParentView.IsExpanded = true;
                    folderView = folderParentView;
                }
            }

            BringToView = folderView;
        }

        private static IEnumerable<long> FolderKeysToExpand(Folder folder)
        {
            // Example: an instance in Root/A/B gives [B], then A is added to make [B, A]; A's
            // parent is the root, so the list is reversed to [A, B], top-down. The root itself is
            // never included.
            List<long> keys = new List<long> { folder.Key };

            while (true)
            {
                if (folder.Parent is ApplicationRoot)
                {
                    keys.Reverse();
                    return keys;
                }

                keys.Add(folder.Parent.Key);
                folder = folder.Parent;
            }
        }

        protected override void CleanUpUnmanagedResources()
        {
            base.CleanUpUnmanagedResources();
            TreeRootCreated -= OnRootCreated;
        }

        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (item.OriginalSource is FrameworkElement element && element.DataContext is LazyInstanceViewModel lazyInstanceViewModel && lazyInstanceViewModel.ViewModel is ItemViewModel itemViewModel)
            {
                return new HelpContext(itemViewModel.TemplateIdentifier, true, itemViewModel.TemplateVersion);
            }
            // Fallback when the click did not land on an item view model: a fixed link-editor
            // context with a false flag and an empty version.
            return new HelpContext("AE.LinkEditor", false, "");
        }

        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }
    }
}
