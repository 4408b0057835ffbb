/*
 * Edge view model that adds no members or behaviour of its own; it only forwards the frame to its
 * base constructor.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    public class DummyEdgeViewModel : BaseEdgeViewModel
    {
        #region Constructor

        public DummyEdgeViewModel(IViewFrame window)
            : base(window)
        {
        }


        #endregion
    }
}
