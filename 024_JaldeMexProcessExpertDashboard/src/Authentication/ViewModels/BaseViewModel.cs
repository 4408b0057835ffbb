namespace JaldeMex.ProcessExpert.Dashboard.Authentication.ViewModels
{
    #region Using Directives

    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;

    #endregion Using Directives

    /// <summary>
    /// The base class for the Back View Models
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged, INotifyDataErrorInfo
    {
        #region Private fields

        /// <summary>
        /// Validation messages per property name; a key may hold an empty list, which HasErrors
        /// ignores but CheckHasErrors still counts.
        /// </summary>
        private readonly ConcurrentDictionary<string, List<string>> errors = new ConcurrentDictionary<string, List<string>>();
        private readonly List<System.ComponentModel.DataAnnotations.ValidationResult> validationResults = new List<System.ComponentModel.DataAnnotations.ValidationResult>();

        #endregion Private fields

        #region Event Handler

        /// <summary>
        /// The PropertyChanged event handler
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion Event Handler

        #region Public methods

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Needed this as method")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public void RaiseViewModelPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // With no subscribers the event is not raised at all.
            if (this.PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <typeparam name="T">Interface type</typeparam>
        /// <param name="propertyExpression">The property expression.</param>
        /// <exception cref="System.ArgumentException">'propertyExpression' should be a member expression</exception>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "This is needed as method")]
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Passing LambdaExpression as argument is making method API cumbersome")]
        public void RaiseViewModelPropertyChanged<T>(System.Linq.Expressions.Expression<Func<T>> propertyExpression)
        {
            // Only member-access lambdas are accepted, and just the outermost member name is
            // raised, so () => this.Status raises "Status".
            var memberExpression = propertyExpression.Body as System.Linq.Expressions.MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("'propertyExpression' should be a member expression");
            }

            // Delegates to the string overload so both forms raise the same event.
            RaiseViewModelPropertyChanged(memberExpression.Member.Name);
        }

        /// <summary>
        /// Raises property change event in the UI thread, after the current value does not belong to the thread
        /// </summary>
        /// <param name="millisecondsDelay">The milliseconds delay.</param>
        /// <param name="propertyName">Name of the property.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public async void AsyncRaiseViewModelPropertyChanged(int millisecondsDelay, [CallerMemberName] string propertyName = "")
        {
            // The delay runs without blocking; the raise resumes on the captured synchronization
            // context, which is the UI thread when called from it. As async void, the caller
            // cannot await it or observe its exceptions.
            await Task.Delay(millisecondsDelay);
            RaiseViewModelPropertyChanged(propertyName);
        }

        /// <summary>
        /// Raises property change event in the UI thread, after the current value does not belong to the thread
        /// </summary>
        /// <typeparam name="T">Interface type</typeparam>
        /// <param name="millisecondsDelay">The milliseconds delay.</param>
        /// <param name="propertyExpression">The property expression.</param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
        public async void AsynchRaiseViewModelPropertyChanged<T>(int millisecondsDelay, System.Linq.Expressions.Expression<Func<T>> propertyExpression)
        {
            // Same delayed raise, taking the name from a member expression.
            await Task.Delay(millisecondsDelay);
            this.RaiseViewModelPropertyChanged(propertyExpression);
        }

        /// <summary>
        /// Raises the model property change event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
        protected virtual void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A model change is forwarded under the same property name, so view and model names
            // must match.
            RaiseViewModelPropertyChanged(e.PropertyName);
        }

        #endregion Public methods

        #region Implementation of INotifyDataErrorInfo

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>IEnumerable of string</returns>
        public IEnumerable GetErrors(string propertyName)
        {
            // Null is returned both for a null property name and for a property with no recorded
            // messages.
            List<string> mWarnings = null;

            if (propertyName != null)
            {
                errors.TryGetValue(propertyName, out mWarnings);
            }

            return mWarnings;
        }

        /// <summary>
        /// Gets a value indicating whether this instance has errors.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrors
        {
            // True only if at least one property has a non-empty message list.
            get { return errors.Any(error => error.Value != null && error.Value.Count > 0); }
        }

        /// <summary>
        /// Removes the validation errors.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        protected void RemoveValidationErrors([CallerMemberName] string propertyName = "")
        {
            // Cached results are matched on their first member name only.
            validationResults.RemoveAll(item => item.MemberNames.First() == propertyName);

            List<string> mValue;

            // ErrorsChanged fires only when an entry was actually removed, so clearing an
            // error-free property raises nothing.
            if (errors.TryRemove(propertyName, out mValue))
            {
                OnErrorsChanged(propertyName);
            }
        }

        /// <summary>
        /// Occurs when [errors changed].
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        /// Called when [errors changed].
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        public void OnErrorsChanged(string propertyName)
        {
            if (ErrorsChanged != null)
            {
                ErrorsChanged(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Checks the has errors.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>Indicates whether has error</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        protected bool CheckHasErrors([CallerMemberName] string propertyName = "")
        {
            // True for any recorded key, even one whose list is empty.
            return errors.ContainsKey(propertyName);
        }

        #endregion Implementation of INotifyDataErrorInfo
    }
}
