namespace JaldeMex.ProcessExpert.Application.Queries
{
   using System.Collections.Generic;
   using System.Linq;
   using System.Runtime.Serialization;
   using Core;
   using FoundationEssentials.DataContracts;
   using FoundationEssentials.Exceptions;
   using FoundationEssentials.Queries;
   using FoundationEssentials.Services;
   using Data.Locking;
   using Systems;
   using Transient;

   /// <summary>
   /// represents the instance details of all system.
   /// </summary>
	[DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Queries")]
	public class GetInstanceCountDetails : QueryInfo
   {
      /// <summary>
      /// Represents a method that handles the specified query. When overridden by a derived class, returns the query result.
      /// </summary>
      /// <returns>Returns result of the operation.</returns>
      public override Result Execute()
      {
         // written the code that current namespace is not get change
         string currentNamespace = SvcExecutionContext.Current.DataProvider.Database;
         // The database is switched per system below, so the original is saved beforehand and put
         // back in the finally block.
         List<SystemInstanceCountDetails> listSystemInstanceCountDetails = new List<SystemInstanceCountDetails>();
         IEnumerable<PeSystem> peSystems = SvcExecutionContext.Current.DataProvider.All<PeSystem>();

         try
         {
            foreach (PeSystem peSystem in peSystems)
            {
               // One exclusively locked system aborts the whole count and yields a null list
               // rather than a partial one.
               if (!JaldeMex.ProcessExpert.Core.LockingExtension.IsLockedExclusive(peSystem.Namespace))
               {
                  // lock system
                  LockingExtension.LockForViewing(peSystem, peSystem.Identifier, "About Dialog");

                  // storing the instance count and identifier of system
                  SystemInstanceCountDetails systemInstanceCount = new SystemInstanceCountDetails();

                  // Switching the database makes the following All query count that system's
                  // instances only.
                  SvcExecutionContext.Current.DataProvider.Database = peSystem.Namespace;
                  systemInstanceCount.SystemName = peSystem.Identifier;
                  systemInstanceCount.InstanceCount = SvcExecutionContext.Current.DataProvider.All<ApplicationInstance>().Count();

                  listSystemInstanceCountDetails.Add(systemInstanceCount);

                  // unlock system
                  SvcExecutionContext.Current.LockProvider.Unlock(peSystem, LockScope.Lock, LockMode.ForViewing);
               }
               else
               {
                  throw new ConcurrentUsageException(LockingExtension.GetLockInfo(peSystem, peSystem.Namespace));
               }
            }
         }
         catch (ConcurrentUsageException)
         {
            // A null result, still marked as success, signals that the counts could not be taken.
            listSystemInstanceCountDetails = null;
         }
         finally
         {
            SvcExecutionContext.Current.DataProvider.Database = currentNamespace;
         }

         return new ResultObject<IList<SystemInstanceCountDetails>> { IsSuccess = true, Result = listSystemInstanceCountDetails };
      }
   }
}
