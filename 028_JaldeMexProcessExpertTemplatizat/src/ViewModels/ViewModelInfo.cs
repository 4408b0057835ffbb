/*
 * Pairs a view model type with a designed type; both can be set through the constructor or the
 * properties, and nothing here checks them.
 */
using System;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class ViewModelInfo
    {
        public Type TypeViewModel { get; set; }

        public Type TypeDesigned { get; set; }

        public ViewModelInfo()
        {
        }

        public ViewModelInfo(Type typeViewModel, Type typeDesigned)
        {
            TypeViewModel = typeViewModel;
            TypeDesigned = typeDesigned;
        }
    }
}
