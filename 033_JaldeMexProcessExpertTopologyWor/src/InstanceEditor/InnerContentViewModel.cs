/*
 * Holds the parameter list shown inside an instance item. At construction it reads the exposed
 * parameters of the entity's referenced instance, sorted by Order and without the $InstanceID
 * entry, and turns each into a ParameterViewModel through the frame's view model factory. The
 * parent item passed in becomes the Owner of every parameter view model, and cleanup disposes
 * those parameters before releasing the frame and parent.
 */
using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Instantiation;
using JaldeMex.ProcessExpert.Topology;

namespace JaldeMex.ProcessExpert.TopologyWorkArea.InstanceEditor
{
    public class InnerContentViewModel : ObservableViewModelBase
    {
        private readonly ITemplatizedTopologyEntity instance;

        public InnerContentViewModel(Data.Entity model, BaseItemViewModel parentViewModel, IViewFrame view)
        {
            this.instance = (ITemplatizedTopologyEntity)model;
            this.Frame = view;
            this.ParentViewModel = parentViewModel;
            this.Parameters = new ObservableCollection<ParameterViewModel>();
            // Frame and ParentViewModel must be assigned before this call, since LoadParameters
            // reads both.
            LoadParameters();
        }

        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "it is used in xaml")]
        public ObservableCollection<ParameterViewModel> Parameters { get; set; }
        public IViewFrame Frame { get; set; }
        public BaseItemViewModel ParentViewModel { get; set; }

        /// <summary>
        /// LoadParameters
        /// </summary>
        public void LoadParameters()
        {
            var reference = (Instance)this.instance.ReferenceInstance;
            // Example: parameters with Order 3, 1 and 2 plus $InstanceID yield three view models
            // in the order 1, 2, 3, and the instance ID parameter is never listed.
            foreach (InstanceParameter param in reference.ExposedParameters.OrderBy(p => p.Order).Where(param => param.Identifier != "$InstanceID"))
            {
                this.Parameters.Add((ParameterViewModel)this.Frame.ViewModelFactory.CreateViewModel(param, this.Frame, null, new ViewModelExtraConstructionStateInfo
                {
                    Owner = this.ParentViewModel
                }));
            }
        }

        /// <summary>
        /// Clean up managed resources method
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.Frame = null;
            this.ParentViewModel = null;
            if (this.Parameters != null)
            {
                // Cast throws if any parameter is not IDisposable. The ToList copy means the loop
                // walks a snapshot rather than the live collection.
                foreach (IDisposable parameter in this.Parameters.Cast<IDisposable>().ToList())
                {
                    parameter.Dispose();
                }
                this.Parameters = null;
            }

            base.CleanUpmanagedResources();
        }
    }
}
