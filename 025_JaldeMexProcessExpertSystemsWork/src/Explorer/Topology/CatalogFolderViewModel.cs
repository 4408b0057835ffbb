/*
 * Catalog tree group node. It reports itself as a group with an empty Type, shows a folder icon by
 * default, and raises change notifications when its display name or icon is replaced.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using System;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer.Topology
{
    public class CatalogFolderViewModel : CatalogHierarchyViewModel
    {
        private GraphicDesign graphicDesign = new GraphicDesign(typeof(CatalogFolderViewModel), typeof(CatalogFolderViewModel), "TwsFolder");

        #region Properties
        public override string Type
        {
            get
            {
                // Always empty, whatever value is assigned through the inherited setter.
                return string.Empty;
            }
        }

        public override string NameToShow
        {
            get
            {
                return base.NameToShow;
            }

            set
            {
                base.NameToShow = value;
                // The base NameToShow is an auto-property without notification, so this override
                // raises NameToShow changed itself.
                RaiseViewModelPropertyChanged("NameToShow");
            }
        }

        public override bool IsGroup
        {
            get
            {
                // Group status does not depend on whether the folder currently has children.
                return true;
            }
        }

        public override GraphicDesign GraphicDesign
        {
            get
            {
                return graphicDesign;
            }

            set
            {
                graphicDesign = value;
                RaiseViewModelPropertyChanged("GraphicDesign");
            }
        }
        #endregion

        #region Constructors
        public CatalogFolderViewModel(CatalogViewModel catalogViewModel)
            : base(catalogViewModel)
        {
        }
        #endregion
    }
}
