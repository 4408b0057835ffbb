/*
 * Creates template instances in the target folder for the items listed in InstanceCreationArgs. It
 * is offered on right-click in the navigation control for ApplicationRoot, and on right-click or
 * creation for ApplicationFolder. License capacity for the whole batch is reserved once before any
 * instance is made. A failed reservation sends a notification, records an audit failure and throws
 * ApplicationSizeInstanceLimitReachedException. Items are then created in order, and an identifier
 * conflict on any item reports the template and rethrows. Null arguments or an empty item list
 * skip all of this and return success with an empty list.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using System.Collections.Generic;
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Instantiation;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Application.Licensing;
using JaldeMex.ProcessExpert.Application.Exceptions;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    /// <summary>
    /// The attributes tie the command to its target types, triggers and invoking environments,
    /// under the "Application" category.
    /// </summary>
    [CommandBinding(typeof(ApplicationRoot), CommandTriggers.RightClick, CommandInvokingEnvironments.NavigationControl, "Application")]
    [CommandBinding(typeof(ApplicationFolder), CommandTriggers.RightClick | CommandTriggers.Creation, CommandInvokingEnvironments.NavigationControl | CommandInvokingEnvironments.Ui, "Application")]
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class CreateInstance : StaticTargetCommandWithArgs
    {
        public override void Initialize()
        {
            // DisplayName and AdditionalInfo both get the same text.
            DisplayName = "Create Instance";
            AdditionalInfo = "Create Instance";
        }

        public override bool CanExecute()
        {
            // Null arguments are accepted, and Execute then returns an empty list; arguments of
            // any other type make the command unavailable.
            return Arguments == null || Arguments is InstanceCreationArgs;
        }

        public override Result Execute()
        {
            ResultObject<IList<Instance>> result = new ResultObject<IList<Instance>>();
            var instanceCreationArgs = Arguments as InstanceCreationArgs;
            List<Instance> instanceList= new List<Instance>();
            // With no items, no notification, audit progress or license reservation happens.
            if (instanceCreationArgs != null && instanceCreationArgs.InstanceCreationItem.Count > 0)
            {
                string executingMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Instance");
                NotificationHelper.SendNotification("Create", ((Folder)Target).FullPath, executingMessage,
                                                    "Instance", false);
                SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
                var folder = (Folder)Target;
                // Reserves the full item count at once; for example, three items ask for three
                // units, and a refusal means none of the three is created.
                if (ApplicationSizeLicenseTransactionManager.Reserve(instanceCreationArgs.InstanceCreationItem.Count))
                {
                    foreach (var instanceCreationItem in instanceCreationArgs.InstanceCreationItem)
                    {
                        try
                        {
                            // Passes null as the third argument, where CreateInstances passes an
                            // instance identifier.
                            var instance = folder.CreateInstance(instanceCreationItem.TemplateIdentifier,
                                                                 instanceCreationItem.TemplateVersion, null);
                            instanceList.Add(instance);
                        }
                        catch (Core.Exceptions.IdentifierNotValidException)
                        {
                            // For example, template "Pump" version "2" yields "Unable to create
                            // instance of Pump[2]. Verify the template logic for conflicting
                            // identifier."
                            var message = string.Format(CultureInfo.InvariantCulture,
                                                        "Unable to create instance of {0}[{1}]. " +
                                                        "Verify the template logic for conflicting identifier.",
                                                        instanceCreationItem.TemplateIdentifier,
                                                        instanceCreationItem.TemplateVersion);
                            NotificationHelper.SendNotification("Create", folder.FullPath, message);
                            SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                            // Rethrowing ends the batch; later items are not attempted and the
                            // partly filled list is never returned.
                            throw;
                        }
                        // Reported once per created item, so a batch of N items reports
                        // "Completed" N times.
                        SvcExecutionContext.Current.AuditProvider.Progress("Completed");
                    }
                }
                else
                {
                    executingMessage = string.Format(CultureInfo.InvariantCulture, "{0} is not successful - Aborting operation, license limit has reached or license not available.", "Create Instance");
                    NotificationHelper.SendNotification("Create", folder.FullPath, executingMessage,
                                                        "Instance", false);
                    SvcExecutionContext.Current.AuditProvider.Failed("Not successful");
                    // The exception message ends with a line pointing the user to the About
                    // dialog.
                    throw new ApplicationSizeInstanceLimitReachedException("Aborting operation, license limit has reached or license not available." + "\n" + "Please refer About Dialog for more details.");
                }
            }
            // Reached both after a full batch and when there was nothing to create.
            result.IsSuccess = true;
            result.Result = instanceList;
            return result;
        }
    }
}
