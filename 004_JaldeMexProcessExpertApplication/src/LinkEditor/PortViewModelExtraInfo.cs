namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Core.Enums;

    /// <summary>
    /// Construction state for a port view model: its orientation, its role, and the
    /// InterfaceViewModel that owns it, passed through IExtraConstructionStateInfo.
    /// </summary>
    public class PortViewModelExtraInfo : IExtraConstructionStateInfo
    {
        #region Public Properties

        public OrientationType OrientationType { get; set; }

        public InterfaceViewModel ParentViewModel { get; set; }

        public RoleType RoleType { get; set; }

        #endregion Public Properties
    }
}
