/*
 * Creates a new folder under the target folder and returns it in a ResultObject<Folder>. Without
 * DefaultFolderPath, Folder.CreateFolder() chooses the new folder. With DefaultFolderPath, the
 * target is treated as an ApplicationFolder and CreateFolder(path) is called. A notification and
 * audit progress messages surround the creation.
 */
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Instantiation;
using System.Runtime.Serialization;
using System;
using System.Globalization;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;

namespace JaldeMex.ProcessExpert.Application.Commands
{
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Application.Commands")]
    public class CreateFolder : StaticTargetCommand
    {

        #region Constructors

        #endregion

        #region Methods

        public override void Initialize()
        { }

        /// <summary>
        /// Null or empty selects the parameterless CreateFolder; any other value is passed to
        /// ApplicationFolder.CreateFolder.
        /// </summary>
        [DataMember]
        public string DefaultFolderPath { get; set; }

        public override bool CanExecute()
        {
            return true;
        }

        /// <summary>
        /// Creates new folder under target folder
        /// </summary>
        /// <returns>instance of 'Folder' type</returns>
        public override Result Execute()
        {
            ResultObject<Folder> result = new ResultObject<Folder>();

            // The cast throws when Target is not a Folder.
            var actualObject = (Folder)Target;
        
            string executingMessage = string.Format(CultureInfo.InvariantCulture, "{0} {1}", "Create", "Folder");
            NotificationHelper.SendNotification("Create", actualObject.FullPath, executingMessage, "Folder", false);
            SvcExecutionContext.Current.AuditProvider.Progress("In-Progress");
            Folder newFolder;
            if(string.IsNullOrEmpty(DefaultFolderPath))
            {
                newFolder = actualObject.CreateFolder();
            }
            else
            {
                // If Target is a Folder but not an ApplicationFolder, the null-conditional call
                // yields null, so newFolder is null while success is still reported.
                newFolder = (actualObject as ApplicationFolder)?.CreateFolder(DefaultFolderPath);
            }
            result.Result = newFolder;
            // Success is set without checking newFolder for null.
            result.IsSuccess = true;

            SvcExecutionContext.Current.AuditProvider.Progress("Completed");

            return result;
        }

        #endregion

    }
}
