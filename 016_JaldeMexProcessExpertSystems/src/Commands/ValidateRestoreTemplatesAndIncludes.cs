namespace JaldeMex.ProcessExpert.Systems.Commands
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using System.Xml.Linq;

    /// <summary>
    /// Class to represent the command to validate restore templates and includes.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Systems.Commands")]
    public class ValidateRestoreTemplatesAndIncludes : Command<List<XElement>>
    {
        /// <summary>
        /// Gets or sets the catalog.
        /// </summary>
        [DataMember]
        public XElement Catalog { get; set; }

        /// <summary>
        /// Gets or sets the  LocalRefCatalog.
        /// </summary>
        [DataMember]
        public XElement LocalRefCatalog { get; set; }

        /// <summary>
        /// Gets or sets InstanceCatalog to check data in compliancewith the local XREF.
        /// </summary>
        [DataMember]
        public XElement InstanceCatalog { get; set; }

        /// <summary>
        /// Override the handle method for validation work flow.
        /// </summary>
        /// <returns> Returns a collection of 3 XMLs.</returns>
        public override List<XElement> Handle()
        {
            // Result order is fixed: cross-reference catalog, local reference catalog, then
            // instance catalog; callers read the results by position.
            List<XElement> result = new List<XElement>();
            // All three validations always run, one after another, and each result is added
            // whether or not an earlier one reported problems.
            XElement ValidateXRefsCatalogResult = Domain.ValidateXRefsCatalog(this.Catalog);
            XElement ValidateLocalRefCatalogResult = Domain.ValidateLocalRefCatalog(this.LocalRefCatalog);
            XElement ValidateInstanceCatalogResult = Domain.ValidateInstanceCatalog(this.InstanceCatalog);

            result.Add(ValidateXRefsCatalogResult);
            result.Add(ValidateLocalRefCatalogResult);
            result.Add(ValidateInstanceCatalogResult);
            return result;
        }
    }
}
