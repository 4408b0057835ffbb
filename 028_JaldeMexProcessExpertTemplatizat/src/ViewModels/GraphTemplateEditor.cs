/*
 * Turns a creation request into a command according to what the sender is. A BaseTemplate sender
 * yields a CreateInclude, and a GraphicDesign for the Parameter type yields a CreateParameter on
 * the context's base template. Any other sender falls back to the base editor. Only the Interface
 * type reports custom creation arguments.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Core.Enums;

using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class GraphTemplateEditor : GraphBaseTemplateEditor
    {
        protected GraphTemplateEditor(object model, IViewFrame frame)
            : base(model, frame)
        {
        }

        protected override FoundationEssentials.Commands.UserCommand GetCreationCommand(object sender, NewEntityArguments args,
            Position position)
        {
            FoundationEssentials.Commands.UserCommand result = null;
            var baseTemplate = sender as BaseTemplate;

            if (baseTemplate != null)
            {
                // The auto-deferred setting is read fresh for each include that is created.
                var isAutoDeferred = Helper.GetAutoDeferredSettings();
                // With null args the identifier stays null and the role defaults to Male.
                result = new CreateInclude
                {
                    BaseTemplate = baseTemplate,
                    Identifier = (args == null) ? null : args.Identifier,
                    Position = position,
                    RoleType = (args == null) ? RoleType.Male : args.SelectedRole,
                    IsAutoDeferred = isAutoDeferred
                };
            }
            else
            {
                var type = sender as GraphicDesign;
                // The check is an exact type match, so a design for a type derived from Parameter
                // goes to the base editor.
                if (type != null && type.Type == typeof (Parameter))
                {
                    result = new CreateParameter
                    {
                        Aggregate = Context.BaseTemplate,
                        Identifier = (args == null) ? null : args.Identifier,
                        Type = type.Type.FullName,
                        Position = position
                    };
                }
                else
                    result = base.GetCreationCommand(sender, args, position);
            }
            return result;
        }

        protected override bool HasCustomCreationArguments(System.Type type)
        {
            // True only for Interface; every other type reports false.
            return type == typeof (Interface);
        }
    }
}
