namespace JaldeMex.ProcessExpert.ApplicationWorkArea.LinkEditor
{
    using JaldeMex.ProcessExpert.Application;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

    /// <summary>
    /// Construction data for an instance node: whether it is the central node, and otherwise where
    /// it sits relative to that node.
    /// </summary>
    public class InstanceViewModelExtraInfo : IExtraConstructionStateInfo
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets a value indicating whether the viewmodel is a center node
        /// </summary>
        /// <value>A boolean indicating whether the viewmodel is a center node.</value>
        public bool IsCenterNode { get; set; }

        /// <summary>
        /// Gets or sets the position of the viewmodel w.r.t central node
        /// </summary>
        /// <value>An enumeration of the position.</value>
        public LinkedInstancePosition Position { get; set; }

        #endregion Public Properties
    }
}
