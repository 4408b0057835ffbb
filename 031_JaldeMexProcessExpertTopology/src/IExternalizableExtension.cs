using System.ComponentModel.Composition;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    /// IExternalizable extension.
    /// </summary> 
    public interface IExternalizableExtension
    {
        /// <summary>
        /// Called by the data manager after an Externalization.
        /// </summary>       
        void ReadComplete();
    }
}
