/*
 * Flags which template items in a browser can be picked, optionally expands folders, and limits
 * the browser to interfaces. When a list of identifiers is given, LoadSupportedTemplates flags
 * only matching interface models that are valid and available. Without a list, it flags every
 * valid, available interface. When asked, it then walks the top-level folders recursively to
 * expand them. Last, it records whether anything is supported and reapplies the filters, which
 * GenerateFilters builds as an interface-only filter placed ahead of the base filters.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.Utilities.StandardQueries;
using JaldeMex.ProcessExpert.FoundationEssentials.Contexts;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities.Filtering;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class TemplateWizardBrowserViewModel : BrowserViewModel
    {
        /// <summary>
        /// Identifiers of the templates to flag; when null or empty, every valid, available
        /// Interface is flagged instead.
        /// </summary>
        private IList<string> supportedTemplates;
        /// <summary>
        /// Read only when a non-empty identifier list was given.
        /// </summary>
        private bool expandSupportedTemplatesFolder;

        public TemplateWizardBrowserViewModel(IViewFrame viewFrame, IList<string> templates, bool expandSupportedItemFolder)
            : base(viewFrame)
        {
            this.supportedTemplates = templates;
            this.expandSupportedTemplatesFolder = expandSupportedItemFolder;
        }

        /// <summary>
        /// Returns true when this folder holds a supported template item directly or when any
        /// folder beneath it does, found by recursing through child folders.
        /// </summary>
        private bool ExpandFolderHavingSupportedTemplate(BrowserFolderViewModel folder)
        {
            bool isSupported = false;

            if (folder.CollectionAdapter.Collection.OfType<BrowserItemTemplateViewModel>().Any(item => item.IsSupported))                       
            {
                isSupported = true;
            }

            foreach (BrowserFolderViewModel childBrowserFolder in folder.CollectionAdapter.Collection.OfType<BrowserFolderViewModel>())
            {
                // The recursive call comes first in the condition, so every subfolder is still
                // visited after isSupported is already true.
                if (ExpandFolderHavingSupportedTemplate(childBrowserFolder) || isSupported)
                {
                    isSupported = true;
                }
            }

            // Both flags are set on each visited folder whatever isSupported turns out to be.
            folder.IsExpanded = true;
            folder.IsVisible = true;

            return isSupported;
        }


        #region Overrides of BrowserViewModel

        protected override void LoadSupportedTemplates(List<BrowserItemTemplateViewModel> viewModels)
        {
            if (this.supportedTemplates != null && this.supportedTemplates.Any())
            {
                // A view model is flagged only when its model is an Interface, is Valid, is in the
                // Available state, and its Identifier appears in the list.
                viewModels.Where(x => x.Model is Interface && x.Model.Valid && x.Model.State == StateType.Available && this.supportedTemplates.Contains(x.Model.Identifier)).ForEach(
                    viewModel => { viewModel.IsSupported = true; });

                if (this.expandSupportedTemplatesFolder)
                {
                    foreach (BrowserFolderViewModel childBrowserFolder in CollectionAdapter.Collection.OfType<BrowserFolderViewModel>())
                    {
                        ExpandFolderHavingSupportedTemplate(childBrowserFolder);
                    }
                }
            }
            else
            {
                viewModels.Where(x => x.Model is Interface && x.Model.Valid && x.Model.State == StateType.Available).ForEach(
                    viewModel => { viewModel.IsSupported = true; });
            }

            // Read from FlatCollection after flagging; RefreshFilters then runs so the filters see
            // the new IsSupported values.
            HasSupportedTemplates = FlatCollection.Any(item => item.IsSupported);
            RefreshFilters();
        }

        #endregion
        protected override List<FilterItem> GenerateFilters()
        {
            var filterItem = new List<FilterItem>();

            // An AND filter keeping only interface items, selected from the start and not shown as
            // a user-visible filter choice; it is listed before the base filters.
            filterItem.Add(new FilterItem(info => ((BrowserItemViewModel)info).IsInterface)
            {
                Name = Resources.Base.Strings.Interfaces,
                FilterOperation = FilterOperation.AND,
                IsSelected = true,
                HasVisualRepresentation = false
            });
            
            var baseFilter = base.GenerateFilters();
            filterItem.AddRange(baseFilter);
            return filterItem;            
        }
     
       public override HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)                        
        {                                    
              return new HelpContext("GT.WizardInterfaceBrowserDialog", false);       
        }
    }
}
