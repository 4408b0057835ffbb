namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.Globalization;

    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

    using Templatization;
    using Context;

    /// <summary>
    /// Inspector view model for a constituent; its type text comes from the graphic design of the
    /// element.
    /// </summary>
    public class InspectorConstituentViewModel : InspectorBlockViewModel
    {
        /// <summary>
        /// Gets the Model
        /// </summary>
        public new Constituent Model
        {
            get { return (Constituent)base.Model; }
        }

        /// <summary>
        /// Gets the Type.
        /// </summary>
        public virtual string Type 
        {
            get
            {
                return this.Design.GraphicDesign.Name;
            }
        }

        /// <summary>
        /// Gets the DisplayType.
        /// </summary>
        public string DisplayType
        {
            get
            {
                string displayType = this.GetDisplayType();
                if (this.Model.Version == null)
                {
                    return displayType;
                }

                // The version is appended only when the model has one; otherwise the bare display
                // type is shown.
                return string.Format(CultureInfo.InvariantCulture, Strings.VersionInformation, displayType, this.Model.Version);
            }
        }

        /// <summary>
        /// Gets the HeaderDetail
        /// </summary>
        public override string HeaderDetail
        {
            get
            {
                return string.Format(CultureInfo.InvariantCulture, Strings.DetailInformation, Identifier, Type);
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorConstituentViewModel" /> class.
        /// </summary>
        /// <param name="model">The model<see cref="Constituent" />.</param>
        /// <param name="context">The <see cref="BaseTemplateEditorContext" />.</param>
        public InspectorConstituentViewModel(Constituent model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }

        /// <summary>
        /// Defines a method for getting the displayType.
        /// </summary>
        /// <returns>Returns the displayType.</returns>
        private string GetDisplayType()
        {
            // A type set on the model takes precedence; an empty or null type falls back to the
            // graphic design name.
            if (!string.IsNullOrEmpty(this.Model.Type))
            {
                return this.Model.Type;
            }

            return this.Design.GraphicDesign.Name;
        }
    }
}
