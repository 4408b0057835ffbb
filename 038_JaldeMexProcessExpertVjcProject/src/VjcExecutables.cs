using JaldeMex.ProcessExpert.Project;
namespace JaldeMex.ProcessExpert.Vjc.Project
{
    #region Using Statements
    using System.ComponentModel.Composition;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using JaldeMex.ProcessExpert.Core;
    using JaldeMex.ProcessExpert.Core.DataObjects;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Project.Helper;
    using JaldeMex.ProcessExpert.Project.Interfaces;
    using JaldeMex.ProcessExpert.Templatization;
    #endregion

    /// <summary>
    /// Represents the Vijeo Citect Executables
    /// </summary>
    [DataContractAttribute(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class VjcExecutables : Executables
    {
    }
}
