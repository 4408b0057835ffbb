/*
 * Carries, as a data contract, the XML fragments that describe a content or catalog conflict: the
 * genies element, the conflicting content, the conflicting catalog and the existing content. It
 * has no logic of its own. Each property reads and writes only its own backing field, so the four
 * values are independent of each other and any of them may be null.
 */
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    /// <summary>
    /// Class to store Sup genie and conflictitem
    /// </summary>
    [DataContract(Name = "ContentCatalogConflictItem", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    public class ContentCatalogConflictItem
    {
        /// <summary>
        /// Backing fields for the four properties. XElement is a reference type, so a caller that
        /// edits a returned element edits the one this object holds.
        /// </summary>
        private XElement _genies;
        private XElement _conflictContent;
        private XElement _conflictCatalog;
        private XElement _content;
        /// <summary>
        /// Xelement of second level xcatalog
        /// </summary>
        [DataMember(Name = "Genies")]
        public XElement Genies
        {
            get
            {
                return this._genies;
            }

            set
            {
                // The setter stores the given reference as is, with no copy, no parent check and
                // no null check.
                this._genies = value;
            }
        }

        /// <summary>
        /// Xelement of conflict Content
        /// </summary>
        [DataMember(Name = "ConflictContent")]
        public XElement ConflictContent
        {
            get
            {
                return this._conflictContent;
            }

            set
            {
                this._conflictContent = value;
            }
        }

        /// <summary>
        /// Xelement of conflict Catalog
        /// </summary>
        [DataMember(Name = "ConflictCatalog")]
        public XElement ConflictCatalog
        {
            get
            {
                return this._conflictCatalog;
            }

            set
            {
                this._conflictCatalog = value;
            }
        }

        /// <summary>
        /// Xelement of existing Content
        /// </summary>
        [DataMember(Name = "Content")]
        public XElement Content
        {
            get
            {
                return this._content;
            }

            set
            {
                this._content = value;
            }
        }
    }
}
