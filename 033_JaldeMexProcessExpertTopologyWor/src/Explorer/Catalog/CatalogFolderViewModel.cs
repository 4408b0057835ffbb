/*
 * Represents a folder node in the catalog tree. It has an empty type and version, reports itself
 * as a group, and uses the folder design. ToCatalogElement turns it into a Folder element that
 * holds its name and description, and it recurses into the children that are included.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology.Commands.ExportImport;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.Catalog
{
    public class CatalogFolderViewModel : CatalogHierarchyViewModel
    {
        private GraphicDesign graphicDesign = new GraphicDesign(typeof(CatalogFolderViewModel), typeof(CatalogFolderViewModel), "TwsFolder");

        public override string Type
        {
            get
            {
                return string.Empty;
            }
        }

        public override string Version
        {
            get
            {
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
                this.RaiseViewModelPropertyChanged(() => NameToShow);
            }
        }

        public override bool IsGroup
        {
            get { return true; }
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
                this.RaiseViewModelPropertyChanged(() => GraphicDesign);
            }
        }

        public CatalogFolderViewModel(CatalogViewModel catalogViewModel)
            : base(catalogViewModel)
        {
            // Assigns the same folder design the field initializer already set, which also raises
            // PropertyChanged for GraphicDesign.
            GraphicDesign = new GraphicDesign(typeof(CatalogFolderViewModel), typeof(CatalogFolderViewModel), "TwsFolder");
        }

        public override XElement ToCatalogElement()
        {
            var catalogFolderElement = new XElement("Folder");
            catalogFolderElement.Add(new XElement("Identifier", NameToShow));
            catalogFolderElement.Add(new XElement("Description", Description));

            if (Items.Count > 0)
            {
                var childrenElement = new XElement("Children");

                // A child is included when its check value is true or null and left out when it is
                // false. For example, children checked true, false and null give two child
                // elements. Each child serializes itself, so nested folders recurse.
                foreach (var item in Items.Where(i => i.GetCheckValue() ?? true))
                {
                    childrenElement.Add(item.ToCatalogElement());
                }

                // When every child is excluded, the empty Children element is dropped, and the
                // folder carries only Identifier and Description.
                if (childrenElement.HasElements)
                {
                    catalogFolderElement.Add(childrenElement);
                }
            }

            return catalogFolderElement;
        }
    }
}
