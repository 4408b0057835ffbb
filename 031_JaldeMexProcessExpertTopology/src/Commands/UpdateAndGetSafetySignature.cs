/*
 * Compares the safety signature of a deployable using a selected secured service handler.
 * ExecuteResult runs the comparison inside a transaction record and treats a skipped calculation
 * as an unchanged signature, sending a notification. Exceptions become a failed result;
 * concurrent-usage exceptions are also rethrown.
 */
using System;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Exceptions;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Core.Helper;
using System.Globalization;

namespace JaldeMex.ProcessExpert.Topology.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Topology.Commands")]
    public class UpdateAndGetSafetySignature : Command
    {
        [DataMember]
        public IDeployable Deployable { get; set; }

        /// <summary>
        /// Passed unchanged, along with the deployable, to CompareSafetySignatures.
        /// </summary>
        [DataMember]
        public bool ReDeployLastProject { get; set; }

        [DataMember]
        public ServiceHandler SelectedServiceHandler { get; set; } 

        #region Private Methods
        protected override Result ExecuteResult()
        {
            SafeSignatureResult result = new SafeSignatureResult();
            try
            {
                ISecuredServiceHandler securedServiceHandler = null;

                // If the handler is null or not secured, all work is skipped and a fresh result
                // with default values is returned.
                if (SelectedServiceHandler != null && SelectedServiceHandler is ISecuredServiceHandler)
                {
                    securedServiceHandler = (ISecuredServiceHandler)SelectedServiceHandler;

                    ServiceHandler serviceHandler = securedServiceHandler as ServiceHandler;
                    const string Operation = "Calculating Safety Signature";
                    string message = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Calculating Safety Signature for", serviceHandler.Engine.Identifier);
                    using (var tr = new TransactionRecord(Operation, serviceHandler.FullPath, message, securedServiceHandler.ServiceType, false))
                    {
                        // The handler's result replaces the local one. A Deployable that is not an
                        // ISafetyDeployable is passed as null.
                        result = securedServiceHandler.CompareSafetySignatures(Deployable as ISafetyDeployable, ReDeployLastProject);
                        tr.Complete = true;

                        if (result.SkippedSignatureCalculation)
                        {
                            result.IsSafeSignatureChanged = false;
                            NotificationHelper.SendNotification("{0} is skipped", SelectedServiceHandler.FullPath, String.Format(CultureInfo.InvariantCulture, "Safety signature is not calculated"), "Service Handler", false);
                        }
                    }

                    // Set only after the record is disposed without an exception, and it overrides
                    // whatever IsSuccess the handler returned.
                    result.IsSuccess = true;
                }
            }
            catch (ConcurrentUsageException ex)
            {
                NotifyFailure(result, ex);
                // The failure is first written to the result and the audit, then the exception
                // goes on to the caller, so in this case the returned result is never reached.
                throw;
            }
            catch (Exception ex)
            {
                // Any other exception ends as a failed result, with the exception message as the
                // reason.
                NotifyFailure(result, ex);
            }

            return result;
        }

        /// <summary>
        /// Marks the result failed with the exception message and reports progress and failure to
        /// the current audit provider.
        /// </summary>
        private static void NotifyFailure(SafeSignatureResult result, Exception ex)
        {
            result.IsSuccess = false;
            result.ReasonForFailure = ex.Message;
            SvcExecutionContext.Current.AuditProvider.Progress("Not successful");
            SvcExecutionContext.Current.AuditProvider.Failed();
        }
        #endregion

        #region Command overloads

        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }

        #endregion
    }
}
