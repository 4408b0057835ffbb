/*
 * Locks or unlocks the safety application on the engine that is the command's target. Execute
 * picks the engine's first service handler that implements the secured interface and, depending on
 * IsLockOperation, runs one of two private helpers. Each helper opens a transaction record, asks
 * the handler to lock or unlock, and copies the success flag and failure reason into the shared
 * result object.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.Core.Helper;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class LockOrUnlockSafety : StaticTargetCommand
    {
        [DataMember]
        public bool IsOnline { get; set; }

        [DataMember]
        public bool IsLockOperation { get; set; }

        #region Command Overloads

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Target must be an IEngine, and the selected handler must also be a ServiceHandler,
        /// because its path and engine identifier name the transaction. With no secured handler,
        /// the result is returned untouched and nothing is recorded.
        /// </summary>
        public override Result Execute()
        {
            LockOrUnlockSafetyApplicationResult safetyApplicationResult = new LockOrUnlockSafetyApplicationResult();

            var applicationList = (Target as IEngine).ServiceHandlers.OfType<ISecuredServiceHandler>().ToList();
            ISecuredServiceHandler secureServiceHandler = null;
            if (applicationList.Count > 0)
            {
                secureServiceHandler = applicationList.First();
                ServiceHandler applicationHandler = secureServiceHandler as ServiceHandler;

                if (IsLockOperation)
                {
                    this.LockSafetyApplication(safetyApplicationResult, secureServiceHandler, applicationHandler);

                    // Records which operation was requested, whether or not the handler reported
                    // success.
                    safetyApplicationResult.IsLockResult = true;
                }
                else
                {
                    this.UnlockSafetyApplication(safetyApplicationResult, secureServiceHandler, applicationHandler);

                    safetyApplicationResult.IsLockResult = false;
                }
            }

            return safetyApplicationResult;
        }

        /// <summary>
        /// The description joins the operation and the engine identifier, e.g. "Unlock Safety
        /// Application E1" for an engine identified as E1. The false argument to LockOrUnlockSafety
        /// selects unlocking.
        /// </summary>
        private void UnlockSafetyApplication(LockOrUnlockSafetyApplicationResult safetyResult, ISecuredServiceHandler secureServiceHandler, ServiceHandler serviceHandler)
        {
            const string Operation = "Unlock Safety Application";
            using (var tr = new TransactionRecord(Operation, serviceHandler.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", Operation, serviceHandler.Engine.Identifier), secureServiceHandler.ServiceType, false))
            {
                Result result = secureServiceHandler.LockOrUnlockSafety(Target as IEngine, false);
                safetyResult.IsSuccess = result.IsSuccess;
                safetyResult.ReasonForFailure = result.ReasonForFailure;
                // Complete is set even when the handler reports failure; the caller learns of that
                // failure through IsSuccess and ReasonForFailure.
                tr.Complete = true;
            }
        }

        private void LockSafetyApplication(LockOrUnlockSafetyApplicationResult safetyResult, ISecuredServiceHandler secureServiceHandler, ServiceHandler serviceHandler)
        {
            const string Operation = "Lock Safety Application";
            using (var tr = new TransactionRecord(Operation, serviceHandler.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", Operation, serviceHandler.Engine.Identifier), secureServiceHandler.ServiceType, false))
            {
                // Here true selects locking; the rest matches UnlockSafetyApplication.
                Result result = secureServiceHandler.LockOrUnlockSafety(Target as IEngine, true);
                safetyResult.IsSuccess = result.IsSuccess;
                safetyResult.ReasonForFailure = result.ReasonForFailure;
                tr.Complete = true;
            }
        }
        #endregion Command overloads
    }
}
