#region Using Directives

using JetBrains.Annotations;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Systems;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;

#endregion

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.ExternalRequest.ViewModels
{  
	/// <summary>
	/// This class is the viewmodel of external references application item.
	/// </summary>
	public class ExternalReferencesApplicationItemViewModel : ExternalReferencesItemViewModel
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalReferencesApplicationItemViewModel" /> class.
		/// </summary>
		/// <param name="instance">The application instance.</param>
		/// <param name="system">The PeSystem</param>
		/// <param name="viewFrame">The viewFrame.</param>
		public ExternalReferencesApplicationItemViewModel([NotNull] ApplicationInstance instance, [NotNull] PeSystem system, [NotNull] IViewFrame viewFrame)
			: base(instance, viewFrame)
		{
			// The system is kept apart from the instance so commands can reach it without a
			// lookup.
			System = system;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the Application instance corresponding to the ApplicatioinItemViewModel.
		/// Takes precedence over Model property of ItemViewModel. 
		/// </summary>
		[NotNull]
		public new ApplicationInstance Model
		{
			get
			{
				// The cast holds because the constructor only accepts an ApplicationInstance.
				return (ApplicationInstance)base.Model;
			}
		}

		/// <summary>
		/// Gets the system.
		/// </summary>
		/// <value>
		/// The system.
		/// </value> 
		public PeSystem System
		{
			get;
			private set;
		}

		/// <summary>
		/// Gets the name to display in external references
		/// </summary>
		public override string NameToShow => Model.Identifier;

		#endregion
	}
}
