namespace JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser
{
    using System.Collections.Generic;
    using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
    using JaldeMex.ProcessExpert.Core.Enums;

    /// <summary>
    /// Extra information needed to build the view model of a folder row of an instance browser:
    /// the user's level settings (hierarchy level to physical model level) and the folder's level.
    /// </summary>
    public class LazyFolderViewModelConstructionInfo : ViewModelExtraConstructionStateInfo
    {
        public LazyFolderViewModelConstructionInfo(Dictionary<int, PhysicalModelLevel> userLevelSettings)
        {
            UserLevelSettings = userLevelSettings;
        }

        public Dictionary<int, PhysicalModelLevel> UserLevelSettings { get; private set; }

        public int HierarchyLevel { get; set; }
    }
}
