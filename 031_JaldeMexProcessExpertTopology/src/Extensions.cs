namespace JaldeMex.ProcessExpert.Topology
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.IO;
    using System.Linq;
    using JaldeMex.ProcessExpert.Data.Externalization;
    using JaldeMex.ProcessExpert.Instantiation;

    /// <summary>
    /// This is hack used to circumvent compiler issue that isn't detecting the extension methods 
    /// on the specified parameters as it doesn't know the actual runtime type of the objects.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces", Justification = "To reduce the conflicts between namespace and type Extensions.")]
    public static class Extensions
    {
        /// <summary>
        /// Reads a <see cref="TopologyInstance"/> from a reader.  
        /// </summary>
        /// <param name="reader">The reader.</param>
        /// <param name="identifier">The identifier for the instance.</param>
        /// <param name="parameters">The parameter records.</param>
        /// <returns>
        /// The instance or null if a reference instance was not written to the underlying 
        /// stream.
        /// </returns>
        public static TopologyInstance ReadReferenceInstance(this IReader reader, string identifier, out IList<ParameterRecord> parameters)
        {
            // Reads the record written by WriteReferenceInstance under the same
            // "ReferenceInstance" key; renaming the key on one side breaks reading files written
            // by the other.
            var record = reader.Read<TopologyInstanceRecord>("ReferenceInstance");
            // A missing record is not an error: both the out parameter and the result come back
            // null, so callers must check for null before using either.
            if (record == null)
            {
                parameters = null;
                return null;
            }

            // The parameters are handed back separately because the instance created below carries
            // only the template identity, not its values.
            parameters = record.Parameters;
            // The caller supplies the identifier; only the template identifier and formatted
            // version come from the stored record.
            return TopologyInstance.Create(identifier, record.TemplateIdentifier, record.TemplateVersion.Format());
        }

        /// <summary>
        /// Sets the parameters on the specified instance from the list of 
        /// <see cref="ParameterRecord"/> records.
        /// </summary>
        /// <param name="instance">The instance.</param>
        /// <param name="parameters">The parameters.</param>
        public static void SetInstanceParameters(this Instance instance, IList<ParameterRecord> parameters)
        {
            // A null instance or a null list is silently ignored, which matches the null that
            // ReadReferenceInstance returns when nothing was written.
            if (instance == null || parameters == null)
            {
                return;
            }

            // NOTE: Cannot ensure of the order of these parameters so set 
            // them in a less inefficient way that should work as the number 
            // of parameters should not be too high.
            var parameterList = parameters.Select(
                p => new Tuple<string, string>(p.FullPath, p.Value));

            // Values are passed as (full path, value) pairs and applied together, so the order in
            // the record does not matter.
            instance.SetParameterValues(parameterList);
        }

        /// <summary>
        /// Writes a <see cref="TopologyInstance"/> to a writer.  
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <param name="instance">The instance.</param>
        public static void WriteReferenceInstance(this IWriter writer, Instance instance)
        {
            // Writing nothing for a null instance is what later makes ReadReferenceInstance return
            // null.
            if (instance == null)
            {
                return;
            }

            writer.Write<TopologyInstanceRecord>("ReferenceInstance", new TopologyInstanceRecord(instance));
        }

        /// <summary>
        /// Computes the signature for the specified instance based on serialized bytes for the instance.
        /// </summary>
        /// <param name="entity">The entity.</param>
        /// <returns>The signature guid.</returns>
        internal static Guid Signature(this TopologyRootEntity entity)
        {
            // The whole entity is serialized to XML in memory so that the hash covers every
            // serialized field; any change to the serialized form changes the signature.
            var memoryStream = new MemoryStream();
            using (var serializer = new XmlSerializer(null, memoryStream))
            {
                // Disposing the serializer before hashing makes sure all output has reached the
                // stream.
                serializer.Serialize(entity);
            }

            // NOTE: Return the pointer to the beginning
            memoryStream.Seek(0, SeekOrigin.Begin);
            // A 128-bit Snefru hash gives exactly 16 bytes, which is the length the Guid
            // constructor requires; another hash size would make the constructor throw.
            var guid = new Guid(HashLib.HashFactory.Crypto.CreateSnefru(HashLib.HashRounds.Rounds4, HashLib.HashSize.HashSize128).ComputeStream(memoryStream).GetBytes());
            return guid;
        }
    }
}
