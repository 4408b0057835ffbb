/*
 * Defers the unbound parameters, interfaces or both of the target include within the composite
 * aggregate, then reports the resulting additions. It reads the current execution context's data
 * provider and, if that is a Context, runs the deferral and collects every element and binding
 * still in the Added state into the returned result. Any other provider yields an empty result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization.Commands.Generic;

#pragma warning disable SA1642 // Constructor summary documentation should begin with standard text.
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
  /// <summary>
  /// DeferUnboundDeferrables Command.
  /// </summary>
  [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
  public class DeferUnboundDeferrables : Command<ExpectedObjectsResult>
  {
    /// <summary>
    /// Defer unbound parameters if true.
    /// </summary>
    [DataMember]
    public bool DeferUnboundParameters { get; set; }

    /// <summary>
    /// Defer unbound interfaces if true.
    /// </summary>
    [DataMember]
    public bool DeferUnboundInterfaces { get; set; }

    /// <summary>
    ///  Handle command.
    /// </summary>
    /// <returns>ExpectedObjectsResult.</returns>
    public override ExpectedObjectsResult Handle()
    {
      // The provider must be a Context because the added entities are read from its holder; any
      // other type gives null here.
      var context = SvcExecutionContext.Current.DataProvider as Context;
      if (context == null)
      {
        // Returns before the aggregate is touched, so no deferral happens in this case.
        return new ExpectedObjectsResult();
      }

      ((Composite)Aggregate).DeferUnboundDeferrables((Include)Target, DeferUnboundParameters, DeferUnboundInterfaces);

      var expectedObjectsTobeRemoved = new List<object>();
      // The Added filter covers every entity added in this context so far, not only those from the
      // deferral above.
      var elements = context.Holder.All<Element>().Where(e => e.EntityState == EntityState.Added);
      var bindings = context.Holder.All<Binding>().Where(e => e.EntityState == EntityState.Added);
      expectedObjectsTobeRemoved.AddRange(elements);
      expectedObjectsTobeRemoved.AddRange(bindings);
      return new ExpectedObjectsResult(expectedObjectsTobeRemoved);
    }
  }
}
