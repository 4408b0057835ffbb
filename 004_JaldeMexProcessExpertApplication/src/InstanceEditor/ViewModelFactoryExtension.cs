using System;
using System.Collections.Generic;

using JaldeMex.ProcessExpert.Application;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Instantiation;

namespace JaldeMex.ProcessExpert.ApplicationWorkArea.InstanceEditor
{
	/// <summary>
	/// The ViewModel Factory Extension. This extension is called when ever someone wants to display a UI for a particular Datatype in InstanceEditor
	/// </summary>
	public class ViewModelFactoryExtension : DisposableViewModelFactoryExtension
	{
		#region Private Variables

		/// <summary>
		/// Weak references let unused view models be collected; the dictionaries themselves still
		/// hold the model keys.
		/// </summary>
		private Dictionary<ApplicationInstance, WeakReference> instanceCache = new Dictionary<ApplicationInstance, WeakReference>();
		private Dictionary<InstanceParameter, WeakReference> parameterCache = new Dictionary<InstanceParameter, WeakReference>();

        #endregion

		#region Public Methods

		/// <summary>
		/// This method is called when ever someone wants to display a UI for a particular Datatype in InstanceEditor
		/// </summary>
		/// <param name="model">Model represents the Datatype.</param>
		/// <param name="view">Scratch pad.</param>
		/// <param name="uicontext">UIContext.</param>
		/// <param name="stateInfo">State Info.</param>
		/// <returns></returns>
		public override object CreateViewModel(object model, IViewFrame view, object uicontext, IExtraConstructionStateInfo stateInfo)
		{
			var instance = model as ApplicationInstance;
			var instanceStruct = model as InstanceStruct;
			var parameter = model as InstanceParameter;
			var viewModelStateInfo = stateInfo as ViewModelExtraConstructionStateInfo;

			// An instance needs no state info, but struct and parameter view models need the
			// owning view model from ViewModelExtraConstructionStateInfo; without it, null is
			// returned.
			if (instance != null)
			{
				return GetInstanceViewModel(instance, view);
			}
			else if (instanceStruct != null && viewModelStateInfo != null)
			{
				// Element view models are not cached, so each call creates a new one.
				return new ElementViewModel(instanceStruct, viewModelStateInfo.Owner as BaseItemViewModel, view);
			}
			else if (parameter != null && viewModelStateInfo != null)
			{
				return GetParameterViewModel(parameter, viewModelStateInfo.Owner as BaseItemViewModel, view);
			}

			return null;
		}

		public override bool HasKnownBase(Type modelObjType)
		{
			return false;
		}

		/// <summary>
		/// This methods returns whether the supplied type is supported by this extension.
		/// </summary>
		/// <param name="modelObjType">Type.</param>
		/// <returns></returns>
		public override bool IsSupported(Type modelObjType)
		{
			// Exact type equality is used, so subclasses of these model types are not reported as
			// supported.
			return modelObjType == typeof(ApplicationInstance) ||
					modelObjType == typeof(InstanceStruct) ||
					modelObjType == typeof(InstanceParameter);
		}

		/// <summary>
		/// Cleans up references in the extension
		/// </summary>
		protected override void CleanUpManagedResources()
		{
			// The caches are released here, so any Get*ViewModel call after cleanup would throw.
			this.parameterCache = null;
			this.instanceCache = null;
		}

		#endregion

		#region Helpers

		private InstanceViewModel GetInstanceViewModel(ApplicationInstance model, IViewFrame frame)
		{
			if (!this.instanceCache.ContainsKey(model))
			{
				var viewModel = new InstanceViewModel(model, frame);
				this.instanceCache.Add(model, new WeakReference(viewModel));
			}

			// A cached entry whose target has been collected is rebuilt with the current frame.
			var result = this.instanceCache[model].Target as InstanceViewModel;
			if (result == null)
			{
				var viewModel = new InstanceViewModel(model, frame);
				this.instanceCache[model] = new WeakReference(viewModel);
				result = viewModel;
			}
			// The new view model is held only by the local variable and the weak reference until
			// it is returned.
			return result;
		}

		private ParameterViewModel GetParameterViewModel(InstanceParameter model, BaseItemViewModel parentViewModel, IViewFrame frame)
		{
			if (!this.parameterCache.ContainsKey(model))
			{
				var viewModel = new ParameterViewModel(model, parentViewModel, frame);
				this.parameterCache.Add(model, new WeakReference(viewModel));
			}

			// When a collected entry is rebuilt, it takes the parent and frame of this call, not
			// those of the first creation.
			var result = this.parameterCache[model].Target as ParameterViewModel;
			if (result == null)
			{
				var viewModel = new ParameterViewModel(model, parentViewModel, frame);
				this.parameterCache[model] = new WeakReference(viewModel);
				result = viewModel;
			}
			// The returned object is a strong reference, which keeps the view model alive while
			// the caller holds it.
			return result;
		}

		#endregion
	}
}
