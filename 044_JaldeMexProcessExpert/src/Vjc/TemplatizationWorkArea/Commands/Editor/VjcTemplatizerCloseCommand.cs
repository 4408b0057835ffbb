/*
 * Closes the templatizer and returns the owning facet editor to its structure viewer. Execute acts
 * only when there is a target without a VjcWrapViewModel. If the Genie aggregate holds no
 * GenieElement yet, Execute asks for confirmation before closing.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.FoundationEssentials.ClientNotification;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.PresentationFramework.Utilities;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Components;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.Templatization;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;



namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Commands.Editor
{
    [CommandBinding(typeof(TemplatizerViewModel), CommandTriggers.InvokedFromSource, CommandInvokingEnvironments.InForeGround | CommandInvokingEnvironments.InUIContext, null, false, SharedBehaviorGroup = "CloseVjcCommand",
        DisplayCategory = 50, DisplayOrder = 2)]
    public class VjcTemplatizerCloseCommand : Command
    {
        public new TemplatizerViewModel Target
        {
            get
            {
                return (TemplatizerViewModel)base.Target;
            }
        }

        /// <summary>
        /// Called when the command is initialized.
        /// </summary>
        public override void Initialize()
        {
            // GxAppClose is the icon resource key; the caption and tooltip share the common close
            // text.
            IconResourceKey = "GxAppClose";
            DisplayName = AdditionalInfo = Resources.Base.CommonTexts.Close;
        }

        public override FoundationEssentials.DataContracts.Result Execute()
        {
            // Targets with a VjcWrapViewModel, and null targets, are ignored, and null is still
            // returned.
            if (Target != null && Target.VjcWrapViewModel == null)
            {
                // The cast throws if the context aggregate is not a Genie. OfType also matches
                // types derived from GenieElement.
                var genie = ((Genie)Target.Context.Aggregate).Elements.OfType<GenieElement>().FirstOrDefault();
                // Yes is the default, so closing goes ahead without a prompt when an element
                // exists.
                MessageBoxResult res = MessageBoxResult.Yes;
                if (genie == null)
                {
                    // The question defaults to No, so dismissing it keeps the templatizer open.
                    res = base.Context.ShowMessageBlockingAll(VjcTemplatizationTexts.GenieElementNotSaved, new MessageDialog() { CommandHeader = VjcTemplatizationTexts.TemplatizerCloseTitle, AssociatedTargets = new List<object> { Target.Context.Editor.Original } }, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                }
                if (res == MessageBoxResult.Yes)
                {
                    // The owner's mode flags are reset before the window closes, so the facet
                    // editor shows the TemplateStructureViewer afterwards.
                    Target.OwnerFrameViewModel.IsTemplatizerMode = false;
                    Target.OwnerFrameViewModel.TemplateEditorMode = FacetEditorViewModel.EditorModeEnum.TemplateStructureViewer;
                    Target.CloseTemplatizerWindow();
                }
            }
            return null;
        }
    }
}
