namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context
{
    using Helper = JaldeMex.ProcessExpert.TemplatizationWorkArea.Helper;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using FoundationEssentials.Commands;
    using FoundationEssentials.DataContracts;
    using FoundationEssentials.FaultContracts;
    using FoundationEssentials.Queries;
    using Utilities.WPF;
    using Templatization.Commands;
    using Templatization;
    using ClientEssentials.Exceptions;
    using ClientEssentials.UIFramework;
    using ClientEssentials.UIFramework.Design;
    using ClientEssentials.UIFramework.Extensions;
    using ClientEssentials.UIFramework.Helpers;
    using ClientEssentials.UIFramework.MessageBox;
    using CommonResources.Resources;
    using Controls;
    using JaldeMex.ProcessExpert.Controls;
    using Data;
    using TemplatizationWorkArea.Resources.Base;
    using ViewModels;
    using ViewModels.ExternalReferences;
    using Commands = Templatization.Commands;
    using Queries = Templatization.Queries;

    /// <summary>
    /// Context for Templatization domain.
    /// </summary>
    [SuppressMessage("PESRules.PESStyleRules", "SE3000:MaxClassPublicMethods", Justification = "Reviewed. Suppression is OK here.")]
    public class TemplatizationContext : ClientEssentials.UIFramework.DefaultFrameContext
    {
        /// <summary>
        /// The global fault suppression
        /// </summary>
        public static readonly GlobalFaultSuppression GlobalFaultSuppression = new GlobalFaultSuppression();

        /// <summary>
        ///  Backing field for the SharedExtensions property
        /// </summary>
        private static List<IClientExtension> sharedExtensions;

        /// <summary>
        /// The Conflict Resolver Factory
        /// </summary>
        private ConflictResolverFactory conflictResolverFactory = null;

        /// <summary>
        /// Gets the global explorer.
        /// </summary>
        /// <value>
        /// The explorer.
        /// </value>
        public static TemplateExplorer Explorer { get; private set; }

        /// <summary>
        /// Gets the editor.
        /// </summary>
        /// <value>
        /// The editor.
        /// </value>
        public IContextualizedFrameContent Editor
        {
            get { return (IContextualizedFrameContent)this.ViewFrame?.Content; }
        }

        /// <summary>
        /// Gets a value indicating whether [send command].
        /// </summary>
        /// <value>
        /// <c>true</c> if [send command]; otherwise, <c>false</c>.
        /// </value>
        public bool SendCommand
        {
            get
            {
                return (this.Editor as BaseTemplateEditorViewModel)?.Graph?.Binder?.BaseGraph?.UserActionCompleted ?? true;
            }
        }

        /// <summary>
        /// Gets the Extension Manager.
        /// </summary>        
        public List<IClientExtension> Extensions { get; private set; }

        /// <summary>
        /// Gets the supported objects.
        /// </summary>
        /// <value>
        /// The supported objects.
        /// </value>
        public List<string> SupportedObjects { get; set; }

        /// <summary>
        /// Gets the Objects Limit.
        /// </summary>
        public List<ObjectLimit> ObjectsLimit { get; set; }

        public Feedback Feedbacks { get; private set; }

        protected internal CommandInvocation LastExpectedInvocation { get; protected set; }

        /// <summary>
        /// A property to know if the object is Disposed or not
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return (this.Editor == null);
            }
        }


        /// <summary>
        /// Gets all extensions from clients.
        /// </summary>
        /// <remarks>
        /// This can be costy the first time the bahavior is called or before referenes are loaded.
        /// </remarks>
        /// <value></value>
        public static List<IClientExtension> SharedExtensions
        {
            get
            {
                return TemplatizationContext.sharedExtensions ?? (TemplatizationContext.sharedExtensions = new List<IClientExtension>()
                                                                   .Union(ClientContext.Instance.Host.AppExtension.GetExtensions(e => e.Stage == "Templatization" && e.FrameContentType == typeof(ClientEssentials.UIFramework.Design.GraphicDesign)))
                                                                   .Union(ClientContext.Instance.Host.AppExtension.GetExtensions(e => e.Stage == "Templatization" && e.FrameContentType == typeof(ExternalReferencesViewModel)))
                                                                   .Union(ClientContext.Instance.Host.AppExtension.GetExtensions(e => e.Stage == "Templatization" && e.FrameContentType == typeof(ConflictResolver))).ToList());
            }
        }

        /// <summary>
        /// used to cache the property values of the target
        /// </summary>
        private List<Commands.Generic.TargetPropertyInfo> propertyValuesCache = new List<Commands.Generic.TargetPropertyInfo>();

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplatizationContext" /> class.
        /// </summary>
        /// <param name=" viewFrame"></param>
        public TemplatizationContext(IViewFrame viewFrame): base(viewFrame)
        {            
        }

        public void Initialize()
        {
            this.Extensions = this.ViewFrame.Content.ExtensionManager.GetExtensions();
            this.Feedbacks = new Feedback(this);
            this.conflictResolverFactory = new ConflictResolverFactory(this);
        }

        /// <summary>
        /// Executes the specified command with feedback handling.
        /// </summary>
        /// <param name="feedbackHandler">The feedback handler.</param>
        /// <param name="command">The command.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        public void ExecuteWithFeedback(IFeedbackHandler feedbackHandler, CommandInfo command, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            this.Execute(command, feedbackHandler, callback, parameters);
        }

        public void ExecuteWithFeedback(IFeedbackHandler feedbackHandler, CommandInfo command)
        {
            this.ExecuteWithFeedback(feedbackHandler, command, null, null);
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        public void Execute(CommandInfo command, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            this.Execute(command, null, callback, parameters);
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        public void Execute(CommandInfo command)
        {
            this.Execute(command, null, null, null);
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="feedbackHandler">The feedback handler.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        private void Execute(CommandInfo command, IFeedbackHandler feedbackHandler, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            ((dynamic)command).Aggregate = ((dynamic)command).Aggregate ?? this.Aggregate as Data.Entity;

            // Commands that expose a Target are checked against the obsolete objects reported by
            // the last expected-objects invocation. Such a command is dropped before it reaches
            // the domain service, so no callback runs and no cursor change happens for it.
            PropertyInfo targetProperty = command.GetType().GetProperty("Target");
            if (targetProperty != null && this.IsObsoleteObject(targetProperty.GetValue(command)))
            {
                return;
            }

            // The command is sent first and the handlers are attached afterwards, so every
            // subscription below goes onto an invocation that is already running.
            var invocation = this.ViewFrame.DomainObjectService.ExecuteCommand(command);

            if (feedbackHandler != null)
            {
                // The feedback handler sees the command's feedback stream, and only when a handler
                // was passed in; the plain Execute overloads pass null.
                invocation.Subscribe(feedbackHandler.ProcessCommandFeedback);
            }

            // The busy cursor is set on the UI dispatcher and only on an STA thread, because
            // Mouse.OverrideCursor needs the WPF UI thread. OnCommandExecuted clears it again when
            // the invocation completes.
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
                                               {
                                                   if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                                                   {
                                                       Mouse.OverrideCursor = Cursors.AppStarting;
                                                   }
                                               });

            // The cursor reset is registered for completion, so it runs whether the command
            // succeeds or faults.
            invocation.OnInvocationCompleted(this.OnCommandExecuted);

            invocation.ProceedWith(
                x =>
                {
                    // On success the validation state of a ContextualizedCommandHandler found
                    // among the parameters is updated before the caller's callback runs, so the
                    // callback sees the property already purged or validated.
                    TemplatizationContext.CheckErrorManagement(invocation, parameters);

                    if (callback != null)
                    {
                        callback(invocation, parameters);
                    }
                });

            invocation.HandleFaults(
                x =>
                {
                    // The fault path runs the same error management as the success path, so a
                    // property bound through a ContextualizedCommandHandler gets its failure
                    // reason either way.
                    TemplatizationContext.CheckErrorManagement(invocation, parameters);

                    if (invocation.Result != null)
                    {
                        var concurrentUsageFault = invocation.Result.Fault as ConcurrentUsageFault;
                        if (concurrentUsageFault != null)
                        {
                            // A concurrent-usage fault is shown only when the caller passed a
                            // GlobalFaultSuppression that is not yet marked Handled. Without such
                            // an entry in the parameters nothing is shown here.
                            GlobalFaultSuppression handler = parameters != null ? parameters.OfType<GlobalFaultSuppression>().FirstOrDefault() : null;

                            if (handler != null && !handler.Handled)
                            {
                                ClientExceptionHandler.ShowConcurrentUsageFault(concurrentUsageFault);
                            }
                        }
                    }
                    // The callback is invoked on both success and fault, so callbacks must inspect
                    // invocation.Result rather than assume success.
                    if (callback != null)
                    {
                        callback(invocation, parameters);
                    }
                }, TemplatizationContext.CheckGlobalFaultHandeling(parameters));
        }

        /// <summary>
        /// This is the counterpart of the cursor override in Execute. It resets the cursor to null
        /// on the UI thread, for success and fault alike.
        /// </summary>
        private void OnCommandExecuted()
        {
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, () =>
                {
                    if (Thread.CurrentThread.GetApartmentState() == ApartmentState.STA)
                    {
                        Mouse.OverrideCursor = null;
                    }
                });
        }

        /// <summary>
        /// Executes the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="forceInitialization">if set to <c>true</c> [force initialization].</param>
        public void Execute(CommandInfo command, bool forceInitialization)
        {
            // The command is re-initialized only on request, before it is sent; otherwise whatever
            // state the command already holds is sent as it is.
            if (forceInitialization)
            {
                command.Initialize();
            }

            this.Execute(command);
        }

        /// <summary>
        /// Updates the property.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        public void UpdateProperty(Data.Entity target, string property, object value, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            // The target entity is used as the aggregate. When it is null, Execute falls back to
            // the context's aggregate.
            var update = new Commands.Generic.UpdateProperty
                {
                    Aggregate = target, 
                    Property = property, 
                    Value = value
                };

            this.Execute(update, callback, parameters);
        }

        /// <summary>
        /// Updates the property.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        public void UpdateProperty(Data.Entity target, string property, object value)
        {
            this.UpdateProperty(target, property, value, null, null);
        }

        /// <summary>
        /// Updates the property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        public void UpdateProperty(string property, object value, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            // With no target, the update applies to the context's aggregate through the fallback
            // in Execute.
            this.UpdateProperty(null, property, value, callback, parameters);
        }

        /// <summary>
        /// Updates the property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        public void UpdateProperty(string property, object value)
        {
            this.UpdateProperty(property, value, null, null);
        }

        /// <summary>
        /// Updates the element property.
        /// </summary>
        /// <param name="aggregate">Related aggregate for this command operation</param>
        /// <param name="element">The element.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here, as we need more than 5 parameters.")]
        public void UpdateElementProperty(Data.Entity aggregate, Data.Entity element, string property, object value, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            var update = new Commands.Generic.UpdateElementProperty
                {
                    Aggregate = aggregate,
                    Element = element, 
                    Property = property, 
                    Value = value
                };

            this.Execute(update, callback, parameters);
        }

        /// <summary>
        /// Updates the default value property.
        /// </summary>
        /// <param name="aggregate">The aggregate</param>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here, as we need more than 5 parameters.")]
        public void UpdateDefaultValueProperty(Data.Entity aggregate, Data.Entity element, object value, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            // The property name is fixed to "DefaultValue", so callers only supply the value.
            var update = new Commands.Generic.UpdateDefaultValueProperty
            {
                Aggregate = aggregate,
                Element = element,
                Property = "DefaultValue",
                Value = value
            };

            this.Execute(update, callback, parameters);
        }

        /// <summary>
        /// Updates the default value property.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="value">The value.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        public void UpdateDefaultValueProperty(Data.Entity element, object value, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            // Passing a null aggregate lets Execute substitute the context's aggregate.
            this.UpdateDefaultValueProperty(null, element, value, callback, parameters);
        }

        /// <summary>
        /// Updates the element property.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        public void UpdateElementProperty(Data.Entity element, string property, object value, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            // Passing a null aggregate lets Execute substitute the context's aggregate.
            this.UpdateElementProperty(null, element, property, value, callback, parameters);
        }

        /// <summary>
        /// Updates the element property.
        /// </summary>
        /// <param name="aggregate">Related aggregate form this comamnd operation</param>
        /// <param name="element">The element.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        public void UpdateElementProperty(Data.Entity aggregate, Data.Entity element, string property, object value)
        {
            this.UpdateElementProperty(aggregate, element, property, value, null, null);
        }

        public void UpdateElementProperty(Data.Entity element, string property, object value)
        {
            this.UpdateElementProperty(null, element, property, value);
        }

        /// <summary>
        /// Updates the member property.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="member">The member.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        /// <param name="aggregate">Related aggregate form this command operation</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here, as we need more than 5 parameters.")]
        public void UpdateMemberProperty(Element element, Templatization.Member member, string property, object value, Data.Entity aggregate, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            var update = new Commands.Generic.UpdateMemberProperty
            {                                        
                Element = element, 
                Member = member, 
                Property = property, 
                Value = value,
                Aggregate = aggregate
            };

            this.Execute(update, callback, parameters);
        }

        public void UpdateMemberProperty(Element element, Templatization.Member member, string property, object value)
        {
            // Aggregate, callback and parameters are all null here. The aggregate falls back in
            // Execute, and a null parameters array is tolerated by the error-management checks.
            this.UpdateMemberProperty(element, member, property, value, null, null, null);
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        public void SetProperty(object sender, string property, object value, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            // While a graph user action is still in progress (SendCommand is false), property
            // changes are queued instead of sent. When no editor graph is present, SendCommand is
            // true and values go straight out.
            if (this.SendCommand)
            {
                // If anything was queued while the action was running, the new value is appended
                // and the whole queue is sent as one SetProperties batch, in the order it was
                // queued. The queue is emptied by GetPropertyValues.
                if (this.propertyValuesCache.Count > 0)
                {
                    this.CachePropertyValue(sender, property, value);
                    List<Commands.Generic.TargetPropertyInfo> propertyValues = this.GetPropertyValues();
                    // The Targets list is aligned one-to-one with the property values, so a target
                    // appears once for each queued change. For example, two queued changes on
                    // shape A plus one on B give the targets [A, A, B].
                    List<object> targets = propertyValues.Select(p => p.Target).ToList();
                    Commands.Generic.SetProperties update = new Commands.Generic.SetProperties { Targets = targets, PropertyValues = propertyValues };
                    this.Execute(update, callback, parameters);
                }
                else
                {
                    var update = new Commands.Generic.SetProperty
                        {
                            Target = sender, 
                            Property = property, 
                            Value = value
                        };

                    // This is the common path: nothing is queued, so a single SetProperty is sent.
                    this.Execute(update, callback, parameters);
                }
            }
            else
            {
                //In case of cutting shape use-case it is required to delay SetProperty command until corresponding AddShape command is processed
                //otherwise changes cannot be applied because shape does not exists yet.
                //Every shapesetproperty sent as (property,value) we need to cache it and send in one shot
                this.CachePropertyValue(sender, property, value);
            }
        }

        /// <summary>
        /// Sets the position property.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="value">The value.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        public void SetPositionProperty(object sender, object value, Action<CommandInvocation, object[]> callback = null, params object[] parameters)
        {
            // Same queuing rule as SetProperty, but the property name is fixed to "Position" and
            // the batch uses the position-specific command types.
            if (this.SendCommand)
            {
                if (this.propertyValuesCache.Count > 0)
                {
                    // The new position is queued behind any earlier queued changes, so the batch
                    // keeps the order in which the changes happened.
                    this.CachePropertyValue(sender, "Position", value);
                    List<Commands.Generic.TargetPropertyInfo> propertyValues = this.GetPropertyValues();
                    // The Targets list is aligned one-to-one with the property values, as in
                    // SetProperty.
                    List<object> targets = propertyValues.Select(p => p.Target).ToList();
                    Commands.Generic.SetPositionProperties update = new Commands.Generic.SetPositionProperties { Targets = targets, PropertyValues = propertyValues };
                    this.Execute(update, callback, parameters);
                }
                else
                {
                    var update = new Commands.Generic.SetPositionProperty
                    {
                        Target = sender,
                        Property = "Position",
                        Value = value
                    };
                    this.Execute(update, callback, parameters);
                }
            }
            else
            {
                //In case of cutting shape use-case it is required to delay SetProperty command until corresponding AddShape command is processed
                //otherwise changes cannot be applied because shape does not exists yet.
                //Every shapesetproperty sent as (property,value) we need to cache it and send in one shot
                this.CachePropertyValue(sender, "Position", value);
            }
        }

        /// <summary>
        /// cache the property values of a traget
        /// </summary>
        /// <param name="target"></param>
        /// <param name="property"></param>
        /// <param name="value"></param>
        private void CachePropertyValue(object target, string property, object value)
        {
            // Entries are only appended, never merged: repeated changes to the same target and
            // property are all kept and sent in order.
            var propertyValueItem = new Commands.Generic.TargetPropertyInfo { Target = target, Property = property, Value = value };
            this.propertyValuesCache.Add(propertyValueItem);
        }

        /// <summary>
        /// get all cached property values
        /// </summary>
        /// <returns></returns>
        private List<Commands.Generic.TargetPropertyInfo> GetPropertyValues()
        {
            // This takes a snapshot of the queue and then clears it. After this call a new batch
            // starts empty, and the next SetProperty takes the single-command path unless the
            // graph is busy again.
            List<Commands.Generic.TargetPropertyInfo> propertyValues = new List<Commands.Generic.TargetPropertyInfo>();

            foreach (Commands.Generic.TargetPropertyInfo propertyValueItem in this.propertyValuesCache)
            {
                propertyValues.Add(propertyValueItem);
            }

            this.propertyValuesCache.Clear();

            return propertyValues;
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="value">The value.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        public void SetFormatProperty(object sender, object value, Action<CommandInvocation, object[]> callback = null, params object[] parameters)
        {
            var update = new Commands.Generic.SetFormatProperty
                {
                    Target = sender,
                    Property = "Format",
                    Value = value
                };

            this.Execute(update, callback, parameters);
        }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        public void SetProperty(object sender, string property, object value)
        {
            this.SetProperty(sender, property, value, null, null);
        }

        /// <summary>
        /// Gets the command handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="dialogHandler">if set to <c>true</c> [dialog handler].</param>
        /// <param name="property">The property.</param>
        /// <returns></returns>
        internal static ContextualizedCommandHandler GetCommandHandler(IContextualizedObjectWithValidation sender, bool dialogHandler = false, [CallerMemberName]string property = "")
        {
            // The CallerMemberName attribute makes the calling property's name the validated
            // property, so this must be called from within the property it guards.
            return new ContextualizedCommandHandler(sender, property) { DialogHandler = dialogHandler };
        }

        /// <summary>
        /// Checks the default error management.
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="parameters">The parameters.</param>
        private static void CheckErrorManagement(ServiceInvocation invocation, params object[] parameters)
        {
            // Only the first ContextualizedCommandHandler in the parameters is used. With a null
            // parameters array or no handler, nothing is done.
            ContextualizedCommandHandler handler = parameters != null ? parameters.OfType<ContextualizedCommandHandler>().FirstOrDefault() : null;
            if (handler != null)
            {
                TemplatizationContext.DefaultFaultHandler(invocation, handler);
            }
        }

        private static bool CheckGlobalFaultHandeling(params object[] parameters)
        {
            // A null parameters array counts as "no global fault suppression".
            return parameters != null && parameters.OfType<GlobalFaultSuppression>().Any();
        }

        /// <summary>
        /// Defaults the handler.
        /// </summary>
        /// <param name="invocation">The invocation.</param>
        /// <param name="sender">The sender.</param>
        private static void DefaultFaultHandler(ServiceInvocation invocation, ContextualizedCommandHandler sender)
        {
            // A handler without a property name or a target is ignored, so no validation or error
            // dialog happens for it.
            if (string.IsNullOrEmpty(sender.Property) || sender.Target == null)
            {
                return;
            }

            Result result = invocation.Result;
            // Dialog handlers show failures in an error message box and never purge validation.
            // Inline handlers clear the property's error on success and otherwise store the result
            // as its validation error.
            if (sender.DialogHandler)
            {
                if (result != null && !result.IsSuccess)
                {
                    TemplatizationContext.Error((IViewModel)sender.Target, "Error", result.ReasonForFailure, null);
                }
            }
            else
            {
                if (result != null && result.IsSuccess)
                {
                    // On success, earlier validation errors for this property are purged and
                    // validation is skipped.
                    sender.Target.Purge(sender.Property);
                    return;
                }
                // This is reached for a failed result and also for a null result, so Validate may
                // receive null.
                sender.Target.Validate(invocation.Result, sender.Property);
            }
        }

        /// <summary>
        /// Executes with fault handler.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="action">The action.</param>
        /// <param name="property">The property.</param>
        internal static void ExecuteWithFaultHandler(IContextualizedObjectWithValidation sender, Action action, [CallerMemberName]string property = "")
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                // Any exception from the action becomes a failed validation result that carries
                // the exception message on the calling property; the exception is not rethrown.
                sender.Validate(new Result { IsSuccess = false, ReasonForFailure = exception.Message }, property);
            }
        }

        /// <summary>
        /// Sets the global explorer.
        /// </summary>
        /// <param name="explorer">The explorer.</param>
        internal static void SetGlobalExplorer(TemplateExplorer explorer)
        {
            TemplatizationContext.Explorer = explorer;
        }

        public void Navigate(Templatization.Reference reference)
        {
            // Inside a group editor the editor itself is the explorer; otherwise the globally
            // registered explorer is used, which may be null if none was set.
            TemplateExplorer explorer = this.Aggregate is Group ? (TemplateExplorer)this.Editor : Explorer;

            if (explorer != null)
            {
                // The explorer's frame is activated only when it is not the current editor, so the
                // user ends up looking at the explorer that runs the search.
                if (!explorer.Equals(this.Editor))
                {
                    explorer.Frame.Activate();
                }

                explorer.Context.Search(reference);
            }
            else
            {
                // When no explorer exists, a new one is opened at the workspace's first work area
                // and given the reference to show.
                InitializeExplorer(this.ViewFrame.RootWorkspace, null, reference);
            }
        }

        public static void InitializeExplorer(IWorkspace workspace, Group group, Templatization.Reference arg)
        {
            InitializeExplorer(workspace.FirstOrDefaultWorkArea, group, arg);
        }

        public static void InitializeExplorer(IWorkArea workArea, Group group, Templatization.Reference arg)
        {
            // Helper.OpenFrame receives the group together with a factory for the explorer, so the
            // TemplateExplorer is built through the factory and not here.
            Helper.OpenFrame(
                workArea,
                typeof(TemplateExplorer),
                group,
                () => new TemplateExplorer(group, arg),
                TextResources.LabelTemplateExplorer,
                "Library");
        }

        public virtual void Usages(BaseTemplate sender)
        {
            // When the sender is the aggregate itself, the tool opens on it as owner and element
            // to show; otherwise the aggregate is the owner and the sender is the element to
            // show.
            if (sender.Equals(this.Aggregate))
            {
                this.Usages(sender, sender);
            }
            else
            {
                this.Usages(this.Aggregate as BaseTemplate, sender);
            }
        }

        /// <summary>
        /// Usageses the specified owner.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="sender">The sender.</param>
        public void Usages(BaseTemplate owner, BaseTemplate sender)
        {
            // An existing usages tool in the editor is reused. A new pinned one is created only
            // when the editor has none.
            object selected = this.GetTool(typeof(FindUsagesViewModel)) ??
                                new FindUsagesViewModel(owner, this.ViewFrame) { IsPinned = true };

            FindUsagesViewModel tool = (FindUsagesViewModel)selected;
            tool.NavigateTo(sender);

            // A null sender still updates the tool's navigation but does not select or open the
            // tool.
            if (sender == null)
            {
                return;
            }

            this.Editor.SelectOrOpenTool(tool);
        }

        public virtual void ExternalReferences(BaseTemplate sender)
        {
            // Same owner and sender split as in Usages.
            if (sender.Equals(this.Aggregate))
            {
                this.ExternalReferences(sender, sender);
            }
            else
            {
                this.ExternalReferences(this.Aggregate as BaseTemplate, sender);
            }
        }

        /// <summary>
        /// Shows the External References tool for a BaseTemplate.
        /// </summary>
        /// <param name="owner">The aggregate of the selected element.</param>
        /// <param name="sender">A collection of other elements that will be shown in the External References tool.</param>
        public void ExternalReferences(BaseTemplate owner, BaseTemplate sender)
        {
            // An existing external references tool is reused if one is present; otherwise a new
            // pinned one is created for the owner.
            object selected = this.GetTool(typeof(ExternalReferencesViewModel)) ??
                                new ExternalReferencesViewModel(owner, this.ViewFrame) { IsPinned = true };

            ExternalReferencesViewModel tool = (ExternalReferencesViewModel)selected;

            tool.NavigateTo(sender);

            // With a null sender the tool is navigated but not brought to the front.
            if (sender == null)
            {
                return;
            }

            this.Editor.SelectOrOpenTool(tool);
        }

        /// <summary>
        /// Taxonomys the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public virtual void Taxonomy(BaseTemplate sender)
        {
            // Same owner and sender split as in Usages.
            if (sender.Equals(this.Aggregate))
            {
                this.Taxonomy(sender, null);
            }
            else
            {
                this.Taxonomy(this.Aggregate as BaseTemplate, sender);
            }
        }

        /// <summary>
        /// Taxonomies the specified sender.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="sender">The sender.</param>
        public void Taxonomy(BaseTemplate owner, BaseTemplate sender)
        {
            object selected = this.GetTool(typeof(TaxonomyExplorerViewModel)) ??
                               new TaxonomyExplorerViewModel(owner, this.ViewFrame) { IsPinned = true };

            TaxonomyExplorerViewModel tool = (TaxonomyExplorerViewModel)selected;

            // Unlike Usages and ExternalReferences, the taxonomy tool is always selected or
            // opened, and navigation happens only when a sender is given.
            this.Editor.SelectOrOpenTool(tool);

            if (sender == null)
            {
                return;
            }

            tool.NavigateTo(sender);
        }

        /// <summary>
        /// Searches the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public virtual void Search(Data.Entity sender)
        {
        }

        /// <summary>
        /// A node picked in a location pane: with bringIntoView, the editor finds and selects it as a
        /// search does.
        /// </summary>
        public void Preselect(Node node, bool bringIntoView)
        {
            if (bringIntoView)
            {
                this.Search(node);
            }
        }

        /// <summary>
        /// Asks the server for the repository's root again, off the calling thread; the task ends when
        /// it has come back.
        /// </summary>
        public System.Threading.Tasks.Task RefreshRepository()
        {
            return System.Threading.Tasks.Task.Factory.StartNew(() => this.SyncQuery<Root>(new Queries.GetRoot()));
        }

        /// <summary>
        /// Cleans the search value.
        /// </summary>
        public void CleanSearch()
        {
            this.Editor.SearchTool.SearchValue = string.Empty;
        }

        /// <summary>
        /// Shows the dialog for importing templates
        /// </summary>
        /// <param name="target"></param>
        private void ShowImportDialog(Group target)
        {
            // A null group means there is nothing to import into; no dialog is shown.
            if (target == null)
            {
                return;
            }

            ModalDialogWithFeedback importDialog = new ModalDialogWithFeedback
            {
                CommandHeader = TextResources.Import,
                AssociatedTargets = new List<object> { target }
            };

            ImportViewModel viewModel = new ImportViewModel(target, this.ViewFrame, importDialog);
            // If the view model reports an error while it is being built, it is disposed and the
            // dialog is never shown.
            if (viewModel.ErrorState)
            {
                viewModel.Dispose();
                return;
            }

            importDialog.Content = importDialog.DataContext = viewModel;
            this.ShowDialogBlockingAll(importDialog);
        }

        /// <summary>
        /// Imports Templates
        /// </summary>
        /// <param name="target"></param>
        public void Import(Group target)
        {
            // Import and export first ask the domain service whether an offline password check
            // applies. The parameters carry the target and a flag, false for import, which
            // OnPasswordValidated reads back as e[0] and e[1].
            this.ValidateOfflinePassword(this.OnPasswordValidated, target, false);
        }

        /// <summary>
        /// Exports the selected templates
        /// </summary>
        public void Export()
        {
            this.Export(null);
        }

        /// <summary>
        /// Exports the selected templates
        /// </summary>
        public void Export(List<object> targets)
        {
            // A null target list means the export is not limited to a selection; the flag true
            // marks this as export.
            this.ValidateOfflinePassword(this.OnPasswordValidated, targets, true);            
        }

        private void ValidateOfflinePassword(Action<CommandInvocation, object[]> callback, params object[] e)
        {            
            CanVerifyTemplateOfflinePassword verifyCommand = new CanVerifyTemplateOfflinePassword();
            // The verify command goes through the general Execute, so OnPasswordValidated runs on
            // success and also on fault.
            this.Execute(verifyCommand, callback, e);
        }

        private void OnPasswordValidated(CommandInvocation invocation, object[] e)
        {
            // This assumes the result is a ResultObject<object>. On a fault with another result
            // type, result is null and no dialog is shown.
            ResultObject<object> result = invocation.Result as ResultObject<object>;
            if (result == null)
            {
                return;
            }

            bool showNextDialog = false;
            if (Convert.ToBoolean(result.Result))
            {
                // When a password is required, the next dialog opens only if the password prompt
                // returns OK.
                if (Helper.VerifyTemplateOfflineSecurityPassword(e[0], this.ViewFrame, "Global Templates") == MessageBoxResult.OK)
                {
                    showNextDialog = true;
                }
            }
            else
            {
                //Verify and show the specified error message
                if (e != null && e.Any())
                {
                    // Import passes a Group here. Export passes a list, so the Root cast is null
                    // and the export continues without the password-not-set check.
                    Root target = e[0] as Root;
                    // When offline security is enforced on the root but no access phrase hash is
                    // stored, an error is shown and the import is blocked.
                    if (target != null && target.EnforceOfflineSecurity && string.IsNullOrWhiteSpace(target.AccessPhraseHash))
                    {
                        this.Error(this.ViewFrame.ViewTitle, TemplatizationWorkArea.Resources.Base.Strings.PasswordNotSetError, this.ViewFrame.IconResourceKey);
                    }
                    else { showNextDialog = true; }
                }
                else
                {
                    showNextDialog = true;
                }
            }

            if (showNextDialog)
            {
                // e[1] is the export flag set by Import or Export, so e always holds exactly the
                // two entries added there.
                if ((bool)e[1])
                {
                    List<object> targets = (List<object>)e[0];
                    this.ShowExportDialog(targets);
                }
                else
                {
                    this.ShowImportDialog((Group)e[0]);
                }
            }
        }

        /// <summary>
        /// Shows the dialog for exporting templates
        /// </summary>
        /// <param name="targets"></param>
        private void ShowExportDialog(List<object> targets)
        {
            ModalDialogWithFeedback exportDialog = new ModalDialogWithFeedback
            {
                CommandHeader = TextResources.Export,
                AssociatedTargets = targets
            };

            // A null target list switches the dialog title to the library explorer label.
            if (targets == null)
            {
                exportDialog.Title = TextResources.LabelLibraryExplorer;
            }

            // Only Data.Entity items are passed on to the export; any other objects in the list
            // are dropped.
            ExportViewModel viewModel = new ExportViewModel(
                targets == null ? null : targets.OfType<Data.Entity>().ToList(),
                this.ViewFrame,
                exportDialog);
            // The view model may refuse to open; in that case it is disposed and no dialog
            // appears.
            if (viewModel.ErrorState)
            {
                viewModel.Dispose();
                return;
            }

            exportDialog.Content = exportDialog.DataContext = viewModel;
            this.ShowDialogBlockingAll(exportDialog);
        }

        /// <summary>
        /// Purges the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public void Purge(Group sender)
        {
            ModalDialogWithFeedback purgeDialog = new ModalDialogWithFeedback
            {
                CommandHeader = TemplatizationWorkArea.Resources.Base.Strings.LxPurge,
                AssociatedTargets = new List<object> { sender }
            };

            PurgeViewModel viewModel = new PurgeViewModel(new List<Data.Entity> { sender }, this.ViewFrame, purgeDialog);
            // As with import and export, a view model that is in an error state is disposed and
            // the dialog is skipped.
            if (viewModel.ErrorState)
            {
                viewModel.Dispose();
                return;
            }

            purgeDialog.Content = purgeDialog.DataContext = viewModel;
            this.ShowDialogBlockingAll(purgeDialog);
        }

        /// <summary>
        /// Settings for the template root.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="parentViewModel">The parent view model.</param>
        public void Settings(Group sender, GraphGroup parentViewModel)
        {
            TemplatizationWorkArea.Resources.Views.GlobalSettingsDialog settingsDialog = new TemplatizationWorkArea.Resources.Views.GlobalSettingsDialog();

            GlobalSettingsDialogViewModel viewModel = new GlobalSettingsDialogViewModel(new List<Data.Entity> { sender },
                                                                                                                                  this.ViewFrame,
                                                                                                                                  parentViewModel
                                                                                                                                 );
            settingsDialog.DataContext = viewModel;

            // The format string is built from two resources joined with ": ", then filled with
            // "GTE" and the settings label as arguments {0} and {1}.
            settingsDialog.Title = string.Format(
                                                    CultureInfo.InvariantCulture,
                                                    TemplatizationWorkArea.Resources.Base.Strings.GlobalTemplateSettings 
                                                    + ": " + TemplatizationWorkArea.Resources.Base.Strings.Settings, "GTE", TemplatizationWorkArea.Resources.Base.Strings.Settings);
            // The icon is looked up under the settings view model's frame id, not this context's
            // frame.
            settingsDialog.IconPath = (UIElement)FrameViewRegistrationService.GetResource(viewModel.FrameId, "IxLibraryxMainBar");
            ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(this.ViewFrame, settingsDialog, false);
        }

        /// <summary>
        /// Creates a new template root;
        /// </summary>
        /// <param name="feedback">feedback delegate used by a creation method</param>
        public void CreateNewTemplate(Action<BaseTemplate> feedback)
        {
            ModalDialogWithFeedback newDialog = new ModalDialogWithFeedback
            {
                Width = 730d,
                Height = 656d,
                MaximizeButtonVisibility = System.Windows.Visibility.Collapsed,
                CommandHeader = TextResources.LabelLibraryExplorer
            };

            NewTemplateViewModel viewModel = new NewTemplateViewModel(feedback, this.ViewFrame, newDialog);
            newDialog.Content = newDialog.DataContext = viewModel;
            // This shows a dialog that blocks only the owner frame, with no result callback, so
            // the caller learns the outcome only through the feedback delegate.
            this.ShowDialog(newDialog, null, null);
        }

        /// <summary>
        /// Gets a tool instance (not creating before, just where it is!)
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public ClientEssentials.UIFramework.Extensions.IGraphicalTool GetTool(Type type)
        {
            // No editor means no tools, so null is returned; tools are never created here.
            if (type == null || this.Editor == null)
            {
                return null;
            }

            return this.Editor
                         .GetToolsInstance()
                         .Collection.FirstOrDefault(t => t.GetType() == type || t.GetType().IsSubclassOf(type));
        }


        /// <summary>
        /// Queries the specified query info.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="queryInfo">The query info.</param>
        /// <param name="callback">The callback.</param>
        /// <param name="parameters">The parameters.</param>
        public void Query<T>(QueryInfo queryInfo, Action<T, object[]> callback, params object[] parameters) where T : class
        {
            QueryInvocation invocation = this.ViewFrame.DomainObjectService.ExecuteQuery(queryInfo);
            // Without a callback the query is still sent, but its result is ignored.
            if (callback == null)
            {
                return;
            }

            invocation.ProceedWith(
                x => callback((invocation.Result as ResultObject<T>).Result, parameters));

            // On a fault the callback still runs; it gets default(T), which is null here, when
            // there is no result. A result of another type makes the cast null and throws.
            invocation.HandleFaults(
                x => callback(invocation.Result != null ? (invocation.Result as ResultObject<T>).Result : default(T), parameters));
        }

        /// <summary>
        /// Synchronous call of the specified query.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="query">The query.</param>
        /// <returns></returns>
        public T SyncQuery<T>(QueryInfo query) where T : class
        {
            // This reads the result straight away. It relies on the invocation having a Result
            // once ExecuteQuery returns, and yields null when it does not or when the type does
            // not match.
            var result = ((ServiceInvocation)this.ViewFrame.DomainObjectService.ExecuteQuery(query)).Result;

            return result != null ? (result as ResultObject<T>)?.Result : default(T);
        }

        /// <summary>
        /// Executes the specified query without a callback.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="queryInfo">The query info.</param>
        public void Query<T>(QueryInfo queryInfo) where T : class
        {
            this.Query<T>(queryInfo, null, null);
        }

        internal bool IsObsoleteObject(object sender)
        {
            bool isObsoleteObject = false;
            // Only the latest expected-objects invocation counts. Before any such invocation
            // exists, nothing is obsolete.
            if (this.LastExpectedInvocation == null)
            {
                isObsoleteObject = false;
            }
            else
            {
                ResultObject<Commands.Generic.ExpectedObjectsResult> r = ((ServiceInvocation)this.LastExpectedInvocation).Result as ResultObject<Commands.Generic.ExpectedObjectsResult>;

                // A result of a different type counts as "not obsolete". The check assumes that
                // when a result of the right type is present, its ObsoleteObjects list is
                // non-null.
                isObsoleteObject = r != null && r.Result.ObsoleteObjects.Contains(sender);
            }

            return isObsoleteObject;
        }

        /// <summary>
        /// Show a message in a dialog window.
        /// </summary>
        /// <param name="messageBoxText">A string containing the text for the message box.</param>
        /// <param name="dialog">MessageDialog</param>
        /// <param name="button">One of the System.Windows.MessageBoxButton values that specifies which buttons to display in the message box. The default value is OK.</param>
        /// <param name="icon">One of the System.Windows.MessageBoxImage values that specifies the icon to display in the message box. The default value is None.</param>
        /// <param name="defaultResult">One of the System.Windows.MessageBoxResult values that specifies the default result of the message box. The default value is OK.</param>
        /// <param name="detail">The detail message displayed in the expander.</param>
        /// <returns>Returns the result of user selection in the message box.</returns>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here, as we need more than 5 parameters.")]
        public MessageBoxResult ShowMessageBlockingAll(string messageBoxText, MessageDialog dialog, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK, object detail = null)
        {
            // The dialog header is configured from this context before the service reads
            // dialog.Title and dialog.IconKey.
            Helper.CofigureHeaderDialog(this, dialog);

            return ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(this.ViewFrame, messageBoxText, dialog.Title, dialog.IconKey, button, icon, defaultResult, detail, this.GetAllResources(), false);
        }

        /// <summary>
        /// Show a message in a dialog window.
        /// </summary>
        /// <param name="messageBoxText">A string containing the text for the message box.</param>
        /// <param name="detailMessage">The detail message.</param>
        /// <param name="dialog">MessageDialog</param>
        /// <param name="button">One of the System.Windows.MessageBoxButton values that specifies which buttons to display in the message box. The default value is OK.</param>
        /// <param name="icon">One of the System.Windows.MessageBoxImage values that specifies the icon to display in the message box. The default value is None.</param>
        /// <param name="defaultResult">One of the System.Windows.MessageBoxResult values that specifies the default result of the message box. The default value is OK.</param>
        /// <returns>Returns the result of user selection in the message box.</returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "Reviewed. Suppression is OK here.")]
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here.Want windows like message box API")]
        public MessageBoxResult ShowDetailedMessageBlockingAll(string messageBoxText, string detailMessage, MessageDialog dialog, MessageBoxButton button = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Asterisk, MessageBoxResult defaultResult = MessageBoxResult.OK)
        {
            Helper.CofigureHeaderDialog(this, dialog);

            return ClientContext.Instance.Host.MessageService.ShowDetailedMessageBlockingAll(this.ViewFrame, messageBoxText, detailMessage, dialog.Title, dialog.IconKey, button, icon, defaultResult);
        }

        /// <summary>
        /// Displays a message box that has a message and that returns a result.
        /// </summary>
        /// <param name="messageDialogParameter">Message dialog parameter.</param>
        /// <param name="detail">The detail message to show in the Expander.</param>
        /// <param name="width">Width of the modal window. NaN if we want to maximize it.</param>
        /// <param name="height">Height of the modal window. NaN if we want to maximize it.</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here, as we need more than 5 parameters.")]
        public void ShowMessage(MessageDialogParameter messageDialogParameter, object detail, double width, double height)
        {
            // The message is marshalled synchronously onto the UI dispatcher, so it can be called
            // from worker threads; the caller waits until it has been handed to the message
            // service.
            Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    var dialog = messageDialogParameter.Dialog;
                    Helper.CofigureHeaderDialog(this, dialog);

                    ClientContext.Instance.Host.MessageService.ShowMessageBlockingOnlyOwnerFrame(this.ViewFrame,
                                                                                                             messageDialogParameter.Text,
                                                                                                             dialog.Title,
                                                                                                             dialog.IconKey,
                                                                                                             messageDialogParameter.Button,
                                                                                                             messageDialogParameter.Icon,
                                                                                                             messageDialogParameter.Result,
                                                                                                             messageDialogParameter.Callback,
                                                                                                             detail,
                                                                                                             width,
                                                                                                             height
                                                                                                             );
                }));
        }

        /// <summary>
        /// Displays a message box that has a message and that returns a result.
        /// </summary>
        /// <param name="messageBoxText">A string containing the text for the message box.</param>
        /// <param name="dialog">MessageDialog</param>
        /// <param name="button">One of the System.Windows.MessageBoxButton values that specifies which buttons to display in the message box. The default value is OK.</param>
        /// <param name="icon">One of the System.Windows.MessageBoxImage values that specifies the icon to display in the message box. The default value is None.</param>
        /// <param name="defaultResult">One of the System.Windows.MessageBoxResult values that specifies the default result of the message box. The default value is OK.</param>
        /// <param name="callback">callback function.</param>
        /// <param name="detail">The detail message to show in the Expander.</param>
        [SuppressMessage("PESRules.PESStyleRules", "SE4000:MaxMethodParameters", Justification = "Reviewed. Suppression is OK here, as we need more than 5 parameters.")]
        public void ShowMessage(string messageBoxText, MessageDialog dialog, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult, Action<MessageBoxResult> callback, object detail)
        {
            MessageDialogParameter parameter = new MessageDialogParameter()
            {
                Button = button,
                Callback = callback,
                Dialog = dialog,
                Icon = icon,
                Result = defaultResult,
                Text = messageBoxText
            };

            // NaN width and height ask the message service for a maximized window, as the
            // documented width and height parameters say.
            this.ShowMessage(parameter, detail, double.NaN, double.NaN);
        }

        /// <summary>
        /// Displays a message box that has a message and that returns a result.
        /// </summary>
        /// <param name="messageBoxText">A string containing the text for the message box.</param>
        /// <param name="dialog">MessageDialog</param>
        /// <param name="button">One of the System.Windows.MessageBoxButton values that specifies which buttons to display in the message box. The default value is OK.</param>
        /// <param name="icon">One of the System.Windows.MessageBoxImage values that specifies the icon to display in the message box. The default value is None.</param>
        /// <param name="defaultResult">One of the System.Windows.MessageBoxResult values that specifies the default result of the message box. The default value is OK.</param>
        public void ShowMessage(string messageBoxText, MessageDialog dialog, MessageBoxButton button, MessageBoxImage icon, MessageBoxResult defaultResult)
        {
            this.ShowMessage(messageBoxText, dialog, button, icon, defaultResult, null, null);
        }

        /// <summary>
        /// Show a modal dialog
        /// </summary>
        /// <param name="viewModel">ViewModel invoking the Dialog</param>
        /// <param name="dialog">The dialog</param>
        /// <returns>The Dialog result</returns>
        public MessageBoxResult ShowDialogBlockingAll(IViewModel viewModel, ICommonDialog dialog)
        {
            Helper.CofigureHeaderDialog(this, dialog);
            return ViewModelMessageServiceHelper.ShowDialogBlockingAll(viewModel, dialog);
        }

        /// <summary>
        /// Show a modal dialog
        /// </summary>
        /// <param name="dialog">The dialog</param>
        /// <returns>The Dialog result</returns>
        public MessageBoxResult ShowDialogBlockingAll(ICommonDialog dialog)
        {
            Helper.CofigureHeaderDialog(this, dialog);
            return ClientContext.Instance.Host.MessageService.ShowDialogBlockingAll(this.ViewFrame, dialog, this.GetAllResources(), false, false);
        }

        /// <summary>
        /// Shows the specified modal dialog.
        /// </summary>
        /// <param name="dialog">The specific modal dialog.</param>
        public void ShowDialogBlockingOnlyOwnerFrame(ICommonDialog dialog)
        {
            Helper.CofigureHeaderDialog(this, dialog);
            ClientContext.Instance.Host.MessageService.ShowDialogBlockingOnlyOwnerFrame(this.ViewFrame, dialog);
        }

        /// <summary>
        /// Show a modal dialog that you need to provide its viewmodel.
        /// </summary>
        /// <param name="dialog">The dialog instance.</param>
        /// <param name="dialogViewModel">The viewmodel of the dialog.</param>
        public MessageBoxResult ShowDialog(ModalDialogWithFeedback dialog, object dialogViewModel)
        {
            dialog.Content = dialog.DataContext = dialogViewModel;
            return this.ShowDialogBlockingAll(dialog);
        }

        /// <summary>
        /// Shows a modal dialog blocking only the owner frame.
        /// </summary>
        /// <param name="dialog">The dialog instance.</param>
        /// <param name="callback">The callback invoked with the dialog result.</param>
        /// <param name="parameters">The parameters passed to the callback.</param>
        public void ShowDialog(ICommonDialog dialog, Action<MessageBoxResult, object[]> callback = null, params object[] parameters)
        {
            DispatchHelper.MarshalIfNeeded(
                                           System.Windows.Threading.Dispatcher.CurrentDispatcher,
                                           () =>
                                           {
                                               // The frame cannot be closed while the dialog is
                                               // open. Closing is allowed again in the result
                                               // callback, before the caller's callback runs.
                                               this.ViewFrame.IsClosable = false;
                                               Helper.CofigureHeaderDialog(this, dialog);

                                               ClientContext.Instance.Host.MessageService.ShowDialogBlockingOnlyOwnerFrame(
                                                                                                                           this.ViewFrame,
                                                                                                                           dialog,
                                                                                                                           result =>
                                                                                                                               {
                                                                                                                                   this.ViewFrame.IsClosable = true;

                                                                                                                                   if (callback != null)
                                                                                                                                   {
                                                                                                                                       callback(result, parameters);
                                                                                                                                   }
                                                                                                                               });
                                           });
        }

        /// <summary>
        /// Shows an error.
        /// </summary>
        /// <param name="viewModel">The view model.</param>
        /// <param name="title">The title.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="iconResource">The icon resource.</param>
        public static void Error(ClientEssentials.UIFramework.IViewModel viewModel, string title, string errorMessage, string iconResource = null)
        {
            ViewModelMessageServiceHelper.ShowMessageBlockingAll(
                viewModel,
                errorMessage,
                title,
                iconResource,
                MessageBoxButton.OK,
                MessageBoxImage.Error,
                MessageBoxResult.OK);
        }

        /// <summary>
        /// Shows an error.
        /// </summary>
        /// <param name="title">The title.</param>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="iconResource">The icon resource.</param>
        public void Error(string title, string errorMessage, string iconResource = null)
        {
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                this.ViewFrame,
                errorMessage,
                title,
                iconResource,
                MessageBoxButton.OK,
                MessageBoxImage.Error,
                MessageBoxResult.OK);
        }

        /// <summary>
        /// Show an information message
        /// </summary>
        /// <param name="title">Title of the dialog</param>
        /// <param name="errorMessage">The information message</param>
        /// <param name="iconResource">The icon of the dialog</param>
        public void Info(string title, string errorMessage, string iconResource)
        {
            ClientContext.Instance.Host.MessageService.ShowMessageBlockingAll(
                this.ViewFrame,
                errorMessage,
                title,
                iconResource,
                MessageBoxButton.OK,
                MessageBoxImage.Asterisk,
                MessageBoxResult.OK);
        }

        /// <summary>
        /// Try to resolve a fault.
        /// </summary>
        /// <param name="sender">Property that failed</param>
        /// <param name="exception">Fault to analyze</param>
        /// <param name="invoke">Callback to invoke</param>
        public void TryToResolveException(object sender, object exception, Action<MessageBoxResult, object> invoke)
        {
            ConflictResolver resolver = this.conflictResolverFactory.GetConflictResolver(exception, invoke);
            if (resolver != null)
            {
                resolver.Target = sender;
                try
                {
                    resolver.Handle();
                }
                catch (Exception)
                {
                    // A resolver that throws is treated as the user answering No, so the caller is
                    // always answered once.
                    invoke(MessageBoxResult.No, null);
                }
            }
            else if (invoke != null)
            {
                invoke(MessageBoxResult.No, null);
            }
        }

        /// <summary>
        /// Gets the graphic design.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns></returns>
        public ClientEssentials.UIFramework.Design.GraphicDesign GetGraphicDesign(Type type)
        {
            return this.ViewFrame.Content.Graphics.GetGraphicDesign(type);
        }

        /// <summary>
        /// Gets the graphic design.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <returns></returns>
        public ClientEssentials.UIFramework.Design.GraphicDesign GetGraphicDesign(object sender)
        {
            return this.ViewFrame.Content.Graphics.GetGraphicDesign(sender);
        }

        /// <summary>
        /// Gets the graphic design.
        /// </summary>
        /// <param name="fullName">The full name.</param>
        /// <returns></returns>
        public ClientEssentials.UIFramework.Design.GraphicDesign GetGraphicDesign(string fullName)
        {
            return this.ViewFrame.Content.Graphics.GetGraphicDesign(fullName);
        }

        /// <summary>
        /// Gets the resource.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="resourceKey">The resource key.</param>
        /// <returns></returns>
        public T GetResource<T>(string resourceKey)
        {
            return (T)FrameViewRegistrationService.GetResource(this.ViewFrame.FrameId, resourceKey);
        }

        /// <summary>
        /// Gets all resources.
        /// </summary>
        /// <returns></returns>
        public ResourceDictionary GetAllResources()
        {
            return FrameViewRegistrationService.GetResources(this.ViewFrame.FrameId);
        }

        /// <summary>
        /// Gets the providers.
        /// </summary>
        /// <param name="contentType">Type of the content.</param>
        /// <param name="objectContext">The object context.</param>
        /// <returns></returns>
        public List<IViewModelProvider> GetProviders(Type contentType, string objectContext)
        {
            return this.Extensions.OfType<IViewModelProvider>().Where(e => e.Metadata.FrameContentType == contentType
                                                                                && e.Metadata.Context == objectContext).ToList();
        }

        /// <summary>
        /// Returns a value indicating whether the object can perform copy.
        /// </summary>
        /// <returns>
        /// True if the object can copy, false otherwise
        /// </returns>
        public virtual bool CanCopy()
        {
            return true;
        }

        /// <summary>
        /// Returns a value indicating whether the clipboard data is valid for paste.
        /// </summary>
        /// <param name="sender">The object where the data will be pasted</param>
        /// <param name="data">The data on the clipboard</param>
        /// <returns>True if the clipboard data is valid for paste, False otherwise.</returns>
        protected virtual bool IsCopiedDataValid(object sender, string data)
        {
            bool isCopiedDataValid = true;
            // The clipboard text is accepted only if it names the CopyResult type and parses as
            // XML. The resolver is disabled so that loading it cannot fetch external entities.
            if (!data.Contains(typeof(Queries.CopyResult).FullName))
            {
                //not our format
                isCopiedDataValid = false;
            }
            else
            {
                // Check if Valid XML
                try
                {
                    System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
                    xmlDoc.XmlResolver = null;
                    xmlDoc.LoadXml(data);
                }
                catch (Exception)
                {
                    //xml not valid
                    isCopiedDataValid = false;
                }
            }

            return isCopiedDataValid;
        }

        /// <summary>
        /// Cuts the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public virtual void Cut(IEnumerable<object> sender)
        {
        }

        /// <summary>
        /// Copies the specified sender.
        /// </summary>
        /// <param name="sender">The sender.</param>
        public virtual void Copy(List<object> sender)
        {
            var query = new Queries.Copy()
            {
                Aggregate = (Data.Entity)this.Aggregate,
                AllTargets = sender.ToList()
            };
            
            // The copy result text is placed on the clipboard when the query returns; a fault
            // without result text leaves the clipboard as it was.
            this.Query<string>(query, CopyResult);
        }

        protected static void CopyResult(string data, params object[] parameters)
        {
            if (data != null)
            {
                Clipboard.SetText(data);
            }
        }

        /// <summary>
        /// Returns a value indicating whether the clipboard data can be paste in the object.
        /// </summary>
        /// <returns>
        /// True if the clipboard data can be paste in the object, False otherwise.
        /// </returns>
        public virtual bool CanPaste()
        {
            return this.CanPaste(null);
        }

        /// <summary>
        /// Returns a value indicating whether the clipboard data can be paste in the object.
        /// </summary>
        /// <param name="sender">The target element where with the data will be pasted</param>
        /// <returns>
        /// True if the clipboard data can be paste in the object, False otherwise.
        /// </returns>
        public virtual bool CanPaste(object sender)
        {
            Template template = this.Aggregate as Template;
            string clipboardData = Clipboard.GetText();
            bool canPaste = true;

            if (template != null)
            {
                // A template that already has an Equipment element refuses clipboard text
                // containing "Equipment_1". The element is matched by its short type name.
                var equipment = template.Elements.ToList().FirstOrDefault(e => e.GetType().Name == "Equipment");
                if ((equipment != null) && clipboardData.Contains("Equipment_1"))
                {
                    canPaste = false;
                }
                else
                {
                    canPaste = !string.IsNullOrWhiteSpace(clipboardData) && this.IsCopiedDataValid(sender, clipboardData);
                }
            }
            else
            {
                canPaste = !string.IsNullOrWhiteSpace(clipboardData) && this.IsCopiedDataValid(sender, clipboardData);
            }


            return canPaste;
        }

        /// <summary>
        /// Pastes the specified
        /// </summary>
        public virtual void Paste()
        {
            this.Paste(null);
        }

        /// <summary>
        /// Adds the specified sender into the aggregate.
        /// </summary>
        public virtual void Paste(object target, Action<CommandInvocation, object[]> callback, params object[] parameters)
        {
            // This uses the parameterless CanPaste, so the target is not passed to the validity
            // check.
            if (!this.CanPaste())
            {
                return;
            }

            IFeedbackHandler feedbackHandler = target as IFeedbackHandler;

            var add = new Commands.Generic.Paste
            {
                Aggregate = (Data.Entity)((IViewModel)target)?.Model ?? (Data.Entity)this.Aggregate,
                Data = Clipboard.GetText()
            };
            this.ExecuteWithFeedback(feedbackHandler, add, callback, parameters);
        }

        /// <summary>
        /// Adds the specified sender into the aggregate.
        /// </summary>
        public virtual void Paste(object target)
        {
            this.Paste(target, null, null);
        }

        /// <summary>
        /// Cleans up managed resources.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            // Feedbacks is released before the base cleanup runs.
            this.Feedbacks = null;
            base.CleanUpmanagedResources();
        }

        public bool IsTemplateObjectLimitExceeded(string templateType, int instanceCount)
        {
            Template template = Aggregate as Template;
            bool isTemplateMaxLimitExceeded = false;
            if (template != null && !string.IsNullOrEmpty(templateType))
            {
                // Limits are matched by template type name, and elements by their full type name
                // against the same value. The check fails when the existing count plus the new
                // instances exceeds the limit, for example 3 existing + 2 new > 4.
                var objLimits = this.ObjectsLimit.FindAll(objLimit => objLimit.Template == templateType);
                objLimits?.ForEach(objLimit =>
                {
                    var objs = template.Elements.ToList().FindAll(e => e.GetType().FullName == objLimit.Template);
                    if (objs != null && objs.Count + instanceCount > objLimit.Count)
                    {
                        isTemplateMaxLimitExceeded = true;
                    }
                });
            }

            return isTemplateMaxLimitExceeded;
        }
    }
}
