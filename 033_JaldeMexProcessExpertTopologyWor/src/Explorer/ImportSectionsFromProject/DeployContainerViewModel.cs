namespace JaldeMex.ProcessExpert.TopologyWorkArea.Explorer.ImportSectionsFromProject
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using ClientEssentials.UIFramework;
    using FoundationUtils;

    using Topology.Transient;
    using Utilities.MVVM;

    /// <summary>
    /// Implements deploy container view model
    /// </summary>
    public class DeployContainerViewModel : ObservableViewModelBase, IContextualHelpProvider
    {
        #region Variables

        private bool executeSelectDeselectAll = true;
        private bool closeDialog;
        private RelayCommand okayCommand;
        private bool? selectAll;

        private bool okButtonEnable;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets View Items.
        /// </summary>
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "Suppression is OK as setter is required.")]
        public List<DeployContainerItem> Items { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether close main dialog.
        /// </summary>
        [RaisePropertyChanged]
        public bool CloseDialog
        {
            get
            {
                return this.closeDialog;
            }

            set
            {
                if (this.closeDialog != value)
                {
                    this.closeDialog = value;
                    this.RaiseViewModelPropertyChanged("CloseDialog");
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether user Confirm import section.
        /// </summary>
        public bool ConfirmImportSection { get; set; }

        /// <summary>
        /// Gets the Ok command.
        /// </summary>
        public RelayCommand OkCommand
        {
            get
            {
                this.okayCommand = this.okayCommand ?? new RelayCommand(this.OkButtonClicked);

                return this.okayCommand;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether Ok button is Enable.
        /// </summary>
        [RaisePropertyChanged]
        public bool OkButtonEnable
        {
            get
            {
                return this.okButtonEnable;
            }

            set
            {
                if (this.okButtonEnable != value)
                {
                    this.okButtonEnable = value;
                    this.RaiseViewModelPropertyChanged("OkButtonEnable");
                }
            }
        }

        /// <summary>
        /// Gets or sets SelectAll property.
        /// </summary>
        public bool? SelectAll
        {
            get
            {
                return this.selectAll;
            }

            set
            {
                if (this.selectAll != value)
                {
                    this.selectAll = value;
                    // The OK button is disabled only when nothing is selected; both true and the
                    // mixed (null) state enable it.
                    if (value.HasValue && value.Value == false)
                    {
                        this.OkButtonEnable = false;
                    }
                    else
                    {
                        this.OkButtonEnable = true;
                    }

                    // While NodeItemNodeSelected recomputes SelectAll from the items, this is
                    // false, so the new state is only shown and is not pushed back onto the items.
                    if (this.executeSelectDeselectAll)
                    {
                        this.ChangeAllItem();
                    }

                    this.RaiseViewModelPropertyChanged(() => this.SelectAll);
                }
            }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the DeployContainerViewModel class.
        /// </summary>
        /// <param name="containerList">Container List</param>
        public DeployContainerViewModel(IEnumerable<DeployContainer> containerList)
        {
            this.Items = new List<DeployContainerItem>();
            this.InitilaizeObject(containerList);
            // Set after the items exist so every container starts selected and the OK button
            // starts enabled.
            this.SelectAll = true;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Change selected for all items
        /// </summary>
        private void ChangeAllItem()
        {
            foreach (var item in this.Items)
            {
                // An indeterminate (null) SelectAll leaves every item as it is.
                if (this.selectAll != null)
                {
                    item.IsCheckEventFromUserInterface = false;
                    // The flag is cleared before the write so this item does not raise
                    // NodeSelected, which would otherwise recompute SelectAll on every item of the
                    // loop.
                    item.IsSelected = this.selectAll.Value;
                    item.IsCheckEventFromUserInterface = true;
                }
            }
        }

        /// <summary>
        /// Handles the ok button click
        /// </summary>
        private void OkButtonClicked()
        {
            // ConfirmImportSection is the value a caller reads after the dialog closes to know
            // that the user pressed OK rather than closing.
            this.CloseDialog = true;
            this.ConfirmImportSection = true;
        }

        /// <summary>
        /// Initialize container item object
        /// </summary>
        /// <param name="containerList">Container List</param>
        private void InitilaizeObject(IEnumerable<DeployContainer> containerList)
        {
            foreach (var item in containerList)
            {
                var itemViewModel = new DeployContainerItem
                {
                    Identifier = item.Identifier,
                    LastGeneratedTime = DataTimeHelper.Value(item.LastGenerated)
                };
                itemViewModel.NodeSelected += this.NodeItemNodeSelected;
                this.Items.Add(itemViewModel);
            }
        }

        /// <summary>
        /// itemViewModel Node Item Selected Event
        /// </summary>
        /// <param name="sender">Sender object</param>
        /// <param name="e">Event args</param>
        private void NodeItemNodeSelected(object sender, EventArgs e)
        {
            // The guard must be restored afterwards, or later clicks on the select-all box would
            // stop changing the items.
            this.executeSelectDeselectAll = false;
            // With an empty list both All checks are true, so SelectAll becomes true.
            if (this.Items.All(item => item.IsSelected))
            {
               this.SelectAll = true;
            }
            else if (this.Items.All(item => !item.IsSelected))
            {
                this.SelectAll = false;
            }
            else
            {
                this.SelectAll = null;
            }

            this.executeSelectDeselectAll = true;
        }
        #endregion

        #region IContextualHelpProvider Members

        /// <summary>
        /// Gets Help Context
        /// </summary>
        /// <param name="item">contextual help data</param>
        /// <param name="invokeContext">context help invoke</param>
        /// <returns>help context</returns>
        public HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return new HelpContext("TE.ImportSections", false);
        }

        /// <summary>
        /// Can Handle IContextualHelpProvider
        /// </summary>
        /// <param name="item">Contextual Help Data</param>
        /// <param name="invokeContext">Contextual Help Invoke Context</param>
        /// <returns>return value</returns>
        public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            return true;
        }

        #endregion
    }
}
