/*
 * Shared base for the four edge-alignment menu commands. It inherits alignment from
 * GraphElementAlignment and only changes the applicability check.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using yWorks.Algorithms;
using yWorks.Graph;
using yWorks.Layout;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor.Menu
{
    public abstract class GraphAlignmentCommand : GraphElementAlignment
    {
        /// <summary>
        /// Returns true regardless of the selection, so this check never disables alignment.
        /// </summary>
        protected override bool AlignmentIsApplicable()
        {
            return true;
        }
    }
}
