using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.Security;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Core.ServiceContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.Logging;
using JaldeMex.ProcessExpert.Core.Enums;

using JaldeMex.ProcessExpert.Application;
namespace JaldeMex.ProcessExpert.Application
{
	/// <summary>
	/// Represents the node path i.e., folder or instance.
	/// </summary>
	[DataContract(Name="ApplicationNodePath", Namespace="JaldeMex.ProcessExpert.Application")]
	public class ApplicationNodePath
	{
		/// <summary>
		/// Gets and sets the instance node.
		/// </summary>
		[DataMember(Name="InstanceNode", EmitDefaultValue=true)]
		public ApplicationInstance InstanceNode
		{
			// Plain property with no change notification. Either this node or FolderNode may be
			// null, depending on what kind of node the path describes.
			get
			{
				return this._instancenode;
			}
			set
			{
				this._instancenode = value;
			}
		}
		ApplicationInstance _instancenode = default(ApplicationInstance);
		
		/// <summary>
		/// Gets and sets the folder node.
		/// </summary>
		[DataMember(Name="FolderNode", EmitDefaultValue=true)]
		public ApplicationFolder FolderNode
		{
			get
			{
				return this._foldernode;
			}
			set
			{
				this._foldernode = value;
			}
		}
		ApplicationFolder _foldernode = default(ApplicationFolder);

		/// <summary>
		/// Gets and sets the path.
		/// </summary>
		[DataMember(Name="Path", EmitDefaultValue=true)]
		public string Path
		{
			get
			{
				return this._path;
			}
			set
			{
				this._path = value;
			}
		}
		/// <summary>
		/// Null until it is assigned.
		/// </summary>
		string _path = default(string);
	}
}
