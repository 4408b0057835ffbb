/*
 * Query request, built on QueryInfoWithParameters, for the existing values of one InstanceFacet
 * column. The caller names the column, a participant base type and an entity key, and these travel
 * as serialized data members.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.Core.Queries;
using JaldeMex.ProcessExpert.Core.DataObjects;
using System.Runtime.Serialization;


namespace JaldeMex.ProcessExpert.Project.Queries
{
    /// <summary>
    /// Provides access to retrieve all existing values of the InstanceFacet entity always filtered by a specific column.
    /// </summary>
    [DataContract(Name = "GetInstanceFacetFilters", Namespace = "JaldeMex.ProcessExpert.Project.Queries")]
    public class GetInstanceFacetFilters : QueryInfoWithParameters
    {
        /// <summary>
        /// The column name is free text. Nothing here checks that it names a real column, so a
        /// wrong name reaches the query handler unchanged.
        /// </summary>
        string _columnname;
        string _participantbasetype;
        long _entitykey;

        [DataMember(Name = "ColumnName")]
        public string ColumnName
        {
            get { return _columnname; }
            set { _columnname = value; }
        }

        [DataMember(Name = "ParticipantBaseType")]
        public string ParticipantBaseType
        {
            get { return _participantbasetype; }
            set { _participantbasetype = value; }
        }

        [DataMember(Name = "EntityKey")]
        public long EntityKey
        {
            get { return _entitykey; }
            set { _entitykey = value; }
        }        
    }
}
