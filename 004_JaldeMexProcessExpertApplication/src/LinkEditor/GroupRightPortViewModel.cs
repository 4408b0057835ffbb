/*
 * Right-hand group port with no members of its own. Its type alone lets
 * ElementViewModel.GetAlternativePort map it to the element's RightPort.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Instantiation;

    public class GroupRightPortViewModel : GroupPortViewModel
    {
        #region Constructor

        public GroupRightPortViewModel(IViewFrame frame, InstanceStruct instanceStruct, ElementViewModel parentViewModel)
            : base(frame, instanceStruct, parentViewModel)
        {
        }

        #endregion Constructor
    }
}
