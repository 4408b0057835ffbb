/*
 * Writes every asset workspace to one output by calling each record's Write in list order.
 * AssetWorkSpaceRecords must be set first, because nothing here creates it.
 */
using JaldeMex.ProcessExpert.Data.Externalization;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.Application.Transient
{
    public partial class AssetWorkspaceRootRecord : IExternalizable
    {
        public List<AssetWorkSpaceRecord> AssetWorkSpaceRecords { get; set; }

        public void Write(IWriter writer)
        {
            foreach (AssetWorkSpaceRecord assetWorkspaceRecord in AssetWorkSpaceRecords)
            {
                assetWorkspaceRecord.Write(writer);
            }
        }
    }
}
