using System.CodeDom.Compiler;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.FaultContracts;
using System.Runtime.Serialization;

namespace JaldeMex.ProcessExpert.Vjc.Templatization.Exceptions
{
    /// <summary>
    /// ProjectDeletedFault, Public Class
    /// </summary>
    [DataContract(Name = "ProjectDeletedFault", Namespace = "JaldeMex.ProcessExpert.Vjc.Templatization.Exceptions")]
    /// <summary>
    /// ProjectDeletedFault
    /// </summary>
    public class ProjectDeletedFault : ServerInternalFault
    {
    }
}
