using System;
using System.Runtime.Serialization;
using System.Windows;
using JaldeMex.ProcessExpert.Vjc.Common;
using JaldeMex.ProcessExpert.Vjc.Tools;
using JaldeMex.ProcessExpert.VmEssentials.Commands;

namespace JaldeMex.ProcessExpert.Vjc.Connector.VmCommands
{
    /// <summary>
    /// Create a instance.
    /// </summary>
    [DataContract(Namespace = "JaldeMex.ProcessExpert.Vjc.Connector.VmCommands")]
    public class PasteGenie : ToolCommandBase
    {
        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>The instance.</value>
        [DataMember]
        public InstanceInfo GenieInstance { get; set; }

        /// <summary>
        /// Gets or sets the desired screen location.
        /// </summary>
        /// <value>The location.</value>
        [DataMember]
        public Point Location { get; set; }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <returns>
        /// Result of command execution.
        /// </returns>
        protected override ToolCommandResultBase Execute()
        {
            // Finds the page open in the active window by comparing each stored page's handle with
            // it.
            Page page = null;
            // Get all page details
            var allPageProperty = this.Connector.GetAllSessionProperty();
            var windowHandle = VjcSession.Installed.GetPageActiveWindowHandle();
             
            // Find the page based on window handle and get the corresponding property
            foreach (var sessionProperty in allPageProperty)
            {
                // Session properties of other types are skipped.
                if (sessionProperty.Value != null && sessionProperty.Value is Page)
                {
                    var property = (Page)sessionProperty.Value;
                    // Handles are compared through their string form.
                    if (property.WindowHandle.ToString().Equals(windowHandle.ToString()))
                    {
                        page = property;
                        break;
                    }
                }
            }

            // EnsureOpen reopens the page if needed before pasting into it.
            page.EnsureOpen();
            var thePo = page.PasteGenie(this.GenieInstance.TypeReference, this.Location.ToCanvasAreaPoint());
            // Properties are applied before the metadata, which ties the pasted object to its
            // instance.
            thePo.SetGenieProperties(this.GenieInstance.Properties);
            // Writes the same metadata keys that CollectGenieInfo and InterrogateSelection read
            // back.
            thePo.SetMetadata("_PSX_GenieRef_", this.GenieInstance.TypeReference);
            thePo.SetMetadata("_PSX_InstID_", this.GenieInstance.Reference.InstanceName);
            thePo.SetMetadata("_PSX_Template_", this.GenieInstance.Reference.TemplateName);
            return new ToolCommandResultBase { HasSucceeded = true };
        }
    }
}
