/*
 * Opens the properties inspector through the context for the entity behind the target, bound to
 * F4. Subclasses can override GetEntityToInspect to choose a different entity.
 */
namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Commands.Editor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

    /// <summary>
    /// The inspector properties command.
    /// </summary>
    [KeyInputGestureBinding(new KeyData[] { KeyData.F4 })]
    public class InspectorPropertiesCommand : EditorMultiCommand
    {
        #region Methods

        /// <inheritdoc />
        public override void Initialize()
        {
            this.DisplayName = Strings.Properties;
        }

        /// <inheritdoc />
        protected override void Handle()
        {
            this.Context.Properties(this.GetEntityToInspect(), true);
        }

        /// <summary>
        /// Get entity to inspect
        /// </summary>
        /// <returns>entity</returns>
        protected virtual Entity GetEntityToInspect()
        {
            // A target that is not an IViewModel yields null, which Handle passes straight to
            // Properties, and a model that is not an Entity makes the cast throw.
            var viewModelBase = this.Target as IViewModel;
            return viewModelBase == null ? null : (Entity)viewModelBase.Model;
        }
        #endregion
    }
}
