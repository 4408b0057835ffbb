/*
 * Declares an abstract persistable project type that derives from Project and adds no members; its
 * protected constructor lets only subclasses create instances.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Project
{
    [Persistible, DataContract(Namespace = "JaldeMex.ProcessExpert.Project")]
    public abstract class ControlProject : Project
    {
        #region constructors
        protected ControlProject() 
        {
        }
        #endregion
    }
}
