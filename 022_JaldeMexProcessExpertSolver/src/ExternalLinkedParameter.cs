namespace JaldeMex.ProcessExpert.Solver
{
    using System;
    using Core.Enums;

    /// <summary>
    /// Defines the contract to add links between parameters of a structural object and reference type. 
    /// </summary>
    [Serializable]
    public class ExternalLinkedParameter
    {
        /// <summary>
        /// Gets or sets the full path of the parameter with respect to the solver root object.
        /// </summary>
        public string FullPath { get; set; }

        /// <summary>
        /// Gets or sets the instance key.
        /// </summary>
        public long InstanceKey { get; set; }

        /// <summary>
        /// Gets or sets the canonical type of the parameter.
        /// </summary>
        public CanonicalType Type { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        public string Value { get; set; }
    }
}
