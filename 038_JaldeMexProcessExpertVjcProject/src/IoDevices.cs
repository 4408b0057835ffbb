/*
 * Wraps an IoServer and exposes its entity full path with "\\Services" appended, the same suffix
 * Boards builds.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core.DataObjects;

namespace JaldeMex.ProcessExpert.Vjc.Project
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Project")]
    public class IoDevices : TransientBase<IoServer>
    {
        public string EntityFullPath { get { return RealObject.EntityFullPath + "\\Services"; } }
    }
}
