namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Linq;
    using ClientEssentials.UIFramework;
    using Templatization;
    using TemplatizationWorkArea.ViewModels.Contracts;
    using Context;

    /// <summary>
    /// Inspector view model for a function block; its header shows the model's runtime class name.
    /// </summary>
    public class InspectorFunctionViewModel : InspectorBlockViewModel, IFunctionViewModel
    {
        /// <summary>
        /// Gets the Model
        /// </summary>
        public new Function Model
        {
            get { return (Function)base.Model; }
        }

        /// <summary>
        /// Gets Type
        /// </summary>
        public string Type
        {
            get
            {
                return Model.GetType().Name;
            }
        }

        /// <summary>
        /// Gets the HeaderDetail
        /// </summary>
        public override string HeaderDetail
        {
            get
            {
                return Type;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsExtensible
        /// </summary>
        public bool IsExtensible
        {
            get { return Model.IsExtensible; }
        }

        /// <summary>
        /// Gets the number of Extensions
        /// </summary>
        public int Extensions
        {
            get
            {
                // Counts only compartments whose identifier is exactly "Extension"; other members
                // are not counted.
                return Model.Members.OfType<Compartment>().Count(c => c.Identifier == "Extension");
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorFunctionViewModel" /> class.
        /// </summary>
        /// <param name="model">The <see cref="Function" />.</param>
        /// <param name="context">The <see cref="BaseTemplateEditorContext" />.</param>
        public InspectorFunctionViewModel(Function model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
    }
}
