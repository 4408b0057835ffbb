namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using ClientEssentials.UIFramework;
    using Core;

    /// <summary>
    /// Class that represents the ViewModel for Enumeration.
    /// </summary>
    public class EnumerationViewModel : ViewModelBase
    {
        /// <summary>
        /// Field that holds the enumeration's name.
        /// </summary>
        private string name;

        /// <summary>
        /// Field that holds the enumeration's value.
        /// </summary>
        private int enumValue;

        /// <summary>
        /// Gets the model as an enumeration.
        /// </summary>
        public new Enumeration Model
        {
            // Returns the enumeration this row was created from. Edits go to Name and EnumValue,
            // never back to this model.
            get { return (Enumeration)base.Model; }
        }
        
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [RaisePropertyChanged]
        public string Name
        {
            get
            {
                return this.name;
            }

            set
            {
                if (this.name != value)
                {
                    this.name = value;
                    this.RaiseViewModelPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        [RaisePropertyChanged]
        public int EnumValue
        {
            get
            {
                return this.enumValue;
            }

            set
            {
                if (this.enumValue != value)
                {
                    this.enumValue = value;
                    this.RaiseViewModelPropertyChanged("EnumValue");
                }
            }
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="EnumerationViewModel"/> class.
        /// </summary>
        /// <param name="model">The <see cref="Enumeration"/> model.</param>
        /// <param name="frame">The view frame.</param>
        public EnumerationViewModel(Enumeration model, IViewFrame frame)
            : base(model, frame)
        {
            // Copies the model values into the fields. Edits stay local until the dialog builds
            // new Enumeration objects on Accept.
            this.Name = model.Name;
            this.EnumValue = model.Value;
        }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Displays the name. This returns null when Name is null.
            return this.Name;
        }
    }
}
