/*
 * Holds, for the extension selection dialog, the number of compartments of a function whose
 * identifier is exactly "Extension", computed once at construction; later changes to
 * SelectedExtensions raise a property change.
 */
using System;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Utilities.MVVM;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public class SelectExtensionDialogViewModel : ObservableViewModelBase
    {
        #region Properties
        public Function Model { get; private set; }
        private int numberselectedExtensions;
        [RaisePropertyChanged]
        public int SelectedExtensions
        {
            get { return numberselectedExtensions; }
            set
            {
                if (numberselectedExtensions != value)
                {
                    numberselectedExtensions = value;
                    RaiseViewModelPropertyChanged("SelectedExtensions");
                }
            }
        }
        #endregion

        #region Constructors
        public SelectExtensionDialogViewModel(Function sender)
        {
            Model = sender;
            // The function is cast to Block, which throws if it is not one. For example,
            // compartments named "Extension", "Extension" and "Other" give a count of 2; the match
            // is exact and case-sensitive.
            SelectedExtensions = ((Block)sender).Members.OfType<Compartment>().Count((Compartment c) => ((Member)c).Identifier == "Extension");
        }
        #endregion

    }
}
