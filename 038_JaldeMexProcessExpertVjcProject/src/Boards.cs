/*
 * Exposes a path made of the wrapped IoServer's entity full path with "\\Services" appended, as a
 * data-contract transient wrapper.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class Boards: TransientBase<IoServer>
    {
        public string FullPath { get { return RealObject.EntityFullPath + "\\Services"; } } 
    }
}
