/*
 * Base view model for a link-editor edge. It holds the interface view models at the edge's two
 * ends on top of the interactive view model built from the frame.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    public class BaseEdgeViewModel : InteractiveViewModelBase
    {
        #region Constructor

        public BaseEdgeViewModel(IViewFrame window)
            : base(window)
        {
        }

        #endregion Constructor

        #region Public Properties

        public InterfaceViewModel DestinationInterface { get; set; }

        public InterfaceViewModel SourceInterface { get; set; }

        #endregion Public Properties
    }
}
