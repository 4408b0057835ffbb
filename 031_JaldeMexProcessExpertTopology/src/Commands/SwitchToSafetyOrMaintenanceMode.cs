/*
 * Switches the engine targeted by the command between safety mode and maintenance mode, and
 * declares the result types used by the safety commands. Execute takes the engine's first secured
 * service handler and, depending on IsSwitchToSafety, calls one of two private helpers. Each
 * helper opens a transaction record, asks the handler to switch, and copies the success flag and
 * failure reason into the shared result.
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
    public class SwitchToSafetyOrMaintenanceModeResult : Result
    {
        /// <summary>
        /// True when a switch to safety mode was requested and false for maintenance mode; it is
        /// set whatever the handler reports.
        /// </summary>
        [DataMember]
        public bool IsSwitchToSafetyResult { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class LockOrUnlockSafetyApplicationResult : Result
    {
        /// <summary>
        /// Set the same way by the lock/unlock command: true for a lock request, false for unlock.
        /// </summary>
        [DataMember]
        public bool IsLockResult { get; set; }
    }

    /// <summary>
    /// Returned by CompareSafetySignatures in the signature command; when
    /// SkippedSignatureCalculation is set there, IsSafeSignatureChanged is forced to false.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class SafeSignatureResult : Result
    {
            [DataMember]
            public bool IsSafeSignatureChanged { get; set; }

            [DataMember]
            public bool SkippedSignatureCalculation { get; set; }
    }

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class SwitchToSafetyOrMaintenance : StaticTargetCommand
    {
        [DataMember]
        public bool IsOnline { get; set; }

        [DataMember]
        public bool IsSwitchToSafety { get; set; }

        #region Command Overloads

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }

        /// <summary>
        /// Target must be an IEngine, and the first secured handler must also be a ServiceHandler,
        /// since its path and engine identifier name the record. With no secured handler, the
        /// result is returned with default values and nothing is recorded.
        /// </summary>
        public override Result Execute()
        {
            SwitchToSafetyOrMaintenanceModeResult switchToSafetyOrMaintenanceResult = new SwitchToSafetyOrMaintenanceModeResult();
            
            var applicationList = (Target as IEngine).ServiceHandlers.OfType<ISecuredServiceHandler>().ToList();
            ISecuredServiceHandler secureServiceHandler = null;
            if (applicationList.Count > 0)
            {
                secureServiceHandler = applicationList.First();
                ServiceHandler applicationHandler = secureServiceHandler as ServiceHandler;

                if (IsSwitchToSafety)
                {
                    this.SwitchToSafetyMode(switchToSafetyOrMaintenanceResult, secureServiceHandler, applicationHandler);

                    switchToSafetyOrMaintenanceResult.IsSwitchToSafetyResult = true;
                }
                else
                {
                    this.SwitchToMaintenanceMode(switchToSafetyOrMaintenanceResult, secureServiceHandler, applicationHandler);

                    switchToSafetyOrMaintenanceResult.IsSwitchToSafetyResult = false;
                }
            }

            return switchToSafetyOrMaintenanceResult;
        }

        /// <summary>
        /// The false argument selects maintenance mode; the record description joins the operation
        /// text and the engine identifier.
        /// </summary>
        private void SwitchToMaintenanceMode(SwitchToSafetyOrMaintenanceModeResult switchToMaintenanceResult, ISecuredServiceHandler secureServiceHandler, ServiceHandler serviceHandler)
        {
            const string Operation = "Switch to Mainatenance Mode";
            using (var tr = new TransactionRecord(Operation, serviceHandler.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", Operation, serviceHandler.Engine.Identifier), secureServiceHandler.ServiceType, false))
            {
                Result result = secureServiceHandler.SwitchToSafetyOrMaintenanceMode(Target as IEngine, false);
                switchToMaintenanceResult.IsSuccess = result.IsSuccess;
                switchToMaintenanceResult.ReasonForFailure = result.ReasonForFailure;
                // Complete is set even when the handler reports failure; the caller sees that
                // failure through IsSuccess and ReasonForFailure.
                tr.Complete = true;
            }
        }

        /// <summary>
        /// Same sequence as the maintenance helper, with true selecting safety mode.
        /// </summary>
        private void SwitchToSafetyMode(SwitchToSafetyOrMaintenanceModeResult switchToSafetyResult, ISecuredServiceHandler secureServiceHandler, ServiceHandler serviceHandler)
        {
            const string Operation = "Switch to Safety Mode";

            using (var tr = new TransactionRecord(Operation, serviceHandler.FullPath, string.Format(CultureInfo.InvariantCulture, "{0} {1}", Operation, serviceHandler.Engine.Identifier), secureServiceHandler.ServiceType, false))
            {
                Result result = secureServiceHandler.SwitchToSafetyOrMaintenanceMode(Target as IEngine, true);
                switchToSafetyResult.IsSuccess = result.IsSuccess;
                switchToSafetyResult.ReasonForFailure = result.ReasonForFailure;
                tr.Complete = true;
            }
        }

        #endregion Command overloads
    }
}
