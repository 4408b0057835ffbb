using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Data.Attribute;
using JaldeMex.ProcessExpert.FoundationUtils.Extensibility;

namespace JaldeMex.ProcessExpert.Topology
{
    /// <summary>
    ///  To provide Application/DeviceIP to compile and deploy
    /// </summary>
    [DataInterface]
    [Persistible]
    public interface IDeployableWithCompile
    {        
        /// <summary>
        /// Gets or sets the state of the is compiled.
        /// </summary>
        /// <value>The state of the is compiled.</value>
        bool IsCompiled { get; set; }

        /// <summary>
        /// Compiles the and save executable.
        /// </summary>
        /// <returns>True if compiled and saved executable to respective project.</returns>
        bool CompileAndSaveExecutable();

        /// <summary>
        /// Gets or sets the selected data server.
        /// </summary>
        [DataMember]
        string SelectedDataServer { get; set; }
        
        /// <summary>
        /// Gets or sets a value indicating whether data server is changed or not.
        /// </summary>
        bool IsDataServerChanged { get; set; }
    }
}
