/*
 * Returns the deployment file information of the deployable given as the query target, wrapped in
 * a result marked as successful.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Topology;
using System.Collections.Generic;

namespace JaldeMex.ProcessExpert.Vjc.Executable.Queries
{
   /// <summary>
   /// Queries the deployment files of a deployable.
   /// </summary>   
   public class GetVjcDeploymentFiles : QueryInfo
   {

      public override Result Execute()
      {
         return new ResultObject<List<DeployableFileInfoHolder>>
         {
            IsSuccess = true,
            Result = GetExecutableDeployFileInformation((IDeployable)Target)
         };
      }

      static List<DeployableFileInfoHolder> GetExecutableDeployFileInformation(
          IDeployable deployable)
      {
         // A null target gives an empty list; any other target is cast to VjcExecutable and
         // UpdateDeployableFileIdentifier is called with false.
         if (deployable == null)
            return new List<DeployableFileInfoHolder>();
         else
             return (deployable as VjcExecutable).UpdateDeployableFileIdentifier(false);
      }

   }
}
