/*
 * Context-menu command on an included port in the graph that opens a dialog to edit or extend the
 * port's interface template. Execute first checks the interface identifier through
 * CanEditTemplate, then shows EditExtendInterfaceDialog backed by its view model. If the user
 * confirms and the original template is Modified, it refreshes the editor's supported templates
 * and updates the graph. When other ports in the graph use the same interface identifier and
 * version, DisplayConfirmation asks whether to update them all; otherwise only the target port is
 * updated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using System.Windows;
using Command = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandAttribute;
using CommandBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandBindingAttribute;
using CommandInvokingEnvironments = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments;
using CommandTriggers = JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers;
using FunctionalResource = JaldeMex.ProcessExpert.CommonResources.Resources;
using KeyInputGestureBinding = JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyInputGestureBindingAttribute;
using NonLocalizable = JaldeMex.ProcessExpert.FoundationEssentials.Core.NonLocalizableAttribute;
using Resource = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base.Strings;
using RoleType = JaldeMex.ProcessExpert.Core.Enums.RoleType;
using Icons = JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Assets.Graphics.Icons;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;


namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Binds to GraphIncludedPortViewModel in the model designer's context menu at category 75,
    /// order 52.
    /// </summary>
    [CommandBinding(typeof(GraphIncludedPortViewModel), CommandTriggers.ContextMenu, CommandInvokingEnvironments.ModelDesigner, "", DisplayOrder = 52, DisplayCategory = 75)]
    public class BaseTemplateOpenEditExtendCommand : BaseTemplateOpenCommand
    {
        /// <summary>
        /// Resolves the editor context from the target in three steps. It tries
        /// IContextualizedObject first, then IViewModel through its frame, and finally FrameContent
        /// through its owner. The explicit casts throw InvalidCastException when the target is none
        /// of these or the context is not a BaseTemplateEditorContext.
        /// </summary>
        public BaseTemplateEditorContext Context
        {
            get
            {
                IContextualizedObject contextualized = base.Target as IContextualizedObject;

                if (contextualized != null)
                    return (BaseTemplateEditorContext)contextualized.Context;

                if (base.Target is IViewModel)
                    return (BaseTemplateEditorContext) ((IViewModel) base.Target).Frame.ContextInfo;

                return (BaseTemplateEditorContext) ((FrameContent) base.Target).Owner.ContextInfo;
            }
        }

        #region ICommand Members
        /// <summary>
        /// Base initialization runs first, so the icon, mode, name and info text assigned
        /// afterwards replace whatever it set.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            base.IconResourceKey = Icons.IxTwsxEdit;

            // Force editor context mode.
            Mode = EditorMode.Edit;
            base.DisplayName = Resource.EditExtendInterface;
            base.AdditionalInfo = Resource.EditExtendInterfaceMessage;
        }

        /// <summary>
        /// Shown only when the port's model target is a Block with no Nested members and the editor
        /// itself is in Edit mode.
        /// </summary>
        public override void ValidateVisibility()
        {
            // Example: if the block's Members contain one Nested item, Any() is true and the
            // command is hidden even in Edit mode.
            bool hasNestedTemplate = ((base.Target as GraphIncludedPortViewModel).Model.Target as Block).Members.OfType<Nested>().Any();

            // The menu command is visible only in edit mode and for blocks without nested members.
            base.IsVisible = (!hasNestedTemplate && (this.Context.Editor.Mode == EditorMode.Edit));
        }

        /// <summary>
        /// IsSuccess is false only when CanEditTemplate rejects the identifier. Cancelling the
        /// dialog, skipping it, or confirming without changes still reports success.
        /// </summary>
        public override Result Execute()
        {
            bool result = true;
            GraphIncludedPortViewModel interfaceVM = base.Target as GraphIncludedPortViewModel;
            // The title combines interface identifier, version and role identifier;
            // CanEditTemplate builds the same string for its error message.
            string title = string.Format(CultureInfo.CurrentCulture, Resource.InterfaceVersionRole, interfaceVM.Interface.Identifier,
                                         interfaceVM.Interface.Version, interfaceVM.RoleIdentifier);
            if (!CanEditTemplate())
            {
                result = false;
            }
            else
            {
                // AssociatedTargets hands the BaseTemplate being edited to the dialog.
                EditExtendInterfaceDialog view = new EditExtendInterfaceDialog
                {
                    Title = title,
                    CommandHeader = Resource.EditExtendInterface,
                    AssociatedTargets = new List<object> { BaseTemplate }                   
                };

                // Creates the edit/extend view model and assigns it as the dialog's DataContext.
                using (EditExtendInterfaceDialogViewModel viewModel = new EditExtendInterfaceDialogViewModel(BaseTemplate,
                                                                                                              interfaceVM.RoleIdentifier,
                                                                                                              Frame, view))
                {
                    // The view model lives inside the using block, so it is disposed only after
                    // the dialog and any graph updates below have finished.
                    view.DataContext = viewModel;

                    // If the view model already asks to close right after construction, the dialog
                    // is never shown and nothing is updated.
                    if (viewModel.CloseDialog == false)
                    {
                        // Blocks until the dialog closes; only an OK result leads on to model
                        // updates.
                        MessageBoxResult dialogResult = this.Context.ShowDialogBlockingAll(view);

                        if (dialogResult == MessageBoxResult.OK)
                        {
                            // Confirming without changes leaves the graph untouched; only a
                            // Modified original triggers the refresh and updates.
                            if (viewModel.Original.State == StateType.Modified) // Update model.
                            {
                                // Update template infos
                                BaseTemplateEditorViewModel vm = Frame.Content as BaseTemplateEditorViewModel;

                                // Refreshes the editor's supported templates before the graph
                                // ports are updated.
                                vm.UpdateSupportedBaseTemplates();

                                // Matches every included port whose interface has the same
                                // identifier and version as the target's, so the target itself is
                                // part of the result. Example: three ports on the same interface
                                // version yields all three.
                                IEnumerable<GraphIncludedPortViewModel> interfacesInGraph =
                                    vm.Graph.Elements.OfType<GraphIncludedPortViewModel>().Where((e) => ((BasePort)e.Model).Interface.Identifier == interfaceVM.Interface.Identifier &&
                                                                                                        ((BasePort)e.Model).Interface.Version == interfaceVM.Interface.Version);
                                // Asks the user only when a match other than the target exists; if
                                // the target is the sole user, only it is updated.
                                if (interfacesInGraph != null && interfacesInGraph.Any((e) => e.Model.Identifier != interfaceVM.Identifier))
                                {
                                    // Yes pushes the saved original into every matching port,
                                    // target included. No updates only the target.
                                    if (DisplayConfirmation(interfaceVM.Interface, viewModel.Original, title) ==
                                            MessageBoxResult.Yes)
                                    {
                                        // ToList evaluates the lazy query here, after the dialog,
                                        // so it reflects the graph at this moment; RoleType.None
                                        // is passed as the role.
                                        this.Context.UpdateElements(interfacesInGraph.Select((item) => { return (IViewModel)item; }).ToList(), viewModel.Original, RoleType.None, true);
                                    }
                                    else
                                    {
                                        // Update the target. 
                                        this.Context.Update(interfaceVM, null);
                                    }
                                }
                                else
                                {
                                    // Update the target. 
                                    this.Context.Update(interfaceVM, null);
                                }   
                            }
                        }
                    }
                }
            }

            // Wraps the outcome of the editability check in the Result returned to the command
            // framework.
            return new Result() { IsSuccess = result };
        }

        /// <summary>
        /// Builds two detail panes, one for the port's interface before the save and one for the
        /// saved original. Each pane holds ModelToDetailConverter lines plus a graphic resource
        /// key. It then shows a Yes/No question, defaulting to Yes, that names PortA, PortB and the
        /// edited template's identifier and version.
        /// </summary>
        private MessageBoxResult DisplayConfirmation(BaseTemplate templateBeforeSave, BaseTemplate original, string title)
        {
            // The editor view model supplies the identifier and version of the template being
            // edited, shown in the message text.
            BaseTemplateEditorViewModel vm = Frame.Content as BaseTemplateEditorViewModel;

            // The graphic designs supply the name passed to the converter and the resource key
            // used by each detail pane.
            ProcessExpert.ClientEssentials.UIFramework.Design.GraphicDesign graphicBeforeSave = Context.GetGraphicDesign(templateBeforeSave);
            ProcessExpert.ClientEssentials.UIFramework.Design.GraphicDesign originalGraphic = Context.GetGraphicDesign(original);

            var modifiedDetails =
                new JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox.MessageBoxDetail((List<string>)ModelToDetailConverter.Instance.Convert(templateBeforeSave, null, graphicBeforeSave.Name, null),
                    graphicBeforeSave.GraphicResourceKey, Context.ViewFrame);

            var originalDetails =
                new JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox.MessageBoxDetail((List<string>)ModelToDetailConverter.Instance.Convert(original, null, originalGraphic.Name, null),
                    originalGraphic.GraphicResourceKey, Context.ViewFrame);

            // The selector view model pairs the two panes so the message box can show both
            // versions side by side.
            var dialogDetailSelectorVM = new DialogDetailSelectorViewModel(modifiedDetails, originalDetails);

            // The outer message is formatted with the current culture, while the nested template
            // identifier/version string uses the invariant culture.
            return Context.ShowMessageBlockingAll(
                                                    string.Format(CultureInfo.CurrentCulture, Resource.UpdateInterfaceInParent,
                                                                    (templateBeforeSave as Interface).PortA,
                                                                    (templateBeforeSave as Interface).PortB,
                                                                    string.Format(CultureInfo.InvariantCulture, Resource.TemplateFormat,
                                                                    vm.Original.Identifier, vm.Original.Version)),
                                                    new MessageDialog() { Title = title, CommandHeader = Resource.MsgxUpdateInParent, AssociatedTargets = new List<object> { templateBeforeSave } },
                                                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes,
                                                    dialogDetailSelectorVM);
        }

        /// <summary>
        /// Checks the interface identifier with Helper.CanUseDollarWithTemplate. On failure it
        /// shows the returned error in a blocking OK message and returns false, so Execute skips
        /// the dialog.
        /// </summary>
        private bool CanEditTemplate()
        {
            bool result = true;
            GraphIncludedPortViewModel interfaceVM = base.Target as GraphIncludedPortViewModel;
            string title = string.Format(CultureInfo.CurrentCulture, Resource.InterfaceVersionRole, interfaceVM.Interface.Identifier,
                                         interfaceVM.Interface.Version, interfaceVM.RoleIdentifier);

            string err;

            if (!Helper.CanUseDollarWithTemplate(interfaceVM.Interface.Identifier, out err))
            {
                // The generic TemplateCannotContainDollar text is swapped for the
                // edit/extend-specific error; any other error text is shown as returned.
                if (err == Resource.TemplateCannotContainDollar)
                {
                    err = Resource.EditExtendInterfaceError;
                }

                // err serves as the format string with the title as its argument. An error text
                // without a placeholder therefore shows without the title.
                this.Context.ShowMessageBlockingAll(string.Format(CultureInfo.InvariantCulture, err, title), new MessageDialog() { CommandHeader = Resource.EditExtendInterface, AssociatedTargets = new List<object> { BaseTemplate } }, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.OK, null);

                result = false;
            }

            // True unless the identifier check failed.
            return result;
        }        
        #endregion
    }
}
