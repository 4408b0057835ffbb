namespace JaldeMex.ProcessExpert.Vjc.TemplatizationWorkArea.ViewModels
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    /// <summary>
    /// Genie parameter.
    /// </summary>
    public class GenieParameter : ViewModelBase
    {
        private bool isMarkedAsEquipment;
        private bool isMarkedAsCluster;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenieParameter"/> class.
        /// </summary>
        /// <param name="frame">View frame.</param>
        public GenieParameter(IViewFrame frame)
            : base(frame)
        {
        }

        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is marked as equipment.
        /// </summary>
        public bool IsMarkedAsEquipment
        {
            get
            {
                return this.isMarkedAsEquipment;
            }

            set
            {
                if (this.isMarkedAsEquipment != value)
                {
                    this.isMarkedAsEquipment = value;
                    // Equipment and cluster exclude each other. Setting one to true clears the
                    // other, while setting one to false leaves the other as it is, so both may be
                    // false.
                    if (value)
                    {
                        // The nested setter receives false, so it does not set this property back.
                        // The guards stop any further recursion.
                        IsMarkedAsCluster = !value;
                        this.RaiseViewModelPropertyChanged(() => this.IsMarkedAsCluster);
                    }

                    this.RaiseViewModelPropertyChanged("IsMarkedAsEquipment");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is marked as cluster.
        /// </summary>
        public bool IsMarkedAsCluster
        {
            get
            {
                return this.isMarkedAsCluster;
            }

            set
            {
                if (this.isMarkedAsCluster != value)
                {
                    this.isMarkedAsCluster = value;
                    // This mirrors the equipment setter. Only a true value clears the other flag.
                    if (value)
                    {
                        IsMarkedAsEquipment = !value;
                        this.RaiseViewModelPropertyChanged(() => this.IsMarkedAsEquipment);
                    }

                    this.RaiseViewModelPropertyChanged("IsMarkedAsCluster");
                }
            }
        }
    }
}
