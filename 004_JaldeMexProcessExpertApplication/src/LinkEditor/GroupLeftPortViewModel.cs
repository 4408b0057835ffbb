/*
 * Left-hand group port with no members of its own. Its type alone lets
 * ElementViewModel.GetAlternativePort map it to the element's LeftPort.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Instantiation;

    public class GroupLeftPortViewModel : GroupPortViewModel
    {
        #region Constructor

        public GroupLeftPortViewModel(IViewFrame frame, InstanceStruct instanceStruct, ElementViewModel parentViewModel)
            : base(frame, instanceStruct, parentViewModel)
        {
        }

        #endregion Constructor
    }
}
