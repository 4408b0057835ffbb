/*
 * Defines the template editor's commands: saving, commands that forward to a server-side
 * UserCommand, shared base classes that find the editor context from the command target, commands
 * that open a template in an editor, and a confirmed delete. The binding attributes attach each
 * concrete command to view-model types, menus, toolbars and key gestures. The two editor base
 * classes seal CanExecute so that any command flagged as an edit command is unavailable when the
 * resolved context's editor is read-only. Subclasses add their own checks through
 * CanExecuteEditorCommand. The open commands take the frame from the target in Initialize and need
 * it again in Execute.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Services;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Converters;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    #region Save

    /// <summary>
    /// Define the save command
    /// </summary>
    [CommandBindingAttribute(
      typeof(BaseTemplateEditorViewModel),
      JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers.MainMenu,
      JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments.CommandManager,
      "Tws.MainMenuItem", DisplayCategory = 15, DisplayOrder = 50)]
    [KeyInputGestureBindingAttribute(
        ModifierKeys.Control,
        JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyData.S)]
    [CommandBindingAttribute(
      typeof(BaseTemplateEditorViewModel),
      JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandTriggers.ToolBar,
      JaldeMex.ProcessExpert.FoundationEssentials.Commands.CommandInvokingEnvironments.CommandManager, null)]
    public class BaseTemplateSaveCommand : EditorMultiCommand
    {
        /// <summary>
        /// Initializing the save command
        /// </summary>
        public override void Initialize()
        {
            IconResourceKey = "IxSave";
            // Marking save as an edit command makes the sealed CanExecute in EditorMultiCommand
            // return false while the editor is in ReadOnly mode, so Ctrl+S and the toolbar button
            // are disabled there.
            IsEditCommand = true;
            DisplayName = TextResources.ToolTipSave;
            AdditionalInfo = Strings.MsgxSave;
        }

        /// <summary>
        /// Handling the save command
        /// </summary>
        protected override void Handle()
        {
            ((BaseTemplateEditorViewModel)this.Target).Save(false);
        }
    }

    #endregion

    #region Commands

    /// <summary>
    /// Base Command based on server
    /// </summary>
    public abstract class EditorServerCommand : EditorCommand, IWellKnownCommandHolder
    {
        /// <summary>
        /// Must be assigned before CanExecute is queried, because CanExecuteEditorCommand reads
        /// InnerCommand.IsEnabled directly and a null value throws.
        /// </summary>
        public UserCommand InnerCommand { get; set; }
        /// <summary>
        /// When true, Handle uses ExecuteExpectedCommand and passes AffectBindings along; otherwise
        /// AffectBindings is ignored and the plain Execute path runs.
        /// </summary>
        protected bool IsExpectedObjectCommand { get; set; }
        protected bool AffectBindings { get; set; }

        protected override void Handle()
        {
            if (IsExpectedObjectCommand)
                Context.ExecuteExpectedCommand(InnerCommand, AffectBindings);
            else
                Context.Execute(InnerCommand);
        }

        /// <summary>
        /// This only runs after the read-only check in EditorCommand.CanExecute has passed, so an
        /// enabled inner command is still blocked for edit commands in a read-only editor.
        /// </summary>
        protected override bool CanExecuteEditorCommand()
        {
            return this.InnerCommand.IsEnabled;
        }
    }

    /// <summary>
    /// MultiCommand Command based on server
    /// </summary>
    public abstract class EditorMultiServerCommand : EditorMultiCommand, IWellKnownCommandHolder
    {
        /// <summary>
        /// Unlike EditorServerCommand, there is no expected-object path: Handle always goes through
        /// Context.Execute.
        /// </summary>
        public UserCommand InnerCommand { get; set; }
        protected override void Handle()
        {
            Context.Execute(InnerCommand);
        }

        protected override bool CanExecuteEditorCommand()
        {
            return this.InnerCommand.IsEnabled;
        }
    }

    #endregion

    #region Command Base Class
    /// <summary>
    /// Base command
    /// </summary>
    public abstract class EditorCommand : Command
    {
        /// <summary>
        /// The context is recomputed from Target on every access. An IContextualizedObject supplies
        /// it directly; otherwise an IViewModel's frame provides ContextInfo; otherwise Target is
        /// cast to FrameContent and its owner provides it. All casts are hard casts, so a context
        /// of another type, or a target matching none of these shapes, throws InvalidCastException.
        /// </summary>
        public BaseTemplateEditorContext Context
        {
            get
            {
                var contextualizedObject = Target as IContextualizedObject;

                if (contextualizedObject == null)
                {
                    //Needed for pseudo ports context binding
                    IViewModel viewModel = Target as IViewModel;

                    //Needed for link nodes context binding.
                    if (viewModel == null)
                        return (BaseTemplateEditorContext)(((IContextProvider)((FrameContent)Target).Owner).ContextInfo);
                    else
                        //Needed for diagram editors context binding
                        return (BaseTemplateEditorContext)(((IContextProvider)(viewModel).Frame).ContextInfo);

                }
                //Needed for View, Editors and items (port etc) context binding
                return (BaseTemplateEditorContext)contextualizedObject.Context;
            }
        }

        protected bool IsEditCommand { get; set; }

        /// <summary>
        /// Sealed so the read-only rule cannot be skipped; subclasses extend the check by
        /// overriding CanExecuteEditorCommand. A null Context skips the read-only test and falls
        /// through to that hook.
        /// </summary>
        public sealed override bool CanExecute()
        {
            //In case of readonly, edit commands are not available
            if (Context != null && Context.Editor.Mode == EditorMode.ReadOnly && IsEditCommand)
                return false;
            else
                return CanExecuteEditorCommand();
        }

        protected virtual bool CanExecuteEditorCommand()
        {
            return true;
        }
    }

    /// <summary>
    /// Base mmulticommand
    /// </summary>
    public abstract class EditorMultiCommand : MultiCommand
    {

        /// <summary>
        /// Same lookup order as EditorCommand.Context, but when the found context is not a
        /// BaseTemplateEditorContext this returns null instead of throwing. A target that is
        /// neither contextualized nor a view model must still be a FrameContent, or the cast fails.
        /// </summary>
        public BaseTemplateEditorContext Context
        {
            get
            {
                var contextualizedObject = Target as IContextualizedObject;

                if (contextualizedObject == null)
                {
                    //Needed for pseudo ports context binding
                    IViewModel viewModel = Target as IViewModel;

                    //Needed for link nodes context binding.
                    if (viewModel == null)
                    {
                        // The is test is also false when ContextInfo is null, so a provider
                        // without context yields null here.
                        if (((IContextProvider)((FrameContent)Target).Owner).ContextInfo is BaseTemplateEditorContext)
                            return (BaseTemplateEditorContext)(((IContextProvider)((FrameContent)Target).Owner).ContextInfo);
                        else
                            return null;
                    }
                    else
                    {
                        //Needed for diagram editors context binding
                        if (((IContextProvider)(viewModel).Frame).ContextInfo is BaseTemplateEditorContext)
                            return (BaseTemplateEditorContext)(((IContextProvider)(viewModel).Frame).ContextInfo);
                        else
                            return null;
                    }

                }
                //Needed for View, Editors and items (port etc) context binding
                if (contextualizedObject.Context is BaseTemplateEditorContext)
                    return (BaseTemplateEditorContext)contextualizedObject.Context;
                else
                    return null;
            }
        }

        protected bool IsEditCommand { get; set; }

        /// <summary>
        /// A null Context, for example when the target belongs to a different kind of work area,
        /// makes this skip the read-only test and rely on CanExecuteEditorCommand alone.
        /// </summary>
        public sealed override bool CanExecute()
        {
            //In case of readonly, edit commands are not available
            if (Context != null && Context.Editor.Mode == EditorMode.ReadOnly && IsEditCommand)
                return false;
            else
                return CanExecuteEditorCommand();
        }
        protected virtual bool CanExecuteEditorCommand()
        {
            return true;
        }
    }
    #endregion 

    #region Open Editor Base Command
    /// <summary>
    /// A command to open a simple editor, opening the result on a new tab page.
    /// </summary>
    public abstract class OpenEditorCommand : OpenWorkFrame
    {
        protected abstract BaseTemplate GetBaseTemplate();

        protected EditorMode Mode { get; set; }

        /// <summary>
        /// Set in Initialize from the target's view-model frame; Execute dereferences it, so
        /// Initialize must run first and Target must be an IViewModel.
        /// </summary>
        public IViewFrame Frame { get; set; }

        /// <summary>
        /// The implementation functionality of the command.
        /// </summary>
        public override Result Execute()
        {
            // The editor opens in the frame's own work area unless Arguments is an OpenFrameArgs,
            // whose WorkArea then takes over. Frame.Owner is read first either way, so Frame must
            // be non-null even when arguments supply the work area.
            IWorkArea workArea = this.Frame.Owner;
            OpenFrameArgs args = this.Arguments as OpenFrameArgs;
            if (args != null)
                workArea = args.WorkArea;

            BaseTemplate target = this.GetBaseTemplate();
            Helper.OpenEditor(this.Frame, target, Mode, workArea);

            // Success is reported unconditionally; only an exception from GetBaseTemplate or
            // Helper.OpenEditor stops it.
            return new Result() { IsSuccess = true };
        }

        public override void Initialize()
        {
            Frame = ((IViewModel)this.Target).Frame;
        }

        public override bool CanExecute()
        {
            return true;
        }
    }

    #endregion

    #region Reference Open Base Command

    /// <summary>
    /// A command to open a reference editor
    /// </summary>
    public abstract class ReferenceOpenCommand : OpenEditorCommand
    {
        /// <summary>
        /// Subclasses must set this before Execute, since GetBaseTemplate dereferences it to return
        /// the referenced template.
        /// </summary>
        protected Reference Reference { get; set; }

        protected override BaseTemplate GetBaseTemplate()
        {
            return this.Reference.Target;
        }

        public override bool CanExecute()
        {
            return true;
        }
    }
    #endregion

    /// <summary>
    /// Command to open a base template in edit mode
    /// </summary>
    [CommandBindingAttribute(
    typeof(IIncluded),
    CommandTriggers.CommandMenu,
    CommandInvokingEnvironments.CommandManager, "", DisplayOrder = 51, DisplayCategory = 75)]
    [CommandBindingAttribute(
    typeof(BrowserReferenceViewModel),
    CommandTriggers.CommandMenu,
    CommandInvokingEnvironments.CommandManager, "", DisplayOrder = 51, DisplayCategory = 75)]
    [CommandBindingAttribute(
    typeof(BrowserItemTemplateViewModel),
    CommandTriggers.CommandMenu,
    CommandInvokingEnvironments.CommandManager, "", DisplayOrder = 51, DisplayCategory = 75)]
    [CommandBindingAttribute(
    typeof(IIncluded),
    CommandTriggers.MainMenu,
    CommandInvokingEnvironments.CommandManager, "", DisplayOrder = 51, DisplayCategory = 75)]
    [KeyInputGestureBindingAttribute(
        ModifierKeys.Shift,
        JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyData.F12)]
    public class BaseTemplateOpenEditMode : BaseTemplateOpenCommand
    {
        public override void Initialize()
        {
            base.Initialize();
            IconResourceKey = "TwsEdit";
            // The Edit mode chosen here is what Execute hands to Helper.OpenEditor if this class
            // inherits OpenEditorCommand's Execute.
            Mode = EditorMode.Edit;
            DisplayName = Strings.EditMode;
            AdditionalInfo = Strings.OpenEditModeMessage;
        }
    }

    /// <summary>
    /// Command to open a base template in view mode
    /// </summary>
    [CommandBindingAttribute(
    typeof(IIncluded),
    CommandTriggers.MainMenu | CommandTriggers.ToolBar,
    CommandInvokingEnvironments.CommandManager, "", DisplayOrder = 50, DisplayCategory = 75)]
    [CommandBindingAttribute(
    typeof(BrowserReferenceViewModel),
    CommandTriggers.CommandMenu,
    CommandInvokingEnvironments.CommandManager, "", DisplayOrder = 50, DisplayCategory = 75)]
    [CommandBindingAttribute(
    typeof(BrowserItemTemplateViewModel),
    CommandTriggers.CommandMenu,
    CommandInvokingEnvironments.CommandManager, "", DisplayOrder = 50, DisplayCategory = 75)]
    [CommandBindingAttribute(
    typeof(IIncluded),
    CommandTriggers.CommandMenu,
    CommandInvokingEnvironments.CommandManager, "", DisplayOrder = 50, DisplayCategory = 75)]
    [KeyInputGestureBindingAttribute(JaldeMex.ProcessExpert.FoundationEssentials.Commands.KeyData.Enter)]
    public class BaseTemplateOpenViewMode : BaseTemplateOpenCommand
    {
        public override void Initialize()
        {
            base.Initialize();
            IconResourceKey = "TwsView";
            // ReadOnly is the same mode that the editor base commands test, so edit commands such
            // as save and delete report themselves as unavailable against a context whose editor
            // is in this mode.
            Mode = EditorMode.ReadOnly;
            DisplayName = Strings.ViewMode;
            AdditionalInfo = Strings.OpenViewOnlyModeMessage;
        }
    }

    #region Abstract Delete Command

    /// <summary>
    /// An abstract command for deleting elements.
    /// Provide required mechanism for supporting multiple selection in all tree
    /// </summary>
    public abstract class DeleteCommand : EditorMultiServerCommand
    {
        protected override void Handle()
        {
            // Only the first selected target decides the element, graphic design and detail. An
            // empty AllTargets throws here.
            var vm = (ViewModelBase)this.AllTargets[0];
            var includedViewModel = vm as IIncludedTemplate;
            // For an included template, the referenced base template is deleted rather than the
            // inclusion itself, except when the model is a DeferredPort, which is deleted as is.
            var elementToDelete = includedViewModel != null && !(vm.Model is DeferredPort) ? includedViewModel.GetTargetBaseTemplate() : vm.Model;
            GraphicDesign graphicDesign = this.Context.GetGraphicDesign(elementToDelete);
            // With one target whose design is named "Tank", the confirmation text is the formatted
            // message containing "Tank". With three targets it is the generic multiple-item text,
            // and the name of the first target is not shown.
            var confirmationMessage = this.AllTargets.Count > 1 ? TextResources.DeleteMultipleItem : string.Format(CultureInfo.CurrentCulture, TextResources.DeleteConfirmationMessage, graphicDesign.Name);
            var modelToDetailConverter = new ModelToDetailConverter(this.Context);
            // Details are shown only for a single target. They hold the converter's lines about
            // the model, the design's icon key and the context's view frame; the converter's
            // result must be a List<string> or the cast throws.
            var detail = this.AllTargets.Count > 1 ? null : new MessageBoxDetail((List<string>)modelToDetailConverter.Convert(vm.Model, null, graphicDesign.Name, null), graphicDesign.GraphicResourceKey, this.Context.ViewFrame);

            // Nothing is sent to the server unless the user answers Yes.
            if (GetUserConfirmation(confirmationMessage, detail))
            {
                OverrideExecute();
            }
        }

        /// <summary>
        /// Hook run after confirmation; overrides can replace or extend the default of sending
        /// InnerCommand through the context.
        /// </summary>
        protected virtual void OverrideExecute()
        {
            Context.Execute(InnerCommand);
        }

        /// <summary>
        /// The dialog blocks all windows, defaults to No and lists the models of every selected
        /// view model as associated targets. Any answer other than Yes counts as a refusal.
        /// </summary>
        protected virtual bool GetUserConfirmation(string confirmationMessage, object detail)
        {
            var messageBoxResult =
                this.Context.ShowMessageBlockingAll(confirmationMessage,
                                           new MessageDialog
                                           {
                                                CommandHeader = TextResources.ActionDelete,
                                                AssociatedTargets = this.AllTargets.OfType<IViewModel>().Select(v => v.Model).ToList(),
                                           },
                                           MessageBoxButton.YesNo,
                                           MessageBoxImage.Question,
                                           MessageBoxResult.No, detail);

            return messageBoxResult == MessageBoxResult.Yes;
        }

        public override void Initialize()
        {
            // Flagged as an edit command so deletion is disabled in read-only editors; the display
            // name doubles as the tooltip text.
            DisplayName = AdditionalInfo = TextResources.ActionDelete;
            IsEditCommand = true;
            IconResourceKey = "IxDelete";
        }
    }
    #endregion
}
