/*
 * Trigger arguments for opening a frame: the work area, an insertion index, and two flags for
 * opening a new area or a new group, which the constructor sets to false.
 */
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Navigation;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands
{
    public class OpenFrameArgs : CommandTriggerArgs
    {
        #region Public methods

        public OpenFrameArgs(IWorkArea area,
                             int insertAt)
        {
            this.WorkArea = area;
            this.InsertAt = insertAt;
            this.OpenNewArea = false;
            this.OpenNewGroup = false;            
        }
               
        #endregion

        #region Public properties

        public IWorkArea WorkArea { get; set; }

        public int InsertAt { get; set; }

        public bool OpenNewArea { get; set; }

        public bool OpenNewGroup { get; set; }
        #endregion


    }
}
