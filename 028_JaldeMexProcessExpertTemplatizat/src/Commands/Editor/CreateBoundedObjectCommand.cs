/*
 * Two editor commands create a bounded parameter or a bounded input value on the selected bindable
 * member by wrapping a model-level create command. They share an abstract base. Each subclass's
 * Initialize calls the base first, which marks the command as an edit command. It then builds a
 * localized label and stores an inner command aimed at the member's model within the editor's base
 * template. The base hides the command for Rulable members and leaves enablement to the member
 * itself. Both base checks cast Target to IAutoBoundedMember, so every target must implement it,
 * as the binding attribute declares.
 */
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

using System.Globalization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    /// <summary>
    /// Creates Bounded object that is automatically added in this direction
    /// </summary>
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.F5)]
    [CommandBinding(typeof(IAutoBoundedMember), CommandTriggers.Toolbar | CommandTriggers.Menu, CommandInvokingEnvironments.ExternalLibraryGraphEditor, DisplayCategory = 50, DisplayOrder = 20)]
    public class GraphBindableCreateBoundedParameter : GraphBindableCreateBounded
    {
        public override void Initialize()
        {
            base.Initialize();

            string objectName = Strings.Parameter;
            // The localized object name fills the CreateObject format, so the label follows the
            // current culture and names the kind of object created.
            DisplayName = string.Format(CultureInfo.CurrentCulture, Strings.CreateObject, objectName);
          
            CreateBoundedParameter command = new CreateBoundedParameter();
            command.Aggregate = Context.BaseTemplate;
            command.Target = Target.Model;

            // Storing the configured model command as InnerCommand is what this wrapper delegates
            // to; the input-value variant below follows the same steps.
            InnerCommand = command;
        }
    }
    
    /// <summary>
    /// Creates Bounded object that is automatically added in this direction
    /// </summary>
    [KeyInputGestureBinding(ModifierKeys.Control, KeyData.F4)]
    [CommandBinding(typeof(IAutoBoundedMember), CommandTriggers.Toolbar | CommandTriggers.Menu, CommandInvokingEnvironments.ExternalLibraryGraphEditor, DisplayCategory = 50, DisplayOrder = 21)]
    public class GraphBindableCreateBoundedInputValue : GraphBindableCreateBounded
    {
        public override void Initialize()
        {
            base.Initialize();

            string objectName = Strings.InputValue;
            DisplayName = string.Format(CultureInfo.CurrentCulture, Strings.CreateObject, objectName);
          
            CreateBoundedInputValue command = new CreateBoundedInputValue();
            command.Aggregate = Context.BaseTemplate;
            command.Target = Target.Model;

            InnerCommand = command;
        }
    }

    public abstract class GraphBindableCreateBounded : EditorServerCommand
    {
        public override void Initialize()
        {
            // Runs before each subclass builds its inner command, because both subclasses call
            // base.Initialize first.
            IsEditCommand = true;
            IsExpectedObjectCommand = true;
        }

        public override void ValidateVisibility()
        {
            // Members whose direction is Rulable get no create entry; every other direction shows
            // it.
            IsVisible = ((IAutoBoundedMember)Target).Direction != DirectionType.Rulable;
        }

        protected override bool CanExecuteEditorCommand()
        {
            // The member decides enablement, so the command greys out whenever the member reports
            // it cannot create another auto-bounded object.
            return ((IAutoBoundedMember)Target).CanCreateAutoBoundedObject();
        }
    }
}
