using System;
using JaldeMex.ProcessExpert.Data.Externalization;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public partial class AssetWorkspaceRootRecord
    {
        /// <summary>
        /// The root record only gathers the workspaces for export; import reads each
        /// AssetWorkSpaceRecord row on its own.
        /// </summary>
        public void Read(IReader reader)
        {
            throw new NotSupportedException();
        }
    }
}
