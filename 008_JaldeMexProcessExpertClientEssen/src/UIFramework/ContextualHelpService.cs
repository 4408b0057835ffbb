namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.IO;
    using System.Security.Permissions;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Input;
    using ModifierKeys = System.Windows.Input.ModifierKeys;
    using System.Windows.Media;
    using Input = System.Windows.Input;
    using JaldeMex.ProcessExpert.Branding;
    using Core.Commands;
    using Data;
    using FoundationEssentials.Commands;
    // using BaseLib.CommunicationContracts; (no such namespace; nothing of it is used)

    /// <summary>
    /// Service responsible for displaying context sensitive help machinery .
    /// </summary>
    public static class ContextualHelpService
    {
        /// <summary>
        /// Represents a delegate for handling contextual help conflicts
        /// </summary>
        /// <param name="items">help items conflicts list</param>
        /// <param name="templateType">template key</param>
        /// <param name="version">version applicable</param>
        /// <returns>Selected help item</returns>
        public delegate HelpItem ShowContextualHelpConflictWindow(List<HelpItem> items, string templateType, string version);

        /// <summary>
        /// Called when help conflics are found due to applying filter on the templates
        /// </summary>
        public static event ShowContextualHelpConflictWindow ContextualHelpConflictOccurred;

        /// <summary>
        /// Called when the help mode is started for the model viewer.
        /// </summary>
        public static event EventHandler ClientViewerContextualHelpStarted;

        /// <summary>
        /// Called when the help mode is started.
        /// </summary>
        public static event EventHandler ContextualHelpStarted;

        /// <summary>
        /// Called when the help mode is ended.
        /// </summary>
        public static event EventHandler ContextualHelpEnded;

        /// <summary>
        /// Represents a attached property which when True, means the element is a contextual help provider.
        /// The elements which return the contextual help messages must have this property set to true.
        /// </summary>
        public static readonly DependencyProperty IsContextualHelpProviderProperty =
            DependencyProperty.RegisterAttached(
                "IsContextualHelpProvider",
                typeof(bool),
                typeof(ContextualHelpService),
                new PropertyMetadata(false, new PropertyChangedCallback(RegisterForContextualHelp)));

        /// <summary>
        /// Represents a value indicating whether the contextual help mode is turned on.
        /// </summary>
        private static bool contextualHelpMode;

        /// <summary>
        /// Represents a value indicating whether the contextual help mode is turned on for the client viewer.
        /// </summary>
        private static bool clientcontextualHelpMode;

        #region Attached Property

        /// <summary>
        /// Sets and enables a contextual help provider on an element.<br></br>
        /// </summary>
        /// <param name="element"> Element on which represents a contextual help provider.</param>
        /// <param name="value"> Value of the property.</param>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Reviewed. Suppression is OK here as this must only be set by FrameContent.")]
        public static void SetIsContextualHelpProvider(UIElement element, bool value)
        {
            // Sets the attached property; a change to true adds the preview mouse and key handlers
            // through the property changed callback.
            element.SetValue(IsContextualHelpProviderProperty, value);
        }

        /// <summary>
        /// Gets the contextual help provider value.
        /// </summary>
        /// <param name="element">Element on which represents a contextual help provider.</param>
        /// <returns>Value of the attached property.</returns>
        [SuppressMessage("Microsoft.Design", "CA1011:ConsiderPassingBaseTypesAsParameters", Justification = "Reviewed. Suppression is OK here as this must only be set by FrameContent.")]
        public static bool GetIsContextualHelpProvider(UIElement element)
        {
            return (bool)element.GetValue(IsContextualHelpProviderProperty);
        }

        /// <summary>
        /// Callback, registers for contextual help events.
        /// </summary>
        /// <param name="dependencyObject">Source object for the register.</param>
        /// <param name="e">Event arguments of dependency property.</param>
        public static void RegisterForContextualHelp(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // The callback fires only when the value actually changes, so the same element is not
            // registered twice by setting true twice in a row.
            if ((bool)e.NewValue)
            {
                RegisterForContextualHelp(dependencyObject);
            }
            else
            {
                // Turning the property back to false leaves the handlers attached, so the element
                // keeps reacting to help events.
                UnRegisterForContextualHelp(dependencyObject);
            }
        }

        /// <summary>
        /// Remove registration to the contextual help.
        /// </summary>
        /// <param name="dependencyObject">Source object for registration removal.</param>
        private static void UnRegisterForContextualHelp(DependencyObject dependencyObject)
        {
            // no handlers are removed.
        }

        /// <summary>
        /// Registers to the contextual help.
        /// </summary>
        /// <param name="dependencyObject">The object of dependency.</param>
        private static void RegisterForContextualHelp(DependencyObject dependencyObject)
        {
            // Only UIElements can carry routed handlers; other dependency objects are ignored
            // without any error.
            var uIElement = dependencyObject as UIElement;
            if (uIElement != null)
            {
                // Preview events are used so the help click or key is seen before the element's
                // own handlers, and the handler can mark it handled.
                uIElement.AddHandler(Input.Mouse.PreviewMouseDownEvent, new RoutedEventHandler(HandleMouseDown));
                uIElement.AddHandler(Input.Keyboard.PreviewKeyDownEvent, new RoutedEventHandler(HandleKeyDown));
            }
        }
        #endregion

        #region Static properties
        /// <summary>
        /// Gets or sets a value that indicates whether the contextual help mode for client is turned on or not.<br />
        /// Set the value to <c>true</c> to turn on the help mode; otherwise, turn it off.
        /// </summary>
        public static bool ClientViewerContextualHelpMode
        {
            get
            {
                return ContextualHelpService.clientcontextualHelpMode;
            }

            set
            {
                // The field is stored before the event is raised so subscribers read the new
                // value; turning the mode off raises no event here.
                ContextualHelpService.clientcontextualHelpMode = value;

                // call notification event if the contextual help mode set to "on".
                if (value && ContextualHelpService.ClientViewerContextualHelpStarted != null)
                {
                    ContextualHelpService.ClientViewerContextualHelpStarted(null, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the contextual help mode is turned on or not.<br />
        /// Set the value to <c>true</c> to turn on the help mode; otherwise, turn it off.
        /// </summary>
        public static bool ContextualHelpMode
        {
            get
            {
                return ContextualHelpService.contextualHelpMode;
            }

            set
            {
                // Both the started and ended events fire on every assignment, even when the value
                // does not change.
                ContextualHelpService.contextualHelpMode = value;
                if (value)
                {
                    // call notification event if the contextual help mode set to "on".
                    if (ContextualHelpService.ContextualHelpStarted != null)
                    {
                        ContextualHelpService.ContextualHelpStarted(null, EventArgs.Empty);
                    }
                }
                else
                {
                    // call notification event if the contextual help mode set to "off".
                    if (ContextualHelpService.ContextualHelpEnded != null)
                    {
                        ContextualHelpService.ContextualHelpEnded(null, EventArgs.Empty);
                    }
                }
            }
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Internal method called when the event mouse down event is received.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="eventArgs">Event arguments.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Gerenric catch is required here")]
        private static void HandleMouseDown(object sender, RoutedEventArgs eventArgs)
        {
            // The cast holds because this handler is only registered for PreviewMouseDown, whose
            // arguments are always MouseButtonEventArgs.
            var args = (System.Windows.Input.MouseButtonEventArgs)eventArgs;

            try
            {
                if (ContextualHelpMode)
                {
                    // A right click leaves help mode without showing help and without marking the
                    // event handled, so the click still reaches the element.
                    if (args.ChangedButton == MouseButton.Right)
                    {
                        ContextualHelpMode = false;
                        Mouse.OverrideCursor = null;
                    }
                    else
                    {
                        IContextualHelpItem contextualItem = GetTarget<IContextualHelpItem>(eventArgs);
                        IContextualHelpProvider provider = GetTarget<IContextualHelpProvider>(eventArgs);

                        // Positions are taken relative to both the source and the original source,
                        // because the provider may hit test against either element.
                        MouseCoordinates mouseCoordinates = new MouseCoordinates
                        {
                            RelativePointToSource = args.GetPosition(args.Source as IInputElement),
                            RelativePointToOriginalSource = args.GetPosition(args.OriginalSource as IInputElement)
                        };

                        ShowHelp(eventArgs, contextualItem, mouseCoordinates, provider);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while finding or showing help leaves help mode and swallows the
                // click, so the click never reaches the element as a normal click.
                ContextualHelpMode = false;
                Mouse.OverrideCursor = null;
                args.Handled = true;
            }
        }

        /// <summary>
        /// Internal method called when the event key down event is received.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="eventArgs">Event arguments.</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Gerenric catch is required here")]
        private static void HandleKeyDown(object sender, RoutedEventArgs eventArgs)
        {
            var args = (Input.KeyEventArgs)eventArgs;

            try
            {
                // Escape only ends help mode; it does not show help.
                if (args.Key == Key.Escape && ContextualHelpMode)
                {
                    ContextualHelpMode = false;
                    Mouse.OverrideCursor = null;
                    args.Handled = true;
                }

                // Shift+F1 shows help even when help mode is off. Only Shift may be held, so
                // Ctrl+Shift+F1 does not count.
                if (args.Key == Key.F1 && Keyboard.Modifiers == ModifierKeys.Shift)
                {
                    IContextualHelpItem contextualItem = GetTarget<IContextualHelpItem>(args);

                    IContextualHelpProvider provider = GetTarget<IContextualHelpProvider>(args);

                    // A null mouse position is how ShowHelp knows the call came from the keyboard
                    // rather than the mouse.
                    ShowHelp(args, contextualItem, null, provider);
                }
            }
            catch (Exception)
            {
                // Gerenric catch is required here.
                ContextualHelpMode = false;
                Mouse.OverrideCursor = null;
                args.Handled = true;
            }
        }

        /// <summary>
        /// Show contextual help window.
        /// </summary>
        /// <param name="eventArgs">Initial event arguments.</param>
        /// <param name="contextualItem">Help Item found on the mouse pointer position.</param>
        /// <param name="mouseCoordinates">Mouse coordinater.</param>
        /// <param name="contextualProvider">Provider of the help.</param>
        private static void ShowHelp(RoutedEventArgs eventArgs, IContextualHelpItem contextualItem, MouseCoordinates mouseCoordinates, IContextualHelpProvider contextualProvider)
        {
            ContextualHelpData contextualHelpData = new ContextualHelpData(contextualItem, mouseCoordinates, eventArgs.OriginalSource, eventArgs.Source);

            // When no provider is found the default help is shown. When a provider exists but
            // refuses the request, the event stays unhandled and help mode stays on, so an outer
            // provider can still handle it.
            if (contextualProvider == null || contextualProvider.CanHandle(contextualHelpData, mouseCoordinates == null ? ContextualHelpInvokeContext.KeyEvent : ContextualHelpInvokeContext.MouseEvent))
            {
                if (contextualProvider != null)
                {
                    HelpContext context = contextualProvider.GetHelpContext(contextualHelpData, mouseCoordinates == null ? ContextualHelpInvokeContext.KeyEvent : ContextualHelpInvokeContext.MouseEvent);
                    if (context != null && context.HelpItems.Count > 0)
                    {
                        ShowHelp(context);
                    }
                    else
                    {
                        // else send notification to show by default in shell
                        // Passing null like a default case asking logic to show default help for selection context
                        SendNotification(context);
                    }
                }
                else
                {
                    // Passing null like a default case asking logic to show default help for selection context
                    SendNotification(null);
                }

                // Help mode is left, and the event marked handled, only after help was shown or a
                // notification was sent.
                ContextualHelpMode = false;
                Mouse.OverrideCursor = null;
                eventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Notification to show help in the ProcessExpert
        /// </summary>
        /// <param name="context">Help Context</param>
        private static void SendNotification(HelpContext context = null)
        {
            // Check if null then assign default ile path and pop error
            if (context == null)
            {
                // A null context means no provider answered, so the default help file is opened.
                ShowDefaultHelpFile();
                return;
            }

            // Check if error message exists then show error in banner
            if (!string.IsNullOrEmpty(context.ErrorMessage))
            {
                ShowNotificationError(context);
                return;
            }

            // Notify that no relevant help topic is available for the template, otherwise show default helpfile
            if (context.IsTemplate)
            {
                // For a template that has no topic, the user gets a notification instead of the
                // default file. The message reads, for example, "Relevant help topic not available
                // for Pump <2.1>".
                var service = new DomainObjectService("Global", "Global", Guid.Empty, string.Empty, CommandInvokingEnvironments.Server);
                NotifyCurrentClient notification = new NotifyCurrentClient();
                notification.Severity = context.TrailSeverity;
                notification.System = false;
                notification.Message = string.Format(CultureInfo.CurrentUICulture, "Relevant help topic not available for {0} <{1}>", context.HelpKey, context.Version);
                notification.IsToAll = false;
                service.ExecuteCommand(notification);
            }
            else
            {
                ShowDefaultHelpFile();
            }
        }

        /// <summary>
        /// Method to show error notification received from server
        /// </summary>
        /// <param name="context">Help Context</param>
        public static void ShowNotificationError(HelpContext context)
        {
            DomainObjectService errorservice = new DomainObjectService("Global", "Global", Guid.Empty, string.Empty, CommandInvokingEnvironments.Server);
            errorservice.ExecuteCommand(new NotifyCurrentClient { Severity = context.TrailSeverity, System = false, Message = context.ErrorMessage });
        }

        /// <summary>
        /// Method to show default help file in the machine
        /// </summary>
        public static void ShowDefaultHelpFile()
        {
           // Get the default help file
            string exactFilePath = BrandingResourceMapper.IsInstalledProductLite ? "LTGspg.chm" : "PEGspg.chm";
            // The path resolves to a "User Guides" folder next to the application directory, one
            // level up.
            string defaultFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\", "User Guides", exactFilePath);
            string defaultDocIdMapping = BrandingResourceMapper.IsInstalledProductLite ? "LTGspg_D-SE-0023078.htm" : "PEGspg_D-SE-0023078.htm";

            // Check if file exists
            if (File.Exists(defaultFilePath))
            {
                // Show the help by loading in help viewer
                ShowHelp(new HelpContext(string.Empty, TrailSeverity.Debug) { HelpItems = new List<HelpItem> { new HelpItem(defaultFilePath, defaultDocIdMapping, string.Empty) { FileType = "CHM" } } });
            }
            else
            { // Notification to user
                // When the file is missing, the user is told through an error notification sent
                // via the server instead of an exception.
                string msg = string.Format(CultureInfo.CurrentUICulture, "Help file '{0}' was not found. Help cannot be shown.", defaultFilePath);
                var service = new DomainObjectService("Global", "Global", Guid.Empty, string.Empty, CommandInvokingEnvironments.Server);
                service.ExecuteCommand(new NotifyCurrentClient { Severity = TrailSeverity.Error, System = false, Message = msg });
            }
        }

        /// <summary>
        /// The method shows the help assosiated with in the contextual help data.
        /// </summary>
        /// <param name="context">Context containing help items to show.</param>
        public static void ShowHelp(HelpContext context)
        {
            // pop notification if error message is not empty in help context
            if (context != null && !string.IsNullOrEmpty(context.ErrorMessage) && context.HelpItems.Count == 0)
            {
                ShowNotificationError(context);
                return;
            }

            // show default help file if there are no help items
            if (context != null && context.HelpItems.Count == 0)
            {
                // Added to show default help file
                ShowDefaultHelpFile();
                return;
            }

            // A null context does nothing at all, unlike SendNotification(null), which opens the
            // default file.
            if (context != null)
            {
                // Check for conflicts and show
                CheckConflict(context);
            }
        }

        /// <summary>
        /// Method to check for conflicts and show help accordingly
        /// </summary>
        /// <param name="context">Help Context</param>
        private static void CheckConflict(HelpContext context)
        {
            // Invoke conflict manager in View
            if (context.HelpItems.Count > 1 && context.IsTemplate)
            {
                // With several subscribers, only the last subscriber's returned item is used.
                if (ContextualHelpConflictOccurred != null)
                {
                    HelpItem selectdItem = ContextualHelpConflictOccurred(context.HelpItems, context.HelpKey, context.Version);
                    if (selectdItem != null)
                    {
                        ShowHelp(selectdItem);
                    }
                }
            }
            else
            {
                ShowHelp(context.HelpItems[0]);
            }
        }

        /// <summary>
        /// Show help accordingly for the selected file type
        /// </summary>
        /// <param name="selectdItem">selected help item</param>
        [PermissionSetAttribute(SecurityAction.Demand, Name = "FullTrust")]
        private static void ShowHelp(HelpItem selectdItem)
        {
            // The file type is matched case-insensitively, so "chm" and "CHM" are handled the same
            // way. An unknown type shows nothing. A null FileType throws.
            switch (selectdItem.FileType.ToUpper(CultureInfo.CurrentUICulture))
            {
                case "CHM":
                    // A temporary Control serves as the parent window that Help.ShowHelp requires;
                    // it is disposed as soon as the call returns.
                    Control controlHost = new Control();
                    Help.ShowHelp(controlHost, selectdItem.FilePath, selectdItem.MappingId);
                    controlHost.Dispose();
                    break;
                case "PDF":
                case "HTML":
                case "HTM":
                case "HTML5":
                    // The file opens in the program registered for its extension; the returned
                    // Process is disposed straight away, and the viewer stays open.
                    using (Process.Start(selectdItem.FilePath))
                    {
                        //// do nothing;
                    }

                    break;
                default:
                    //// do nothing;
                    break;
            }
        }

        /// <summary>
        /// The method returns the object of type specified in the parameter from the routed event data.
        /// </summary>
        /// <typeparam name="TResult">Represents the type to be returned as an output.</typeparam>
        /// <param name="eventArgs">Object of routed event data.</param>
        /// <returns>Found object.</returns>
        public static TResult GetTarget<TResult>(RoutedEventArgs eventArgs)
             where TResult : class
        {
            TResult target = default(TResult);
            var source = eventArgs.Source as FrameworkElement;
            var originalSource = eventArgs.OriginalSource as FrameworkElement;

            // get the data context of the original source or the source.  If not found, traverse back to find.
            if (originalSource != null)
            {
                // Search order: the original source element, then the source element, then their
                // DataContexts, then the visual parents of the source.
                target = (originalSource as TResult) ?? (source as TResult);

                if (target == null && source != null)
                {
                    target = (originalSource.DataContext as TResult) ?? (source.DataContext as TResult);
                }
            }
            else if (source != null)
            {
                // When the original source is not a FrameworkElement, the source element itself is
                // not checked; only its DataContext is.
                target = source.DataContext as TResult;
            }

            if (target == null)
            {
                target = GetVisualParentOfType<TResult>(source);
            }

            return target;
        }

        /// <summary>
        /// The method traverses back to find the matching criteria.
        /// </summary>
        /// <typeparam name="TResult">Type to be searched in the hierarchy.</typeparam>
        /// <param name="frameworkElement">Framework element list.</param>
        /// <returns>Framework element matching to the passed type.</returns>
        public static TResult GetVisualParentOfType<TResult>(DependencyObject frameworkElement)
              where TResult : class
        {
            TResult target = default(TResult);

            // The start element itself is skipped; the search begins at its parent. The walk stops
            // at the first parent that is not a FrameworkElement.
            var parentElement = VisualTreeHelper.GetParent(frameworkElement) as FrameworkElement;

            while (parentElement != null && target == null)
            {
                target = parentElement as TResult;
                if (target == null)
                {
                    // At each parent, the element is checked before its DataContext, so a matching
                    // element wins over a matching DataContext on the same level.
                    var context = parentElement.DataContext as TResult;
                    if (context != null)
                    {
                        target = context;
                    }
                    else
                    {
                        parentElement = VisualTreeHelper.GetParent(parentElement) as FrameworkElement;
                    }
                }
            }

            return target;
        }

        #endregion Private methods
    }
}
