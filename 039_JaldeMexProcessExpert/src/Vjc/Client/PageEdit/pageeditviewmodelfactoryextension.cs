using System;
using System.Collections.Generic;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.InstantiationWorkArea;
using JaldeMex.ProcessExpert.InstantiationWorkArea.InstanceBrowser;
using JaldeMex.ProcessExpert.ProjectWorkArea.AssignmentEditor.InstanceBrowser;
using ExplorerService = JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;

namespace JaldeMex.ProcessExpert.Vjc.Client.PageEdit
{
	/// <summary>
	/// An extension to the view model factory to include PageEdit required view models.
	/// </summary>
	public class PageEditViewModelFactoryExtension : DisposableViewModelFactoryExtension
	{
		/// <summary>
		/// Dictionary of known types to map to corresponding static CreateViewModel function.
		/// </summary>
		private static readonly Dictionary<Type, ExplorerService.GetViewModel> KnownTypes =
			new Dictionary<Type, ExplorerService.GetViewModel>
			{
				{ typeof(InstanceFacet), (model, view, context, info) => new GenieFacetViewModel(model, view)}
			};

		/// <summary>
		/// Responsible for instantiating a view model based on a model.
		/// </summary>
		/// <param name="model">The supplied model.</param>
		/// <param name="view">The view frame.</param>
		/// <param name="uicontext">The UI Context.</param>
		/// <param name="stateInfo">The state information.</param>
		/// <returns>The view model.</returns>
		public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
		{
		    var uiContext = uicontext as LazyItemWithSystemViewModelContext;
			if (uiContext != null)
			{
				// Lazy tree items are created here; the root folder is flagged so the item view
				// model can treat it differently.
				if (model is Folder)
				{
					return new ItemViewModel(model is ApplicationRoot, uiContext);
				}

				if (model is Instance)
				{
					return new InstanceViewModel(uiContext);
				}
			}

		    // Browser lazy construction takes precedence over the known-type table.
		    var stateConstruction = stateInfo as InstanceBrowserLazyItemConstructionInfo;
			if (stateConstruction != null)
			{
				return BrowserViewModel.CreateLazyViewModel(model, stateConstruction);
			}

			// Falls through to an exact-type lookup; a model type not in KnownTypes throws
			// KeyNotFoundException, and a stateInfo of another type throws InvalidCastException.
			return KnownTypes[model.GetType()](model, view, uicontext, (ViewModelExtraConstructionStateInfo)stateInfo);

		}

		/// <summary>
		/// Checks if the type has a known base.
		/// </summary>
		/// <param name="modelObjType">The type of the model.</param>
		/// <returns>Always False.</returns>
		public override bool HasKnownBase(Type modelObjType)
		{
			return false;
		}

		/// <summary>
		/// Checks whether the model type is supported.
		/// </summary>
		/// <param name="modelObjType">The type of the supplied model.</param>
		/// <returns>True if the type is supported, else False.</returns>
		public override bool IsSupported(Type modelObjType)
		{
			// Exact type matches only; derived types are not supported, consistent with
			// HasKnownBase returning false.
			return modelObjType == typeof(ApplicationRoot) ||
				   modelObjType == typeof(ApplicationFolder)||
				   modelObjType == typeof(ApplicationInstance);
		}
	}
}
