namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using System.ComponentModel;
    using ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.BaseLib.Contract;
    using JaldeMex.ProcessExpert.Repository;
    using JaldeMex.ProcessExpert.BaseLib.Contract.BusinessRepository;
    using Context;
    using Resources.Converters;

    using JaldeMex.ProcessExpert.Templatization;

    /// <summary>
    /// Defines the <see cref="InspectorElementViewModel" />
    /// </summary>
    public abstract class InspectorElementViewModel : InspectorModelViewModel
    {
        /// <summary>
        /// Gets the Model
        /// </summary>
        public new Element Model
        {
            get { return (Element)base.Model; }
        }

        /// <summary>
        /// Gets or sets the Identifier
        /// </summary>
        public string Identifier
        {
            get
            {
                // A missing model yields null instead of throwing, so bindings can read these
                // properties before a model is set.
                if (Model == null)
                {
                    return null;
                }

                return Model.Identifier;
            }

            set
            {
                // Goes through the context so the rename becomes an editor command and the model
                // change then updates the header.
                Context.UpdateElementProperty(Model, "Identifier", value, null, TemplatizationContext.GetCommandHandler(this, false, "Identifier"));
            }
        }

        /// <summary>
        /// Gets or sets the Position
        /// </summary>
        public string Position
        {
            get
            {
                if (Model == null)
                {
                    return null;
                }

                // The position is shown as text through the shared converter; the setter converts
                // back with the same converter so both directions agree.
                return PositionConverter.Instance.Convert(Model.Position, null, null, null).ToString();
            }

            set
            {
                Context.SetProperty(Model, "Position", PositionConverter.Instance.ConvertBack(value, null, null, null));
            }
        }

        /// <summary>
        /// Gets or sets the Description
        /// </summary>
        public virtual string Description
        {
            get
            {
                if (Model == null)
                {
                    return null;
                }

                return Model.Description;
            }

            set
            {
                Context.SetProperty(Model, "Description", value);
            }
        }

        /// <summary>
        /// Gets the HeaderDetail.
        /// </summary>
        public override string HeaderDetail
        {
            get
            {
                return Identifier;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorElementViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="Element"/>.</param>
        /// <param name="context">The <see cref="BaseTemplateEditorContext"/>.</param>
        protected InspectorElementViewModel(Element model, BaseTemplateEditorContext context)
            : base(model, context)
        {
        }

        /// <summary>
        /// Called when [model property changed].
        /// </summary>
        /// <param name="sender">The <see cref="object"/>.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/>.</param>
        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Identifier")
            {
                // The header shows the identifier, so a rename must refresh it too.
                RaiseViewModelPropertyChanged(() => HeaderDetail);
            }

            base.OnModelPropertyChanged(sender, e);
        }
    }
}
