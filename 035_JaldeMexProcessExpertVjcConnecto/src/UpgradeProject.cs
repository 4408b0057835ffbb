/*
 * Carries the data for a project upgrade command: the project Name, its Includes and an
 * IsProjectMigration flag, all serialized as data members. UpgradedExecute is an empty virtual
 * hook, and CheckforUpgradeInProgress blocks the calling thread while an upgrade prompt dialog
 * stays open.
 */
namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    using System.Collections.Generic;
    using System;
    using System.Linq;
    using System.Runtime.Serialization;
    using ManagedWinapi.Windows;
    using FoundationUtils;
    using ProcessExpert.Repository.VmCommands;
    using Vjc.Tools;

    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class UpgradeProject : AccessContent
    {
        /// <summary>
        /// Gets or sets project name
        /// </summary>
        [DataMember]
        public string Name
        {
            get;
            set;
        }

        [DataMember]
        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode",
            Justification = "Data contract member")]
        public List<IncludeInfo> Includes
        {
            get;
            set;
        }

        [DataMember]
        public bool IsProjectMigration
        {
            get;
            set;
        }

        /// <summary>
        /// Does nothing here; a derived class can override it to act on the project.
        /// </summary>
        protected virtual void UpgradedExecute(VjcProject project)
        {
        }

        ///<summary>
        /// Check for the window which ask user to continue or cancel based on Compatibility mode
        /// </summary>
        private void CheckforUpgradeInProgress(List<string> projectName)
        {
            // Every check waits a minute first, so a call never returns in under 60 seconds.
            System.Threading.Thread.Sleep(60000);
            this.Connector.Logger.Info("Checking for Project upgrade progress");
            // #32770 is the standard Windows dialog class; a match must also be visible, carry one
            // of the given titles (compared ignoring case) and have exactly two child windows.
            var Windows = SystemWindow.AllToplevelWindows.Where(x => x.ClassName == "#32770"
                && projectName.Contains(x.Title, StringComparer.OrdinalIgnoreCase)
                && x.VisibilityFlag && x.Visible && 
                x.AllChildWindows != null && x.AllChildWindows.Length == 2);           
            if (Windows != null && Windows.Any())
            {
                // While such a dialog remains, each round adds two minutes and one recursion
                // level; e.g. a dialog found on three checks in a row holds the thread for about
                // seven minutes.
                System.Threading.Thread.Sleep(60000);
                this.CheckforUpgradeInProgress(projectName);
            }
        }
    }
}
