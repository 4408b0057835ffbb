using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Diagnostics.CodeAnalysis;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    /// <summary>
    ///   <para>Base viewmodel for client view models which want <see cref = "INotifyPropertyChanged" /></para> and 
    /// <see cref = "INotifyDataErrorInfo" />functionality.
    /// </summary>
    public class ObservableViewModelBase : Disposable, INotifyPropertyChanged, INotifyDataErrorInfo
    {
        /// <summary>
        ///   Property change notification: implementation of <see cref = "INotifyPropertyChanged" />
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// <para>Raise notification to view about change in property.</para>
        /// </summary>
        /// <param name = "propertyName">
        /// <para>The name of the property that has changed.</para>
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Supression is OK here")]
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public void RaiseViewModelPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // The event is read twice here, so a handler removed on another thread between the
            // check and the call can leave a null delegate and throw; an empty name tells bindings
            // that every property changed.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        ///   <para>A strongly typed notification of a property change to the viewmodel bound in XAML.</para>
        /// </summary>
        /// <typeparam name = "T">
        ///   <para>The type of the property.</param>
        /// </para>
        /// <param name = "propertyExpression">
        /// <para>A lamba expression that returns the property. Use a lambda to give the compiler enough information.</para>
        /// <para>Example: RaiseViewModelPropertyChanged(() => EndTime);</para>
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Supression is OK here")]
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Passing LambdaExpression as argument is making method API cumbersome")]
        [SuppressMessage("Microsoft.Design", "CA1030:UseEventsWhereAppropriate", Justification = "Supression is OK here")]
        public void RaiseViewModelPropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            // Only a plain member access such as () => EndTime yields a name; a method call or a
            // converted value type arrives as a different node and is rejected.
            MemberExpression memberExpression = propertyExpression.Body as MemberExpression;
            if (memberExpression == null)
            {
                throw new ArgumentException("'propertyExpression' should be a member expression");
            }

            RaiseViewModelPropertyChanged(memberExpression.Member.Name);
        }

        /// <summary>
        ///   <para>A method which executes the 'PropertyChanged' delegate in an asynchronous callback mode.</para>
        /// </summary>
        /// <param name = "millisecondsDelay">
        /// <para>The time to put the thread into sleep.</para>
        /// </param>
        /// <param name = "propertyName">
        /// <para>The property which got changed.</para>
        /// <para>Default value: ""</para>
        /// </param>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        public async void AsyncRaiseViewModelPropertyChanged(int millisecondsDelay, [CallerMemberName] string propertyName = "")
        {
            // The delay yields without blocking the caller; as async void, an exception thrown by
            // a handler afterwards cannot be observed by the caller.
            await Task.Delay(millisecondsDelay);
           // With the default argument the name is that of the member that called the delayed
           // overload, not of this method.
           RaiseViewModelPropertyChanged(propertyName);
          
        }

        /// <summary>
        ///   <para>A method which executes the 'PropertyChanged' delegate in an asynchronous callback mode.</para>
        /// </summary>
        /// <typeparam name = "T">
        ///   <para>The type of the property.</para>
        /// </typeparam>
        /// <param name = "millisecondsDelay">
        /// <para> The time to put the thread into sleep.</para>
        /// </param>
        /// <param name = "propertyExpression">
        /// <para>A lamba expression that returns the property. Use a lambda to give the compiler enough information.</para>
        /// <para>Example: RaisePropertyChanged(() => EndTime);</para>
        /// </param>
        public async void AsynchRaiseViewModelPropertyChanged<T>(int millisecondsDelay, Expression<Func<T>> propertyExpression)
        {
            // Same delay semantics as the named overload; a non-member expression throws only
            // after the delay, inside async void.
            await Task.Delay(millisecondsDelay);
            RaiseViewModelPropertyChanged(propertyExpression);
        }

        /// <summary>
        ///   <para>Responds to changes in the underlying model object.</para>
        /// </summary>
        /// <param name = "sender">
        ///   <para>Object which originated the event.</param>
        /// </para>
        /// <param name = "e">
        ///   <para>Information regarding the change event.</para>
        /// </param>
        protected virtual void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The model's property name is forwarded unchanged, so view model properties must
            // share the model's names for bindings to update.
            RaiseViewModelPropertyChanged(e.PropertyName);
        }

        /// <summary>
        ///   <para>Returns the selected view models as KeyValuePair of view Model and Business model object.</para>
        /// </summary>
        /// <param name = "selectedItems">
        /// <para> The collection of view model objects</para>
        /// </param>
        /// <returns>
        /// <para>Returns KeyValuePair of view Model and Business model object.</para>
        /// </returns>
        /// <exception cref = "System.ArgumentNullException">
        ///   <para>Raised when: the <paramref name="selectedItems"/> is null.</para>
        /// </exception>
        [SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification = "Supression is OK here")]
        public static List<KeyValuePair<object, object>> SelectedModelToViewModelMap(IEnumerable<IViewModel> selectedItems)
        {
            // Each pair maps the business model to its view model; a null selectedItems fails when
            // Select is called, and duplicate models are kept as separate pairs.
            return selectedItems.Select(selectedItem =>
                    new KeyValuePair
                        <object, object>(selectedItem.Model, selectedItem)).ToList();
        }
        #region INotifyDataErrorInfo

        /// <summary>
        /// Occurs when [errors changed].
        /// Used for validation 
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

        /// <summary>
        ///   <para>Gets the call back when validation errors are changed</para>
        /// </summary>
        /// <param name = "propertyName">
        ///   <para>Name of the property.</param>
        /// </para>
        public void OnErrorsChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed concurrently cannot turn the
            // field null between the check and the call.
            EventHandler<DataErrorsChangedEventArgs> handler = ErrorsChanged;
            if (handler != null)
            {
                handler(this, new DataErrorsChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        ///   <para>Gets any validation errors for the property.</para>
        /// </summary>
        /// <param name = "propertyName">
        ///   <para>Name of the property.</param>
        /// </para>
        /// <returns>
        ///   <para>Return the collection of errors that occurred.</para>
        /// </returns>
        public IEnumerable GetErrors(string propertyName)
        {
            List<string> errorsForName = null;

            // A null name returns null rather than entity-level errors, since only per-property
            // lists are stored.
            if (propertyName != null)
            {
                errors.TryGetValue(propertyName, out errorsForName);
            }

            // Null, not an empty sequence, when the property has no errors.
            return errorsForName;
        }

        /// <summary>
        ///   <para>Gets a value indicating if  this viewmodel has any errors.</para>
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance has errors; otherwise, <c>false</c>.
        /// </value>
        public bool HasErrors
        {
            get
            {
                // A key holding an empty or null list does not count as an error.
                return errors.Any(error => error.Value != null && error.Value.Count > 0);
            }
        }

        /// <summary>
        ///   <para>Removes the validation errors for the specified property, forcing a reevaluation of it's validation.</para>
        /// </summary>
        /// <param name = "propertyName">
        ///   <para>Name of the property.</param>
        /// </para>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        protected void RemoveValidationErrors([CallerMemberName] string propertyName = "")
        {
            // This runs outside lockObject, so it can race with ValidateObject on the shared list;
            // First throws if a result has no member names.
            validationResults.RemoveAll(item => item.MemberNames.First() == propertyName);

            List<string> removedErrors;

            // The event is raised only when an entry actually existed, so repeated clears stay
            // silent.
            if (errors.TryRemove(propertyName, out removedErrors))
            {
                OnErrorsChanged(propertyName);
            }
        }

        /// <summary>
        ///   <para>Determines whether [has errors] [the specified property name].</para>
        /// </summary>
        /// <param name = "propertyName">
        ///   <para>Name of the property.</param>
        /// </para>
        /// <returns>
        ///   <para><c>true</c> if [has errors] [the specified property name]; otherwise, <c>false</c>.</para>
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        protected bool CheckHasErrors([CallerMemberName] string propertyName = "")
        {
            // Presence of the key is the test; ValidateObject never adds a key without at least
            // one message.
            return errors.ContainsKey(propertyName);
        }

        /// <summary>
        ///   <para>Validates the object and creates any required validation results.</para>
        /// </summary>
        /// <param name = "commandResult">
        ///   <para>The command Result.</param>
        /// </para>
        /// <param name = "propertyName">
        ///   <para>Name of the property.</param>
        /// </para>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        protected void ValidateObject(Result commandResult, [CallerMemberName] string propertyName = "")
        {
            // A successful result clears the property's errors instead of recording anything.
            if (commandResult.IsSuccess)
            {
                RemoveValidationErrors(propertyName);
                return;
            }

            lock (lockObject)
            {
                {
                    // Only the latest failure per property is kept: the old result is replaced,
                    // not appended.
                    validationResults.RemoveAll(item => item.MemberNames.First() == propertyName);
                    validationResults.Add(new ValidationResult(commandResult.ReasonForFailure, new List<string> { propertyName }));

                    // Iterates over a snapshot so entries can be removed from the dictionary
                    // during the loop.
                    foreach (var error in errors.ToList())
                    {
                        // Drops errors for any property no longer named by a validation result,
                        // and tells the view each one cleared.
                        if (validationResults.All(validationResult =>
                                                  validationResult.MemberNames.All(
                                                      validationMember => validationMember != error.Key)))
                        {
                            List<string> removedErrors;
                            errors.TryRemove(error.Key, out removedErrors);
                            OnErrorsChanged(error.Key);
                        }
                    }

                    // Groups results by every member name, so a result naming two properties
                    // produces messages under both.
                    foreach (var item in (from result in validationResults 
                                          from member in result.MemberNames 
                                          group result by member 
                                          into resultGroup 
                                          select resultGroup))
                    {
                        var messages = (from result in item select result.ErrorMessage).ToList();

                        // The entry is removed and re-added rather than updated in place,
                        // replacing the whole message list.
                        if (errors.ContainsKey(item.Key))
                        {
                            List<string> removedErrors;
                            errors.TryRemove(item.Key, out removedErrors);
                        }

                        errors.TryAdd(item.Key, messages);

                        // Raised for every grouped property, even ones whose messages did not
                        // change.
                        OnErrorsChanged(item.Key);
                    }
                }
            }
        }

        // ConcurrentDictionary abstracts out the locks to implement a tread-safe dictionary
        readonly ConcurrentDictionary<string, List<string>> errors = new ConcurrentDictionary<string, List<string>>();
        /// <summary>
        /// Guards the non-thread-safe validationResults list together with the error map while they
        /// are rebuilt.
        /// </summary>
        readonly object lockObject = new object();
        readonly List<ValidationResult> validationResults = new List<ValidationResult>();
        #endregion
    }
}
