#region Using

using System.Collections.Generic;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;

#endregion

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
	/// <summary>
	/// Class GraphCompartmentViewModel.
	/// </summary>
	public class GraphCompartmentViewModel : GraphComplexViewModel
    {
        /// <summary>
        /// Indicates if is the last node of the text
        /// </summary>
        [RaisePropertyChanged]
        public bool IsLast
        {
            get => _mIsLast;
            set
            {
                // The equality guard keeps a repeated assignment from raising a change
                // notification.
                if (_mIsLast == value) return;
                _mIsLast = value;
                // The string must match the property name, or bindings on IsLast will not update.
                RaiseViewModelPropertyChanged("IsLast");
            }
        }
        private bool _mIsLast;

        /// <summary>
        /// Indicates the size of the node so is expanded
        /// </summary>
        [RaisePropertyChanged]
        public int Extension
        {
            get => _mExtension;
            set
            {
                // Setting the same size again raises nothing, so bindings only refresh on a real
                // change.
                if (_mExtension == value) return;
                _mExtension = value;
                // The raised name must stay "Extension" for bindings to pick up the new size.
                RaiseViewModelPropertyChanged("Extension");
            }
        }
        private int _mExtension;

        /// <summary>
        /// Initializes a new instance of the <see cref="GraphCompartmentViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="frame">The frame.</param>
        /// <param name="args">The arguments.</param>
        public GraphCompartmentViewModel(Compartment model, IViewFrame frame, IList<object> args) : base(model, frame, args)
        {
        }
    }
}
