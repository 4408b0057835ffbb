/*
 * Defines a query that returns a BaseTemplate and is addressed by an identifier and a version,
 * both carried as strings and serialized by name.
 */
namespace JaldeMex.ProcessExpert.Templatization.Queries
{
    using System;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationUtils.Facets;
    using JaldeMex.ProcessExpert.PeSystems.Commons;
    using JaldeMex.ProcessExpert.Xml;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Templatization.Facets;

    [DataContract( Name = "GetBaseTemplate", Namespace = "JaldeMex.ProcessExpert.Templatization.Queries" )]
    public class GetBaseTemplate : Query<BaseTemplate>
    {
        private string _identifier;

        /// <summary>
        /// Kept as a string, not System.Version, so no format check runs when it is set; any text,
        /// including null, is accepted as is.
        /// </summary>
        private string _version;

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>The identifier.</value>
        [DataMember(Name="Identifier")]
        public string Identifier
        {
            // Plain accessor; null or empty values are stored without complaint.
            get { return _identifier; }
            set { _identifier = value; }
        }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>The version.</value>
        [DataMember(Name="Version")]
        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }
    }
}
