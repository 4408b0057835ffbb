namespace JaldeMex.ProcessExpert.Vjc.Templatization.Commands
{
    using System.Collections.Generic;
    using System.Xml.Linq;
    using System.Linq;
    using System.Runtime.Serialization;
    using System.Xml;

    using JaldeMex.ProcessExpert.FoundationEssentials;
    using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Templatization;

    /// <summary>
    /// Embodies supervision genie project and conflicting content catalog.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    public class ContentCatalogConflictItem
    {
        /// <summary>
        /// Xml equivalent of genies of supervision project. 
        /// It is represented by the supervisionGenie element which is the element-only counterpart of the genieCatalog type.
        /// </summary>
        [DataMember]
        public XElement Genies { get; private set; }

        /// <summary>
        /// Xml equivalent of conflicting content. 
        /// It is represented by the supervisionData element which is the element-only counterpart of the dataCatalog type.
        /// </summary>
        [DataMember]
        public XElement ConflictContent { get; private set; }

        /// <summary>
        /// Xml equivalent of conflicting catalog.
        /// </summary>
        [DataMember]
        public XElement ConflictCatalog { get; private set; }

        /// <summary>
        /// Xml equivalent of project content.
        /// It is represented by the supervisionData element which is the element-only counterpart of the dataCatalog type.
        /// </summary>
        [DataMember]
        public XElement Content { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentCatalogConflictItem"/> class.
        /// </summary>
        /// <param name="content">The xml content of the project.</param>
        /// <param name="conflict">The conflicting content.</param>
        /// <param name="genies">The associated genies.</param>
        public ContentCatalogConflictItem(XElement content, Content conflict, IEnumerable<Genie> genies)
        {
            // The project XML is stored as given. Only the conflicting side is rebuilt from the
            // Content object.
            this.Content = content;
            // GetXContent is called on conflict without a null check, so a null conflict fails
            // here before any field after Content is set.
            this.ConflictContent = conflict.GetXContent();
            // Only the first root-level element of Catalog.xml is kept. If the stream is missing
            // or not valid XML, construction fails here.
            this.ConflictCatalog = XDocument.Load(conflict.GetStream("Catalog.xml")).Elements().First();

            // Each genie maps to an empty child list, so GetCatalogTemplates builds the catalog
            // from the genies alone. ToDictionary throws if the same genie appears twice.
            var templates = genies.ToDictionary(genie => (BaseTemplate)genie, _ => new List<BaseTemplate>());
            this.Genies = Domain.GetCatalogTemplates(templates);
        }  
    }

    /// <summary>
    /// Represents the fault occurs at content catalog verification.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Commands")]
    public class ContentCatalogConflict : ServerInternalFault
    {
        /// <summary>
        /// Gets the faults.
        /// </summary>
        /// <value>
        /// A list of conflicting items.
        /// </value>
        [DataMember]
        public List<ContentCatalogConflictItem> Conflicts { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ContentCatalogConflict"/> class.
        /// </summary>
        public ContentCatalogConflict()
        {
            // Created up front so AddConflict can append without a null check and an empty fault
            // serializes as an empty list.
            this.Conflicts = new List<ContentCatalogConflictItem>();
        }

        /// <summary>
        /// Adds the conflict.
        /// </summary>
        /// <param name="content">The xml content of the project.</param>
        /// <param name="conflict">The conflicting content.</param>
        /// <param name="genies">The associated genies.</param>
        public void AddConflict(XElement content, Content conflict, IEnumerable<Genie> genies)
        {
            // Each call appends one item, and nothing removes duplicates, so repeated calls with
            // the same content produce repeated entries.
            this.Conflicts.Add(new ContentCatalogConflictItem(content, conflict, genies));
        }
    }
}
