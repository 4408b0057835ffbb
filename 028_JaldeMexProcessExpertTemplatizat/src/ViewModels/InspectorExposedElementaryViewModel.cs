namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Context;
    using Templatization;

    /// <summary>
    /// Defines the <see cref="InspectorExposedElementaryViewModel" />
    /// </summary>
    public class InspectorExposedElementaryViewModel : InspectorComplexViewModel
    {
        /// <summary>
        /// Gets the Model
        /// </summary>
        public new ExposedElementary Model
        {
            get { return (ExposedElementary)base.Model; }
        }

        /// <summary>
        /// Gets Type.
        /// </summary>
        public Core.Enums.CanonicalType Type
        {
            get
            {
                return Model.Type;
            }
        }

        /// <summary>
        /// Gets Direction
        /// </summary>
        public Core.Enums.DirectionType Direction
        {
            get
            {
                return Model.Direction;
            }
        }

        /// <summary>
        /// Gets Description
        /// </summary>
        public string Description
        {
            get
            {
                // Reads the description from the exposed target, so it fails if Target is null.
                return Model.Target.Description;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorExposedElementaryViewModel"/> class.
        /// </summary>
        /// <param name="model">The model<see cref="ExposedElementary"/></param>
        /// <param name="context">The model<see cref="BaseTemplateEditorContext"/></param>
        public InspectorExposedElementaryViewModel(ExposedElementary model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }
    }
}
