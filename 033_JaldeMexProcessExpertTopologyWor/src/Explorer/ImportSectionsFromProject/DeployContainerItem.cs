namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.ImportSectionsFromProject
{
    using System;

    using ClientEssentials.UIFramework;

    /// <summary>
    /// Container item
    /// </summary>
    public class DeployContainerItem : ObservableViewModelBase
    {
        #region Properties
        /// <summary>
        /// Gets or sets the IsCheckEventFromUserInterface.
        /// </summary>
        public bool IsCheckEventFromUserInterface { get; set; }

        /// <summary>
        /// Identifier
        /// </summary>
        public string Identifier { get; set; }

        /// <summary>
        /// Gets or sets IsSelected property.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                // Setting the same value again raises neither NodeSelected nor a property change.
                if (this.isSelected != value)
                {
                    this.isSelected = value;

                    // NodeSelected is raised only for changes made from the user interface;
                    // ChangeAllItem clears IsCheckEventFromUserInterface around its own writes so
                    // a bulk select does not feed back into the select-all state.
                    if (this.NodeSelected != null && this.IsCheckEventFromUserInterface)
                    {
                        this.NodeSelected(this, null);
                    }

                    this.RaiseViewModelPropertyChanged(() => this.IsSelected);
                }
            }
        }

        /// <summary>
        ///Gets or sets the last generated time.
        /// </summary>
        public string LastGeneratedTime { get; set; }

        #endregion

        #region Event

        /// <summary>
        /// NodeSelected event
        /// </summary>
        public event EventHandler NodeSelected;

        #endregion

        #region Variables

        private bool isSelected;
        #endregion
    }
}
