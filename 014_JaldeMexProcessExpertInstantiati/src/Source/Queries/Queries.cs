namespace JaldeMex.ProcessExpert.Instantiation.Source.Queries
{
    /// <summary>
    /// Defines the IsFolderLockedForDeletion class.
    /// This query is used to determine if the specified folder is locked for deletion (ex. if a deploy task is running)
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "IsFolderLockedForDeletion", Namespace = "JaldeMex.ProcessExpert.Instantiation.Source.Queries")]
    public class IsFolderLockedForDeletion : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }
}

namespace JaldeMex.ProcessExpert.Instantiation.Queries
{
    /// <summary>
    /// Defines the GetAllTemplates class.
    /// This query is intended to be used to build the templates tree in Industrial Suite, it uses the entire output of the GetInstancesByTypeQuery
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "GetAllTemplates", Namespace = "JaldeMex.ProcessExpert.Instantiation.Queries")]
    public class GetAllTemplates : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }

    /// <summary>
    /// Defines the GetUpdatableInstances class.
    /// This query takes a list of target ids and returns a list of the items that have been updated since the last deployment/replace,
    /// as well as information that is needed to display the information on the task sheet
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "GetUpdatableInstances", Namespace = "JaldeMex.ProcessExpert.Instantiation.Queries")]
    public class GetUpdatableInstances : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
        /// <summary>
        /// Gets or sets the list of target ids.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "TargetList")]
        public System.Collections.Generic.List<object> TargetList { get; set; }
    }

    /// <summary>
    /// Defines the GetInstanceDetails class.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "GetInstanceDetails", Namespace = "JaldeMex.ProcessExpert.Instantiation.Queries")]
    public class GetInstanceDetails : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }

    /// <summary>
    /// Defines the InstanceInvalidDetails class.
    /// This query takes a list of target ids and returns information that is needed to display in the UI.
    /// This was added to get around a problem found during the 4.0 OS release when dealing with very large number of instances,
    /// and the transportKeys being very long. The call to the collection manager was sending 500 at a time, then checking for
    /// new transportKeys (this serverside method will check for new transportKeys). This would lead to some issues, but then we changed
    /// the number to 1000, and found that when opening a task sheet, that the response from this query was too big for the
    /// default maxMessageBodySize (65526).
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute(Name = "InstanceInvalidDetails", Namespace = "JaldeMex.ProcessExpert.Instantiation.Queries")]
    public class InstanceInvalidDetails : JaldeMex.ProcessExpert.FoundationEssentials.Queries.QueryInfo
    {
    }
}
