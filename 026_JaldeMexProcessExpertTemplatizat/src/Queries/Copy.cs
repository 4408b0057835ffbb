using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Globalization;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using System.Xml.Linq;

namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    /// <summary>
    /// Copies the targets through the aggregate's own Copy method and returns the result serialized
    /// as text.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Queries")]
    public class Copy : Query<string>
    {
        /// <summary>
        /// Aggregate being copied.
        /// </summary>
        [DataMember]
        public Data.Entity Aggregate { get; set; }

        [DataMember]
        public XElement GraphicalCatalog { get; set; }

        /// <summary>
        /// Collection of aggregates that will be copied.
        /// </summary>
        [DataMember]
        public List<object> AllTargets { get; set; }

        #region Public Methods
        /// <summary>
        /// This handle the query to return the serialized copy result.
        /// </summary>
        /// <returns>The copied result of the query.</returns>
        public override string Handle()
        {
            try
            {
                // The Copy method is looked up by name, so the aggregate's type must define a
                // matching Copy; its result must implement IExternalizable or the cast below
                // throws.
                object result = Helper.Invoke(Aggregate, string.Format(CultureInfo.InvariantCulture, "Copy"), AllTargets, GraphicalCatalog);
                return Helper.Serialize((Data.Externalization.IExternalizable)result);
            }
            catch (System.Reflection.TargetInvocationException exc)
            {
                // Rethrows the real error from the invoked Copy rather than the reflection
                // wrapper, at the cost of that error's original stack trace.
                throw exc.InnerException;
            }
        }
        #endregion
    }
}
