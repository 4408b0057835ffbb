/*
 * Adds an update action to graph folders that hands the folder's model to the explorer context's
 * Update method.
 */
using System;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using TemplatizationResources = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands
{
    [CommandBinding(typeof(GraphFolder), CommandTriggers.Click, DisplayOrder = 20, DisplayCategory = 101)]
    public class GraphFolderUpdateTemplatesCommand : ExplorerServerCommand
    {
        public override void Initialize()
        {
            DisplayName = TemplatizationResources.Strings.LxUpdate;
            IconResourceKey = "IxUpdate";
        }

        protected override void Handle()
        {
            Context.Update(((GraphFolder)Target).Model);
        }
        /// <summary>
        /// Returns true for every folder, with no check of the folder's state or model.
        /// </summary>
        public override Boolean CanExecute()
        {
            return true;
        }
    }
}
