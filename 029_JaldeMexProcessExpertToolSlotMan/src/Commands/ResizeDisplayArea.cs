/*
 * Takes a tool slot identity and a requested width and height. On Execute it passes them unchanged
 * to the extension singleton's ResizeDisplayArea and wraps the returned DisplayInfo as the
 * command's result.
 */
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationServices;
using JaldeMex.ProcessExpert.FoundationUtils;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.VmEssentials.Info;


namespace JaldeMex.ProcessExpert.ToolSlotManager.Commands
{
    /// <summary>
    /// Class to resize the display area of a tool slot
    /// </summary>
    [System.Runtime.Serialization.DataContract(Namespace = SubSystemInfo.Namespace)]
    public class ResizeDisplayArea : UserCommand
    {

        /// <summary>
        /// Gets or sets the requested width of the display area.
        /// </summary>
        /// <value>The width.</value>
        [DataMember]
        public int RequestedWidth
        {
            // This command applies no range check to the width or height; each value reaches the
            // extension exactly as it was sent.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the requested height of the display area.
        /// </summary>
        /// <value>The height.</value>
        [DataMember]
        public int RequestedHeight
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tool slot identity.
        /// </summary>
        /// <value>The tool identity.</value>
        [System.Runtime.Serialization.DataMember]
        public string ToolIdentity
        {
            get;
            set;
        }

        /// <summary>
        /// Executes the Command logic
        /// </summary>
        /// <returns>The result of execution</returns>
        public override Result Execute()
        {
            // Success is reported every time, and whatever DisplayInfo comes back is returned as
            // it is; an exception from the resize is not caught here, so it leaves Execute instead
            // of becoming a failed result.
            DisplayInfo displayInfo = Extension.Instance.ResizeDisplayArea(this.ToolIdentity, this.RequestedWidth,
                this.RequestedHeight);

            return new ResultObject<DisplayInfo>()
            {
                Result = displayInfo,
                IsSuccess = true
            };
        }


        /// <summary>
        /// Always true, so a command with no ToolIdentity still reaches Execute.
        /// </summary>
        public override bool CanExecute()
        {
            return true;
        }

        public override void Initialize()
        {
        }
    }
}
