/*
 * Holds one restore catalog entry's identifier, version and status as bindable strings. Each
 * setter raises a change notification only when the new value differs from the stored one. The
 * constructor fills all three from child elements of the given XML node, so notifications already
 * fire during construction.
 */
using System.Xml.Linq;
using System.Xml.XPath;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.SystemsWorkArea.Explorer
{
    public class RestoreCatalogItemViewModel : InteractiveViewModelBase
    {
        private string identifier;
        private string version;
        private string status;

        [RaisePropertyChanged]
        public string Identifier
        {
            get
            {
                return identifier;
            }
            set
            {
                if (identifier != value)
                {
                    identifier = value;
                    RaiseViewModelPropertyChanged("Identifier");
                }
            }
        }

        [RaisePropertyChanged]
        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                if (version != value)
                {
                    version = value;
                    RaiseViewModelPropertyChanged("Version");
                }
            }
        }

        [RaisePropertyChanged]
        public string Status
        {
            get
            {
                return status;
            }
            set
            {
                if (status != value)
                {
                    status = value;
                    RaiseViewModelPropertyChanged("Status");
                }
            }
        }

        public RestoreCatalogItemViewModel(IViewFrame frame, XNode xmlElement)
            : base(frame)
        {
            // XPathSelectElement returns null when no child with that name exists, and reading
            // Value on null throws, so the node must carry Identifier, Version and Status
            // children.
            Identifier = xmlElement.XPathSelectElement("Identifier").Value;
            Version = xmlElement.XPathSelectElement("Version").Value;
            Status = xmlElement.XPathSelectElement("Status").Value;
        }
    }
}
