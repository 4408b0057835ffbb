#region UsingDirectives

using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JaldeMex.ProcessExpert.Application.Queries;
using JaldeMex.ProcessExpert.Application.Transient;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Extensions;
using JaldeMex.ProcessExpert.Controls.MainBar;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.FoundationEssentials.Queries;

#endregion
namespace JaldeMex.ProcessExpert.ApplicationWorkArea.Explorer
{
	/// <summary>
	/// This class serves as a factory extension to get the values for About Window.
	/// </summary>
	public class AboutWindowFactoryExtension : DisposableAboutWindowFactoryExtension
	{
		#region Public methods

		/// <summary>
		/// Gets the system names and instance counts to be shown in the about application task.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="frame">The frame.</param>
		/// <returns>The system names with their instance counts.</returns>
		public override IList<Tuple<string, int>> GetKeyValuePairs([NotNull] Type type, IViewFrame frame)
		{
			// A result of another shape becomes null here and the method returns null instead of
			// throwing.
			var result = frame.DomainObjectService.ExecuteQuery(new GetInstanceCountDetails()).Result as ResultObject<IList<SystemInstanceCountDetails>>;
			if (result != null && result.Result != null)
			{
				// Each system becomes a name and count pair, e.g. a system with 12 instances gives
				// ("name", 12).
				return result.Result.ToList().Select(systemInstanceCount => new Tuple<string, int>(systemInstanceCount.SystemName, systemInstanceCount.InstanceCount)).ToList();
			}

			// Callers must handle null when the query yields no usable result.
			return null;
		}

		/// <summary>
		/// Gets maximum number of instances allowed
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="frame">The frame.</param>
		/// <returns>maximum number of instances </returns>
		public override int GetMaximumInstanceCount([NotNull] Type type, IViewFrame frame)
		{
			// Unlike the counts query, a different result type throws on the cast here.
			var result = (ResultObject<AppLicenseDetails>)frame.DomainObjectService.ExecuteQuery(new GetApplicationSize()).Result;
			return result.Result.MaximumInstanceCount;
		}

		/// <summary>
		/// Gets current number of instances created
		/// </summary>
		/// <param name="type">The type.</param>
		/// <param name="frame">The frame.</param>
		/// <returns>current number of instances </returns>
		public override int GetCurrentInstanceCount([NotNull] Type type, IViewFrame frame)
		{
			// Runs the same query again, so the current and maximum counts may come from different
			// moments.
			var result = (ResultObject<AppLicenseDetails>)frame.DomainObjectService.ExecuteQuery(new GetApplicationSize()).Result;
			return result.Result.CurrentInstanceCount;
		}

		/// <summary>
		/// Determines whether the type is implement for interface.
		/// </summary>
		/// <param name="modelObjType">Type of the model obj.</param>
		/// <returns>Returns true</returns>
		public override bool IsSupported([NotNull] Type modelObjType)
		{
			// Accepts every model type.
			return true;
		}
		#endregion
	}
}
