/*
 * Query request, built on QueryInfoWithParameters, for the existing values of one ProjectFacet
 * column, narrowed by a container level and an entity key. It has the same shape as
 * GetInstanceFacetFilters, with ContainerLevel in place of the participant base type.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Core.DataObjects;
using System.Runtime.Serialization;


namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Provides access to retrieve all existing values of the ProjectFacet entity always filtered by a specific column.
    /// </summary>
    [DataContract(Name = "GetProjectFacetFilters", Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetProjectFacetFilters : QueryInfoWithParameters
    {
        /// <summary>
        /// The column name is free text and is passed on without any check against real columns.
        /// </summary>
        string _columnname;
        ContainerLevel _containerlevel;
        long _entitykey;

        [DataMember(Name = "ColumnName")]
        public string ColumnName
        {
            get { return _columnname; }
            set { _columnname = value; }
        }

        [DataMember(Name = "ContainerLevel")]
        public ContainerLevel ContainerLevel
        {
            get { return _containerlevel; }
            set { _containerlevel = value; }
        }

        /// <summary>
        /// EntityKey is 0 when the sender leaves it unset, and nothing here rejects that value.
        /// </summary>
        [DataMember(Name = "EntityKey")]
        public long EntityKey
        {
            get { return _entitykey; }
            set { _entitykey = value; }
        }        
    }
}
