/*
 * Abstract persistible project type for supervision projects. It is marked as a data contract in
 * the project namespace and adds no members beyond Project.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Project.Interfaces;

namespace JaldeMex.ProcessExpert.Project
{
    [Persistible]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public abstract class SupervisionProject : Project
    {
        #region [Constructor]

        protected SupervisionProject()
        {
        }

        #endregion
    }
}
