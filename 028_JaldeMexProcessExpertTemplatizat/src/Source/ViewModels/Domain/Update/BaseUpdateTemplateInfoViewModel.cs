/*
 * Tree node view model for template update results. Each node carries a state message and an
 * observable list of child nodes of the same type, so parent and child entries can be nested to
 * any depth.
 */
using System;
using System.Collections.ObjectModel;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Domain.Update
{
    public class BaseUpdateTemplateInfoViewModel : ViewModelBase
    {
        #region Constructor

        public BaseUpdateTemplateInfoViewModel(Object model) : base(model)
        {
            ChildTemplates = new ObservableCollection<BaseUpdateTemplateInfoViewModel>();
        }

        public BaseUpdateTemplateInfoViewModel(Object model, string stateMessage) : base(model)
        {
            StateMessage = stateMessage;
            ChildTemplates = new ObservableCollection<BaseUpdateTemplateInfoViewModel>();
        }

        #endregion

        #region Private Variables

        private string stateMessage;

        #endregion

        #region Properties
        public string StateMessage
        {
            get { return stateMessage; }
            // Raises change notification on every set, even when the value is unchanged.
            set
            {
                stateMessage = value;
                RaiseViewModelPropertyChanged("StateMessage");
            }
        }

        /// <summary>
        /// Created empty by both constructors and replaceable through the setter, which raises no
        /// change notification.
        /// </summary>
        public ObservableCollection<BaseUpdateTemplateInfoViewModel> ChildTemplates { get; set; }

        #endregion
    }
}
