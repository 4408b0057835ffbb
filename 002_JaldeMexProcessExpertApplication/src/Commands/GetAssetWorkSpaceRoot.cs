/*
 * Runs a query that returns the first AssetWorkspaceRoot from the data provider, wrapped in a
 * ResultObject.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class GetAssetWorkSpaceRoot : QueryInfo
    {
        public override Result Execute()
        {
            AssetWorkspaceRoot assetWorkspaceroot=
                SvcExecutionContext.Current.DataProvider.First<AssetWorkspaceRoot>();

            // IsSuccess is set to true whatever First returned.
            return new ResultObject<AssetWorkspaceRoot> { Result = assetWorkspaceroot, IsSuccess = true };
        }
    }
}
