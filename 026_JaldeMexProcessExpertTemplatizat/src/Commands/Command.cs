/*
 * Base for serializable, undoable user commands that act on an Aggregate entity. Execute may lock
 * the aggregate first. ExecuteThreadSafe then records the command in a per-thread Current slot,
 * marks a BaseTemplate aggregate as modified, and runs ExecuteResult, which by default calls the
 * void Handle and reports success. When a derived class supplies a Notification, the run is
 * wrapped in a sent notification and audit progress reports. Derived commands plug in by
 * overriding Handle, ExecuteResult, Notification, LongOperation or CanLockAggregate.
 */
namespace JaldeMex.ProcessExpert.Templatization.Commands
{
   using System;
   using System.Runtime.Serialization;
   using Data;
   using FoundationEssentials;
   using FoundationEssentials.Commands;
   using FoundationEssentials.DataContracts;

   /// <summary>
   /// Command representing a user operation.
   /// </summary>
   [DataContract(Namespace = "JaldeMex.ProcessExpert.Templatization.Commands")]
   [Undoable]
   public abstract class Command : UserCommand
   {
      /// <summary>
      /// The entity the command works on; derived commands cast it to the concrete type they
      /// expect, so a mismatched aggregate fails at that cast.
      /// </summary>
      [DataMember]
      public Entity Aggregate { get; set; }

      /// <summary>
      /// Gets the current command being executed.
      /// </summary>
      [ThreadStatic] private static Command current;

      /// <summary>
      /// Gets the current command being executed.
      /// </summary>
      public static Command Current => current;

      /// <summary>
      /// Gets the transient notification to be displayed.
      /// </summary>
      protected virtual Core.TransientNotification Notification => null;

      /// <summary>
      /// Gets boolean value indicating , is it a long operation.
      /// </summary>
      protected virtual bool LongOperation => false;

      /// <inheritdoc/>
      public override void Initialize()
      {
         this.IsEnabled = true;
      }

      /// <inheritdoc/>
      public override bool CanExecute()
      {
         return true;
      }

      /// <inheritdoc/>
      public sealed override Result Execute()
      {
         // A lock is taken only when a derived class opts in through CanLockAggregate and an
         // aggregate is set. It happens before any handler code runs and is keyed by the
         // aggregate's identifier.
         if ((this.CanLockAggregate()) && (this.Aggregate != null))
         {
            Core.LockingExtension.LockForModification(this.Aggregate, Core.Utils.GetIdentifier(this.Aggregate));
         }

         return this.ExecuteThreadSafe();
      }

      /// <summary>
      /// The base returns false, so no lock is taken unless a derived command overrides this.
      /// </summary>
      protected virtual bool CanLockAggregate()
      {
         return false;
      }

      private Result ExecuteThreadSafe()
      {
         // Per-thread slot exposed through Current; it is assigned when execution starts and is
         // left in place after it ends.
         current = this;
         // Runs before the handler, so a BaseTemplate aggregate is already flagged as modified
         // even if the handler later throws.
         this.ModifyAggregate();
         Result result;
         if (this.Notification != null)
         {
            Core.NotificationHelper.SendNotification(this.Notification.Action, this.Notification.Path, this.Notification.Message, this.Notification.EntityType, this.LongOperation);

            // Progress is reported as In-Progress, then as Completed on success or Not successful
            // on failure; commands without a notification skip all three reports.
            FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            try
            {
               result = this.ExecuteResult();
            }
            catch (FoundationEssentials.Exceptions.AbortException)
            {
               // Aborts are rethrown as a new AbortException and skip the Not successful report,
               // because sibling catch clauses do not see it.
               throw new FoundationEssentials.Exceptions.AbortException(null);
            }
            catch (Exception exception)
            {
               // A concurrent-usage failure also sends a notification naming the locked entity
               // identifier from the generated fault, before the original exception is rethrown.
               var fault = exception as FoundationEssentials.Exceptions.ConcurrentUsageException;
               if (fault != null)
               {
                  var lockFault = (FoundationEssentials.FaultContracts.ConcurrentUsageFault)fault.GenerateFault();
                  Core.NotificationHelper.SendNotification(
                     this.Notification.Action,
                     lockFault.EntityLockDetails.EntityIdentifier,
                     $"{lockFault.EntityLockDetails.EntityIdentifier} is currently locked.",
                     string.Empty,
                     false);
               }

               FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
               throw;
            }

            FoundationEssentials.Services.SvcExecutionContext.Current.AuditProvider.Progress("Completed");
         }
         else
         {
            result = this.ExecuteResult();
         }

         return result;
      }

      protected virtual void ModifyAggregate()
      {
         if (this.Aggregate is BaseTemplate template)
         {
            template.UpdateIsModified(true);
         }
      }

      protected virtual Result ExecuteResult()
      {
         this.Handle();
         return new Result { IsSuccess = true };
      }

      public virtual void Handle()
      {
      }
   }
}
