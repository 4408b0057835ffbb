/*
 * Creates one instance from the template identifier, version and instance identifier given in
 * CreateInstanceInfo, inside its TargetFolder. The instance is returned in a
 * ResultObject<Instance>. The start notification uses the path of ApplicationRoot.Instance, not
 * the target folder. When TargetFolder is null nothing is created, yet "Completed" is still
 * reported. Any creation exception is sent to the client with its message, recorded as an audit
 * failure and rethrown.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class CreateInstances : StaticTargetCommand
    {

        #region Properties

        /// <summary>
        /// Must be set before Execute; its TargetFolder decides whether anything is created.
        /// </summary>
        [DataMember]
        public CreateInstanceItem CreateInstanceInfo { get; set; }

        #endregion

        #region Methods

        public override void Initialize()
        { }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Creates instance under the target folder
        /// </summary>
        /// <returns>instance of 'Instance' type</returns>
        public override Result Execute()
        {
            // Used only for the path shown in the start notification.
            var rootInstance = ApplicationRoot.Instance;
            ResultObject<Instance> result = new ResultObject<Instance>();
            string executingMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Instance");
            NotificationHelper.SendNotification("Create", rootInstance.FullPath, executingMessage,
                                                "Instance", false);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");

            if (CreateInstanceInfo.TargetFolder != null)
            {
                try
                {
                    // Unlike CreateInstance, an explicit instance identifier is passed here.
                    var instance = CreateInstanceInfo.TargetFolder.CreateInstance(CreateInstanceInfo.TemplateIdentifier,
                        CreateInstanceInfo.TemplateVersion,
                        CreateInstanceInfo.InstanceIdentifier);
                    result.Result = instance;
                    result.IsSuccess = true;
                }
                catch (Exception ex)
                {
                    result.IsSuccess = false;
                    
                    // The failure notification uses the target folder's path and the raw exception
                    // message.
                    NotificationHelper.SendNotification("Create", CreateInstanceInfo.TargetFolder.FullPath,ex.Message);
                    SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                    // Rethrowing means the caller gets the exception, not the result object.
                    throw  ;
                }
            }

            SvcExecutionContext.Current.AuditProvider.Progress("Completed");

            return result;
        }
        #endregion
    }
}
