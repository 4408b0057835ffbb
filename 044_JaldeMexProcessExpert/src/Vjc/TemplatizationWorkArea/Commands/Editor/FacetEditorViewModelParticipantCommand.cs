/*
 * Puts the facet editor into templatizer mode for a Genie aggregate. On the lite product, Execute
 * only shows an informational message. Otherwise it opens the templatizer at once if the aggregate
 * already holds a GenieElement. If it does not, it shows a blocking include-selection dialog and,
 * for the chosen option, opens the templatizer and hands it a project and library.
 * ShowTemplatizerContent does the work shared by each branch: it swaps the editor's content
 * control for one loaded from XAML resources and binds a new TemplatizerViewModel, which the
 * caller then configures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.Branding;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

using JaldeMex.ProcessExpert.Vjc.Templatization;


using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Base;

using System.Windows.Controls;
using System.Windows;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Resources.Views.Templatizer;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Binds this command to FacetEditorViewModel targets; it runs in the foreground on the UI
    /// context when invoked from its source.
    /// </summary>
    [CommandBinding(typeof(FacetEditorViewModel), CommandTriggers.InvokedFromSource, CommandInvokingEnvironments.InForeGround | CommandInvokingEnvironments.InUIContext, "Tws.$MainMenu",
         DisplayCategory = 100, DisplayOrder = 0)]
    public class FacetEditorViewModelParticipantCommand : EditorCommand
    {
        /// <summary>
        /// Gets the Target on which the command operates.
        /// </summary>
        public new FacetEditorViewModel Target
        {
            get
            {
                // The cast throws InvalidCastException if the bound target is not a
                // FacetEditorViewModel, the type named in the binding attribute.
                return (FacetEditorViewModel)base.Target;
            }
        }

        #region EditorCommand Members

        /// <summary>
        /// Called when the command is initialized.
        /// <para>This is 
        /// invoked internally from the client framework after the command
        /// has been activated when binding is complete.
        /// At this point Context will have been set by the command infrastructure.
        /// </para>
        /// </summary>
        public override void Initialize()
        {
            // Marks the command as an editing command and takes its caption and tooltip from the
            // templatization texts.
            IsEditCommand = true;
            DisplayName = VjcTemplatizationTexts.Templatizer;
            AdditionalInfo = VjcTemplatizationTexts.TemplatizerToolTip;
        }


        /// <summary>
        /// The command is visible only for Genie aggregates; because of short-circuit evaluation
        /// the base visibility rule is not consulted for any other aggregate.
        /// </summary>
        protected override bool IsVisibleCommand()
        {
            return Target.Aggregate is Genie && base.IsVisibleCommand(); 
        }

        /// <summary>
        /// Every path returns null, whether the templatizer opened, the user cancelled, or the
        /// lite-product message was shown.
        /// </summary>
        public override Result Execute()
        {
           
            if (!Branding.BrandingResourceMapper.IsInstalledProductLite)
            {
                // This is an exact type match, so an element of a type derived from GenieElement
                // does not count. When an element is found, the templatizer opens with its data
                // loaded and the include dialog is skipped.
                if (Target.Aggregate.Elements.FirstOrDefault(x => x.GetType() == typeof(GenieElement)) != null)
                {
                    ShowTemplatizerContent(true);
                }
                else
                {
                    var incude = new TemplatizerIncludeSection()
                    {
                        CommandHeader = VjcTemplatizationTexts.TemplatizeGenie,
                        AssociatedTargets = new List<object> { Context.Editor.Original }
                    };
                    // The view model gets the command context and the owner frame, and it becomes
                    // the dialog's DataContext before the dialog is shown.
                    var viewModel = new TemplatizerIncludeSectionViewModel(Context, Target.Owner, incude);
                    incude.DataContext = viewModel;
                    // The call blocks until the dialog closes; any result other than OK aborts
                    // with null.
                    var result = Context.ShowDialogBlockingAll(incude);
                    if (result == MessageBoxResult.OK)
                    {
                        TemplatizerViewModel templatizer;
                        var selectedOption = viewModel.SelectedOption;
                        switch (selectedOption)
                        {
                            // The existing Genie is opened with data loaded, and the two parts of
                            // the SelectedGenie tuple become the project and library arguments.
                            case GenieIncludeSelectionOptions.ExistingGenieExistingProject:
                                templatizer = ShowTemplatizerContent(true);
                                templatizer.SetProjectAndLibrary(viewModel.SelectedInclude, viewModel.SelectedGenie.Item1, viewModel.SelectedGenie.Item2);
                                break;
                            case GenieIncludeSelectionOptions.ExistingGenieExternalProject:
                                // An empty MessageText skips the prompt. Otherwise a Yes/No
                                // warning, defaulting to No, is shown, and No cancels the whole
                                // command.
                                if (!string.IsNullOrEmpty(viewModel.MessageText))
                                {
                                    if (Context.ShowMessageBlockingAll(viewModel.MessageText, new MessageDialog() { CommandHeader = VjcTemplatizationTexts.ReplaceOrIgnore, AssociatedTargets = new List<object> { Context.Editor.Original } }, MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No) == MessageBoxResult.No)
                                    {
                                        return null;
                                    }
                                }
                                // The templatizer opens without loaded data and empty library
                                // strings, and Helper.ProcessSelectFiles then feeds it the chosen
                                // file.
                                templatizer = ShowTemplatizerContent(false);
                                templatizer.SetProjectAndLibrary(viewModel.SelectedInclude, string.Empty, string.Empty);
                                Helper.ProcessSelectFiles(viewModel.SelectedFile, templatizer, templatizer.Context);
                                break;
                            default:
                                // The default branch covers every remaining option;
                                // createNewProject is true only for NewGenieNewProject.
                                bool createNewProject = viewModel.SelectedOption == GenieIncludeSelectionOptions.NewGenieNewProject;
                                templatizer = ShowTemplatizerContent(false);
                                templatizer.SetProjectAndLibrary(viewModel.IncludeProject, string.Empty, string.Empty, createNewProject, true);
                                break;
                        }                      
                    }
                    else
                    {
                        return null;
                    }
                }
            }
            else
            {
                // On the lite product no templatizer is opened; the message names the aggregate's
                // identifier and uses the owner's icon.
                ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(Target.Owner, VjcTemplatizationTexts.ParticipantNotSupported, this.Target.Aggregate.Identifier, Target.Owner.IconResourceKey, MessageBoxButton.OK, MessageBoxImage.Information, MessageBoxResult.OK, null);
            }
            return null;
        }

        /// <summary>
        /// Templatizer mode is set, and the owner frame is made non-closable, before the content is
        /// swapped. Each call loads a new ResourceDictionary from the component URI and casts its
        /// VjcTemplatizerContentControl entry to a ContentControl. The new view model carries the
        /// editor's original as AssociatedTarget and its working aggregate as ModifiedTarget. It is
        /// returned so that callers can set the project and library afterwards.
        /// </summary>
        private TemplatizerViewModel ShowTemplatizerContent(bool loadData)
        {
            Target.IsTemplatizerMode = true;
            Target.Owner.IsClosable = false;
            ResourceDictionary resource = new ResourceDictionary();
            var vjcResourceUri = new Uri(String.Format(CultureInfo.InvariantCulture, "/{0};component/{1}", "Vjc.TemplatizationWorkArea", "Resources/Base/VjcTemplatizationResources.xaml"), UriKind.RelativeOrAbsolute);
            resource.Source = vjcResourceUri;
            Target.DataContentControl = (ContentControl)resource["VjcTemplatizerContentControl"];
            var viewModel = new TemplatizerViewModel(Target, loadData) { AssociatedTarget = Context.Editor.Original, ModifiedTarget = Context.Editor.Aggregate };
            Target.DataContentControl.DataContext = viewModel;
            return viewModel;
        }

        /// <summary>
        /// Matches a message-box callback shape. On OK it reuses the context's
        /// DocumentOutlineViewModel tool, or creates a pinned one when the context has none, and
        /// has the editor select or open it.
        /// </summary>
        private void CallBack(MessageBoxResult messageBoxResult, object[] parameters)
        {
            if (messageBoxResult == MessageBoxResult.OK)
            {
                var editor = Target.Context.Editor;
                #region Open Document Outline viewer on call back
                IGraphicalTool tool = Target.Context.GetTool(typeof(DocumentOutlineViewModel));
                if (tool == null)
                {
                    tool = new DocumentOutlineViewModel(Context.ViewFrame) { IsPinned = true };
                }
                editor.SelectOrOpenTool(tool);

                #endregion
                
            }
        }
    }
    #endregion
}
