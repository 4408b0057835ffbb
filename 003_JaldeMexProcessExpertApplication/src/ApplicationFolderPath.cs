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
	/// Represents the path of foldernode.
	/// </summary>
	[DataContract(Name="ApplicationFolderPath", Namespace="JaldeMex.ProcessExpert.Application")]
	public class ApplicationFolderPath : ApplicationNodePath
	{
	}
}
