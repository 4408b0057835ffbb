/*
 * Answers whether an include project with the given name can be created. ProjectName is the only
 * serialized input. It is handed unchanged to Domain.CanCreateIncludeProject, and that result is
 * returned as a plain object.
 */
namespace JaldeMex.ProcessExpert.Vjc.Templatization.Queries
{
    using Domain = JaldeMex.ProcessExpert.Vjc.Templatization.Domain;
    using System.Runtime.Serialization;
    using FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.Templatization.Queries;
    using JaldeMex.ProcessExpert.Templatization.Wizard;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Queries")]
    public class CanCreateIncludeProject : Query<object>
    {
	    /// <summary>
	    /// ProjectName is the only member marked DataMember, so it is all the caller can send; a
	    /// null name reaches Domain as is.
	    /// </summary>
	    [DataMember]
        public string ProjectName { get; set; }

        public override object Handle()
        {
            return Domain.CanCreateIncludeProject(this.ProjectName);
        }
    }
}
