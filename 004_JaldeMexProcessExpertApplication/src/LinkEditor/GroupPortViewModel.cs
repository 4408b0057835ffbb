/*
 * Port view model that ties a link-editor port to its owning ElementViewModel and to the
 * InstanceStruct it stands for. It exposes the frame and that model through IViewModel, and it
 * turns off edge creation when constructed.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Instantiation;

    public class GroupPortViewModel : LinkEditorPort, IViewModel
    {
        #region Private Variables

        private ElementViewModel parentViewModel;

        #endregion Private Variables

        #region Constructor

        public GroupPortViewModel(IViewFrame frame, InstanceStruct instanceStruct, ElementViewModel parentViewModel)
        {
            this.parentViewModel = parentViewModel;
            Frame = frame;
            // Because AllowEdgeCreation only notifies on change and its field defaults to false,
            // this assignment raises no PropertyChanged on a new port.
            AllowEdgeCreation = false;
            // A null instanceStruct leaves Model null; Model has a private setter, so it cannot be
            // filled in later from outside.
            if (instanceStruct != null)
            {
                Model = instanceStruct;
            }
        }

        #endregion Constructor

        #region Public Properties

        public ElementViewModel ParentViewModel
        {
            get
            {
                return parentViewModel;
            }
            // This setter notifies on every assignment, even when the value is unchanged, unlike
            // LinkEditorPort.AllowEdgeCreation.
            set
            {
                parentViewModel = value;
                OnPropertyChanged("ParentViewModel");
            }
        }

        #endregion Public Properties

        #region IViewmodel Implementation

        /// <summary>
        /// Gets the frame associated with this viewmodel
        /// </summary>
        public IViewFrame Frame { get; private set; }

        /// <summary>
        /// Gets the model
        /// </summary>
        public object Model { get; private set; }

        #endregion IViewmodel Implementation
    }
}
