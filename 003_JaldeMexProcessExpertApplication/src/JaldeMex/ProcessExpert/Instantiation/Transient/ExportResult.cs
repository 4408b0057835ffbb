using System.Linq.Expressions;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using JaldeMex.ProcessExpert.Core;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.Core.Enums;

using JaldeMex.ProcessExpert.Instantiation.Transient;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Instantiation;
namespace JaldeMex.ProcessExpert.Instantiation.Transient
{
	/// <summary>
	/// Represents a result for export operation.
	/// </summary>
	[DataContract(Name="ExportResult", Namespace="JaldeMex.ProcessExpert.Instantiation.Transient")]
	public partial class ExportResult : ResultSummary
	{
		/// <summary>
		/// Counts one exported item of that kind.
		/// </summary>
		public void Add(ExportedItem item)
		{
			switch (item)
			{
				case ExportedItem.Folder: this.FoldersExported++; break;
				case ExportedItem.Instance: this.InstancesExported++; break;
				case ExportedItem.Link: this.LinksExported++; break;
				case ExportedItem.WorkSpace: this.WorkspaceExported++; break;
			}
		}

		/// <summary>
		/// Gets and sets the number of folders exported.
		/// </summary>
		[DataMember(Name="FoldersExported", EmitDefaultValue=true)]
		public int FoldersExported
		{
			get
			{
				// Plain property with no change notification, so setting this count raises no
				// PropertyChanged event.
				return this._foldersexported;
			}
			set
			{
				this._foldersexported = value;
			}
		}
		/// <summary>
		/// Starts at zero, and because EmitDefaultValue is true a zero count is still written to
		/// the serialized output.
		/// </summary>
		int _foldersexported = default(int);
		
		/// <summary>
		/// Gets and sets the number of instances exported.
		/// </summary>
		[DataMember(Name="InstancesExported", EmitDefaultValue=true)]
		public int InstancesExported
		{
			get
			{
				return this._instancesexported;
			}
			set
			{
				this._instancesexported = value;
			}
		}
		/// <summary>
		/// Zero when no instances were exported; it is serialized even at zero.
		/// </summary>
		int _instancesexported = default(int);
		
		/// <summary>
		/// Gets and sets the number of links exported.
		/// </summary>
		[DataMember(Name="LinksExported", EmitDefaultValue=true)]
		public int LinksExported
		{
			get
			{
				return this._linksexported;
			}
			set
			{
				this._linksexported = value;
			}
		}
		/// <summary>
		/// Zero when no links were exported; it is serialized even at zero.
		/// </summary>
		int _linksexported = default(int);
		
		/// <summary>
		/// Gets and sets the number of workspaces exported.
		/// </summary>
		[DataMember(Name="WorkspaceExported", EmitDefaultValue=true)]
		public int WorkspaceExported
		{
			get
			{
				// The contract member name is the singular "WorkspaceExported", so any client
				// reading the serialized form has to use that exact name.
				return this._workspaceexported;
			}
			set
			{
				this._workspaceexported = value;
			}
		}
		/// <summary>
		/// Zero when no workspaces were exported; it is serialized even at zero.
		/// </summary>
		int _workspaceexported = default(int);
	}
}
