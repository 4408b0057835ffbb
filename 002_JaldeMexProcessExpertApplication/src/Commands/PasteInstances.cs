/*
 * Pastes copied items into a top-level application folder identified as "HierarchyNotDefined",
 * creating that folder first when the root does not hold one. Execute finds or creates the folder,
 * hands the items to the folder's Paste, and returns the keys the folder then reports in
 * PastedInstances.
 */
namespace JaldeMex.ProcessExpert.Application.Commands
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.Serialization;
    using Core.Commands;
    using Core.Helper;
    using Core.ObjectContracts;
    using Core.DataObjects;
    using Data;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.Services;
    using Instantiation;

    /// <summary>
    /// Represents Add Instance command.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class PasteInstances : StaticTargetCommand
    {
        /// <summary>
        /// Gets or sets the list of pasted items.
        /// </summary>
        [DataMember]
        public CommandTriggerArgs Arguments
        {
            get;
            set;
        }

        /// <summary>
        /// Initializes the command.
        /// </summary>
        public override void Initialize()
        {
        }

        /// <summary>
        /// Determines if the command can be executed or not.
        /// </summary>
        /// <returns>Returns true if the Context Action command can be executed,
        /// otherwise returns false</returns>
        public override bool CanExecute()
        {
            // The argument type is checked in Execute instead: any arguments other than
            // SingleTargetPasteArgs make it return the result as constructed, with no folder
            // looked up or created.
            return true;
        }

        /// <summary>
        /// Overrides the base implementation to execute the Paste Instance.
        /// </summary>
        /// <returns>Returns the Result.</returns>
        public override Result Execute()
        {
            ApplicationFolder targetFolder;
            ApplicationRoot parentFolder = ApplicationRoot.Instance;
            ResultObject<IList<long>> result = new ResultObject<IList<long>>();
            if (this.Arguments is SingleTargetPasteArgs)
            {
                // Only the root's direct child folders are searched, with an ordinal,
                // case-sensitive match on the identifier; a matching folder that is not an
                // ApplicationFolder comes back null here and leads to a new folder being created.
                targetFolder = parentFolder.Folders.FirstOrDefault(x => x.Identifier.Equals("HierarchyNotDefined")) as ApplicationFolder;

                if (targetFolder == null)
                {
                    // Creating the folder runs in its own transaction scope, separate from the
                    // paste below.
                    using (var scope = SvcExecutionContext.Current.ServiceHub.CreateNewMultiCommitContextScope(SvcExecutionContext.Current.DataProvider.Database, SvcExecutionContext.Current.Info))
                    {
                        scope.ExecuteTransaction(() =>
                        {
                            var description = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Folder");
                            using (TransactionRecord record = new TransactionRecord("Create", "Folder", description, "Folder"))
                            {
                                targetFolder = parentFolder.CreateFolder("HierarchyNotDefined");
                                // The record is marked complete before it is disposed at the end
                                // of the using block.
                                record.Complete = true;
                                SvcExecutionContext.Current.AuditProvider.Success("Completed");
                            }
                        });
                    }
                }

                // Checked again because the creation step may not have produced a folder.
                if (targetFolder != null)
                {
                    // Any exception from the paste is caught below and reported only as IsSuccess
                    // false, with Result left unset.
                    try
                    {
                        SingleTargetPasteArgs args = (SingleTargetPasteArgs)this.Arguments;
                        targetFolder.Paste(args.PasteDataItems);
                        result.Result = targetFolder.PastedInstances;
                        result.IsSuccess = true;
                    }
                    catch (System.Exception)
                    {
                        result.IsSuccess = false;
                    }
                }
            }

            return result;
        }

    }
}
