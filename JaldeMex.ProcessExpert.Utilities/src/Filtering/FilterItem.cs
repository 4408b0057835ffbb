using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace JaldeMex.ProcessExpert.Utilities.Filtering
{
    /// <summary>How a filter combines with the others of its list.</summary>
    public enum FilterOperation
    {
        And,
        Or,
        AND = And
    }

    /// <summary>
    /// A filter the user switches on and off: selecting it raises FilterAdded, unselecting it
    /// FilterRemoved; Evaluate runs its predicate on an item.
    /// </summary>
    public class FilterItem : INotifyPropertyChanged, IDisposable
    {
        private Func<object, bool> filter;
        private bool? isSelected = false;

        public FilterItem(Func<object, bool> filter)
        {
            this.filter = filter;
            this.HasVisualRepresentation = true;
        }

        public event EventHandler FilterAdded;

        public event EventHandler FilterRemoved;

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name { get; set; }

        public string ToolTip { get; set; }

        public FilterOperation FilterOperation { get; set; }

        public bool HasVisualRepresentation { get; set; }

        /// <summary>
        /// Set by a handler that has dealt with the change itself, so the list is not refreshed.
        /// </summary>
        public bool Handled { get; set; }

        public IList<FilterItem> Children { get; set; }

        public bool? IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                if (this.isSelected == value)
                {
                    return;
                }

                this.isSelected = value;
                this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("IsSelected"));
                var handler = value == true ? this.FilterAdded : this.FilterRemoved;
                handler?.Invoke(this, EventArgs.Empty);
            }
        }

        public bool Evaluate(object item)
        {
            return this.filter == null || this.filter(item);
        }

        public void Dispose()
        {
            this.filter = null;
            this.FilterAdded = null;
            this.FilterRemoved = null;
            this.PropertyChanged = null;
        }
    }
}
