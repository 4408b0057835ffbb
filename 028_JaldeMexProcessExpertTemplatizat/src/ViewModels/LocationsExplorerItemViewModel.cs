namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Messaging;
    using JaldeMex.ProcessExpert.Data;
    using JaldeMex.ProcessExpert.Data.EventArgs;
    using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
    using JaldeMex.ProcessExpert.FoundationEssentials.EventInformation;
    using JaldeMex.ProcessExpert.Templatization;
    using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;

    /// <summary>
    /// View model class to display information about a an IXTWSX file
    /// </summary>
    public class LocationsExplorerItemViewModel : InteractiveViewModelBase, IDesignedObject
    {
        #region Fields
        /// <summary>
        /// Holds the chain of location nodes from the parent up to the root. It is kept so the
        /// handlers added to each node can be removed again in cleanup.
        /// </summary>
        private Stack<Node> stackLocation;
        private string pathLocation; 
        #endregion Fields

        #region Properties

        /// <summary>
        /// Gets the underlying model as a IXTWSX file.
        /// </summary>
        public new Reference Model
        {
            get { return (Reference)base.Model; }
        }

        #endregion Properties

        /// <summary>
        /// Gets or sets the GraphicDesign to represent the Location.
        /// This has to be part of this class to be used in the GraphicResources collection
        /// at the Locations explorer control.
        /// </summary>
        /// <value>The design of this <see cref="LocationsExplorerItemViewModel"/>.</value>
        public GraphicDesign GraphicDesign
        {
            get;
            set;
        }
        /// <summary>
        /// Gets the full path from the Location
        /// </summary>
        [RaisePropertyChanged]
        public string PathLocation
        {
            get
            {
                return this.pathLocation;
            }

            set
            {
                if (this.pathLocation != value)
                {
                    this.pathLocation = value;
                    RaiseViewModelPropertyChanged("PathLocation");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the LocationsExplorerItemViewModel class. 
        /// </summary>
        /// <param name="model">The IXTW file to show information.</param>
        /// <param name="frame">The frame in which the view model is registered.</param>
        public LocationsExplorerItemViewModel(Reference model, IViewFrame frame)
            : base(model, frame)
        {
            // The graphic design key is the same for every item, so all locations share one icon
            // resource.
            this.GraphicDesign = new GraphicDesign(typeof(Reference), typeof(Reference), "IxTwsxLocation");
            this.InitializeLocation();
        }

        /// <summary>
        /// Computes the full path and subscribes to every node in the parent chain. Renaming any
        /// ancestor then rebuilds the path.
        /// </summary>
        private void InitializeLocation()
        {
            this.PathLocation = Helper.GetFullNameLocation(this.Model.Parent);
            
            this.stackLocation = new Stack<Node>();
            // The stack is filled by the helper through a ref parameter. Starting it empty avoids
            // subscribing to the same node twice.
            Helper.GetRootStack(this.Model.Parent, ref stackLocation, null);
            foreach (Node group in this.stackLocation)
            {
                group.PropertyChanged += this.GroupPropertyChanged;
            }
        }

        private void UpdateLocation()
        {
            this.PathLocation = Helper.GetFullNameLocation(this.Model.Parent);
        }

        private void GroupPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only identifier changes can alter the full path, so other property changes are
            // ignored.
            if (e.PropertyName == "Identifier")
            {
                this.UpdateLocation();
            }
        }

        /// <summary>
        /// Perform the releasing of managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Removes the handlers that InitializeLocation added. Without this, the nodes would
            // keep the item alive and keep updating a disposed view model.
            foreach (Node group in this.stackLocation)
            {
                group.PropertyChanged -= this.GroupPropertyChanged;
            }

            this.stackLocation.Clear();

            base.CleanUpmanagedResources();
        }
    }
}
