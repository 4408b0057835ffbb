/*
 * Root node of the supervision data element tree, whose add-tag dialog offers a variable tag and
 * an equipment tag. Once any element anywhere below the root has the equipment type, only the
 * variable tag is offered. This allows at most one equipment tag to be added through this dialog.
 * The check walks the whole subtree depth-first and stops at the first match.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Wizard
{
    using System;
    using System.Collections.Generic;

    public class VjcDataFacetElementRootViewModel : VjcDataFacetElementViewModelBase
    {
        /// <summary>
        /// The full choice offered while no equipment tag exists in the tree.
        /// </summary>
        private List<string> supportedTags = new List<string>()
        {
            VjcTemplatizationTexts.VariableTag, VjcTemplatizationTexts.Equipment
        };

        public VjcDataFacetElementRootViewModel(string name, string type, bool isDefaultAdd, DataFacetWizardPageViewModel owner, VjcDataFacetElementViewModelBase parent, IViewFrame frame)
            : base(name, type, isDefaultAdd, owner, parent, frame)
        {
        }

        /// <summary>
        /// Adds tag
        /// </summary>
        protected override void AddTag()
        {
            // Searches the entire subtree, not just the direct children, so an equipment tag
            // nested deep in the tree still blocks another.
            if (this.IsEquipmentTagExists(this))
            {
                this.ShowAddTagDialog(new List<string>() { VjcTemplatizationTexts.VariableTag });
            }
            else
            {
                this.ShowAddTagDialog(this.supportedTags);
            }
        }

        /// <summary>
        /// Checks for equipemnt tag exists
        /// </summary>
        /// <param name="dataFacetItem">The data facet item to check</param>
        /// <returns>True if an equipment tag exists</returns>
        private bool IsEquipmentTagExists(VjcDataFacetElementViewModelBase dataFacetItem)
        {
            bool isEquipmentExists = false;
            // Depth-first: each child's own type is tested before its descendants, and the loop
            // breaks at the first hit. An empty collection returns false. Types that are null or
            // whitespace are skipped, and the comparison is ordinal and case-sensitive.
            foreach (VjcDataFacetElementViewModelBase viewModel in dataFacetItem.DataFacetsCollection)
            {
                if (!string.IsNullOrWhiteSpace(viewModel.Type)  && viewModel.Type.Equals(VjcTemplatizationTexts.Equipment))
                {
                    isEquipmentExists = true;
                    break;
                }

                if (this.IsEquipmentTagExists(viewModel))
                {
                    isEquipmentExists = true;
                    break;
                }
            }

            return isEquipmentExists;
        }
    }
}
