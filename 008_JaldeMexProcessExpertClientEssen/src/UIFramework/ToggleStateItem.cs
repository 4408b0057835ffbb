using System;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Input;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    /// Base click handler class
    /// </summary>
    public abstract class ToggleStateItem : ObservableViewModelBase, ICloseable
    {
        /// <summary>
        /// Restrict user to change state of the item when Close operation is triggered
        /// </summary>
        private bool canChangeState;

        /// <summary>
        /// Restricts user to close the view when changing state of the item
        /// </summary>
        private bool canCloseItem;

        /// <summary>
        /// Base for closable items that can toggle between maximized and restored; once closed, the
        /// item stays closed and is disposed.
        /// </summary>
        private bool ismaximized;
        private Visibility visibility;

        protected ToggleStateItem()
        {
            CloseItem = new CloseToggleStateItem(this);
            ChangeItemState = new ToggleItemState(this);
            visibility = Visibility.Visible;
        }

        public event EventHandler Closed;
        public event EventHandler Maximized;
        public event EventHandler Restored;

        /// <summary>
        /// Allow UI binds ton IsClosed 
        /// </summary>
        public bool IsClosed { get; private set; }

        /// <summary>
        /// Closes the item, removes it from view.
        /// </summary>
        public ICommand CloseItem { get; set; }

        /// <summary>
        /// As per the circumstance we will Maximize or Minimize the Item
        /// </summary>
        public ICommand ChangeItemState { get; set; }

        /// <summary>
        /// Allow users to restrict close item on state change
        /// </summary>
        public bool CanChangeState
        {
            get
            {
                return canChangeState;
            }
            protected set
            {
                if (canChangeState != value)
                {
                    canChangeState = value;
                    RaiseViewModelPropertyChanged(() => CanChangeState);
                }
            }
        }

        /// <summary>
        /// Allow users to restrict item state change when close is triggered
        /// </summary>
        public bool CanCloseItem
        {
            get
            {
                return canCloseItem;
            }
            protected set
            {
                if (canCloseItem != value)
                {
                    canCloseItem = value;
                    RaiseViewModelPropertyChanged(() => CanCloseItem);
                }
            }
        }

        #region Maximize Button Properties

        public bool IsMaximized
        {
            get
            {
                return ismaximized;
            }
            set
            {
                if (ismaximized != value)
                {
                    ismaximized = value;
                    RaiseViewModelPropertyChanged(() => IsMaximized);
                }
            }
        }

        public virtual void ToggleItemState()
        {
            IsMaximized = !ismaximized;

            if (ismaximized)
            {
                OnMaximized();
            }
            else
            {
                OnRestored();
            }
        }

        public Visibility Visibility
        {
            get
            {
                return visibility;
            }
            set
            {
                if (visibility != value)
                {
                    visibility = value;
                    RaiseViewModelPropertyChanged(() => Visibility);
                }
            }
        }

        #endregion

        private ClosureResult CleanUp()
        {
            ClosureResult closingResult = new ClosureResult(this);
            // IsClosed is set before Closed is raised so handlers already see the item as closed;
            // disposal comes last.
            IsClosed = true;
            OnClosed();
            Dispose();
            return closingResult;
        }

        internal virtual ClosureResult Close(bool isforcedClosed)
        {
            // The forced flag is ignored here; both overloads clean up the same way unless a
            // subclass overrides them.
            return CleanUp();
        }

        internal virtual ClosureResult Close()
        {
            return CleanUp();
        }

        public bool IsClosing { get; set; }
        public virtual ClosureResult TryClose()
        {
            ClosureResult result = new ClosureResult(this);

            // Check if we are in the midst of closing
            if (IsClosing)
            {
                // A close already in progress returns an empty result, so callers never close the
                // same item twice.
                return result;
            }

            // check closing validation
            if (CanClose())
            {
                result.AttachInner(Close());
            }
            else
            {
                result.CancelClosure();

            }
            return result;
        }

        public virtual bool CanClose()
        {
            return true;
        }

        protected virtual void OnClosed()
        {
            if (Closed != null)
            {
                Closed(this, EventArgs.Empty);
            }
        }

        protected virtual void OnMaximized()
        {
            if (Maximized != null)
            {
                Maximized(this, EventArgs.Empty);
            }
        }

        protected virtual void OnRestored()
        {
            if (Restored != null)
            {
                Restored(this, EventArgs.Empty);
            }

        }
    }
}
