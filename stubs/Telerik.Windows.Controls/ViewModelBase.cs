// Stands in for the outside WPF control suite's view model base, written from the project's callers.
using System.ComponentModel;

namespace Telerik.Windows.Controls
{
    /// <summary>A view model that tells its bindings when a property changes.</summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
