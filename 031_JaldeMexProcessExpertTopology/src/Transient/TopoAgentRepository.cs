using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Topology.Transient
{
   /// <summary>
   /// Repository that provides access to agent that may connect and interact with items in the repository.
   /// </summary>
   public class TopoAgentRepository
   {
       /// <summary>
       /// Lazy gives one shared instance, created on first use of Instance; by default the creation
       /// is thread safe.
       /// </summary>
       private static readonly Lazy<TopoAgentRepository> LazyInstance = new Lazy<TopoAgentRepository>(
           () =>
           {
               return new TopoAgentRepository();
           });

      /// <summary>
      /// Prevents a default instance of the <see cref="TopoAgentRepository"/> class from being created.
      /// </summary>
      private TopoAgentRepository()
      {
      }

      /// <summary>
      /// Gets the default instance.
      /// </summary>
      /// <value>The default instance.</value>
      public static TopoAgentRepository Instance
      {
         get
         {
            return LazyInstance.Value;
         }
      }


      /// <summary>
      /// Returns the first agent of the given type.
      /// </summary>
      /// <returns>The first registered agent of the given type.</returns>
      [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "suppression is ok ")]
      public T GetAgent<T>() where T : class
      { 
         // Extensions are asked for with this repository's type as the key, so agents registered
         // under any other type are not returned; with none registered, the result is null.
         return SvcExecutionContext.Current.ServiceHub.ExtensionManager.GetExtension<T>(GetType()).FirstOrDefault();
      }

      /// <summary>
      /// Returns the agents of the given type.
      /// </summary>
      /// <returns>The registered agents of the given type.</returns>
      [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "suppression is ok ")]
      public IList<T> GetAgents<T>() where T : class
      {
         return SvcExecutionContext.Current.ServiceHub.ExtensionManager.GetExtension<T>(GetType()).ToList();
      }
   }
}
