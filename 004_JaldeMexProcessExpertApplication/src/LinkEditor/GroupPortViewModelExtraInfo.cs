/*
 * Construction state for the view model factory: ElementViewModel.InitialisePorts sets
 * ParentViewModel to itself so each group port learns its owner.
 */
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    public class GroupPortViewModelExtraInfo : IExtraConstructionStateInfo
    {
        #region Public Properties

        public ElementViewModel ParentViewModel { get; set; }

        #endregion Public Properties
    }
}
