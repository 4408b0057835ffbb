namespace JaldeMex.ProcessExpert.Project
{
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Data;

    /// <summary>
    /// The executables contains member which are used to generate  
    /// code and derived files during Project generation service.
    /// </summary>
    [DataContract(Namespace= "JaldeMex.ProcessExpert.Project")]
    public class Executables : TransientBase<Project>
    {
    }
}
