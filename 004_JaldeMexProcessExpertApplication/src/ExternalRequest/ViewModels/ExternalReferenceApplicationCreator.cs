#region Using Directives

using System;
using JetBrains.Annotations;
using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ApplicationWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.SystemsWorkArea.ExternalRequest.ViewModels;
using JaldeMex.ProcessExpert.TemplatizationWorkArea;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ExternalReferences;

#endregion

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.ExternalRequest.ViewModels
{
	/// <summary>
	/// This class is the creator for external references to application.
	/// </summary>
	public class ExternalReferenceApplicationCreator : ExternalReferenceCreator
	{
		#region Private Readonly Members

		/// <summary>
		/// The external reference view design
		/// </summary>
		private static readonly GraphicDesign ApplicationViewDesign = new GraphicDesign(typeof(ExternalReferenceCategoryViewModel), typeof(ExternalReferenceCategoryViewModel), "IxApplication");

		/// <summary>
		/// The external reference view design
		/// </summary>
		private static readonly GraphicDesign ApplicationInstanceViewDesign = new GraphicDesign(typeof(ExternalReferencesApplicationItemViewModel), typeof(ExternalReferencesApplicationItemViewModel), "IxTwsxUsage");

		#endregion

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="ExternalReferenceApplicationCreator" /> class.
		/// </summary>
		/// <param name="knownType">Type of the known.</param>
		public ExternalReferenceApplicationCreator(Type knownType)
			: base(knownType)
		{
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Creates the viewmdoel for the item.
		/// </summary>
		/// <param name="sender">The service object.</param>
		/// <param name="frame">The application frame.</param>
		/// <param name="host">The external reference view model in which the item is going to placed..</param>
		/// <returns>
		/// The created item view model.
		/// </returns>
		public override ExternalReferencesItemViewModel CreateItemViewModel([NotNull] Entity sender, [NotNull] IViewFrame frame, [NotNull] ExternalReferencesSystemViewModel host)
		{
			// The mapper registers this creator for ApplicationInstance, so the sender is expected
			// to be one; anything else throws here.
			var instance = (ApplicationInstance)sender;
			// The category is fetched or created once per system, so instances of the same system
			// share one group.
			var category = host.GetOrCreate(ApplicationTextResources.ApplicationInstances, instance.UId.System, "Application");
			// The host must be an ExternalReferencesSystemItemViewModel; the cast throws
			// otherwise.
			var system = ((ExternalReferencesSystemItemViewModel)host).Model;

			// The item uses the category frame, so it belongs to the group it is added to.
			var itemViewModel = new ExternalReferencesApplicationItemViewModel(instance, system, category.Frame)
			{
				GraphicDesign = ApplicationInstanceViewDesign
			};

			// The category design is set on every call, which is harmless since the value never
			// changes.
			category.GraphicDesign = ApplicationViewDesign;

			category.AddItem(itemViewModel);
			return itemViewModel;
		}
		#endregion
	}
}
