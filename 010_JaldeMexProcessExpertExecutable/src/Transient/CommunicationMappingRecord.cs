using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.Data.Externalization;
using JaldeMex.ProcessExpert.Topology.Transient;

namespace JaldeMex.ProcessExpert.Executable.Transient
{
    /// <summary>
    /// A record for communication mappings
    /// </summary>
    public abstract class CommunicationMappingRecord : IExternalizable
    {
        /// <summary>
        /// Gets the communication mapping.
        /// </summary>
        public CommunicationMapping Mapping { get; private set; }

        /// <summary>
        /// Gets or sets the mapping information.
        /// </summary>
        /// <value>The mapping information.</value>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK")]
        public IList<CommunicationMappingInfo> MappingInformation { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommunicationMappingRecord"/> class.
        /// </summary>
        /// <param name="mapping">The communication mapping</param>
        protected CommunicationMappingRecord(CommunicationMapping mapping)
        {
            this.Mapping = mapping;
            this.MappingInformation = new List<CommunicationMappingInfo>();
        }

        /// <summary>
        /// Get the hash code for the mapping
        /// </summary>
        /// <returns>Returns the hash code</returns>
        public override int GetHashCode()
        {
            // Equal keys give equal hash codes. Equals is not overridden, so hashed collections
            // still compare records by reference.
            return (int)this.Mapping.Key;
        }

        /// <summary>
        /// Write information to record
        /// </summary>
        /// <param name="writer">The writer Object</param>
        public virtual void Write(IWriter writer)
        {
        }

        /// <summary>
        /// Read information from the record
        /// </summary>
        /// <param name="reader">The reader object</param>
        public virtual void Read(IReader reader)
        {
        }

        /// <summary>
        /// Import information to executable
        /// </summary>
        /// <param name="executable">The executable</param>
        /// <returns>Returns if server not available for mapping</returns>
        public virtual IList<string> Import(Executable executable)
        {
            // Failures are gathered instead of thrown, so one bad entry does not stop the rest
            // from being imported.
            var errors = new List<string>();

            var availableMappingInfo = new List<CommunicationMappingInfo>();
            foreach (var mappingInfo in this.MappingInformation)
            {
                // import the mapping information
                mappingInfo.Import();

                // Import must run before verification, because verification works on the resolved
                // information.
                var importErrors = this.VerifyCommunicationMapping(executable, mappingInfo);

                errors.AddRange(importErrors);

                // Only entries with no errors are kept. For example, three entries with one
                // failing leave two in MappingInformation.
                if (!importErrors.Any())
                {
                    availableMappingInfo.Add(mappingInfo);
                }
            }

            // The list is replaced, so calling Import again checks only the entries that already
            // passed.
            this.MappingInformation = availableMappingInfo;

            return errors;
        }

        /// <summary>
        /// Verify if ioDevice to create communication mapping
        /// </summary>
        /// <param name="executable">The executable</param>
        /// <param name="communicationMappingInfo">Imported records</param>
        /// <returns>Returns if server not available for mapping</returns>
        protected virtual IList<string> VerifyCommunicationMapping(Executable executable, CommunicationMappingInfo communicationMappingInfo)
        {
            // The base class accepts every entry; subclasses add the actual checks.
            return new List<string>();
        }
    }
}
