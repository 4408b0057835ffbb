using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.Commands;
using JaldeMex.ProcessExpert.ClientEssentials.Designs;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Design;
using JaldeMex.ProcessExpert.CommunicationRest.Json;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Utilities.WPF;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using System.Windows;
using System.Threading;
using System.Windows.Threading;
using System.Diagnostics.CodeAnalysis;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    using Application = System.Windows.Application;
    /// <summary>
    /// Represents a base class for all inspectors elements.
    /// </summary>
    /// <seealso cref="JaldeMex.ProcessExpert.TemplatizationWorkArea.Context.ViewModelBaseWithContext" />
    /// <seealso cref="IContextualHelpProvider" />
    public abstract class InspectorItemViewModel : ViewModelBaseWithContext, IContextualHelpProvider
    {
        /// <summary>
        /// The generic design
        /// </summary>
        private static readonly DesignObject GenericDesing = new DesignObject(null, new GraphicDesign { Name = "Unknow" });

        /// <summary>
        /// The current desing
        /// </summary>
        private DesignObject currentDesing;

        /// <summary>
        /// The object update triggers
        /// </summary>
        private IEnumerable<string> updateObjectTriggers;

        /// <summary>
        /// The inspector commands.
        /// </summary>
        private List<IContextMenuCommand> inspectorCommands;

        /// <summary>
        /// Gets the object update triggers.
        /// </summary>
        /// <value>
        /// The update object triggers.
        /// </value>
        protected virtual IEnumerable<string> UpdateObjectTriggers
        {
            get
            {
                // A new empty list each time; the result is cached per instance on first use, so
                // overrides must not depend on state that changes later.
                return new List<string>();
            }
        }

        /// <summary>
        /// Gets the header detail.
        /// </summary>
        /// <value>
        /// The header detail.
        /// </value>
        public virtual string HeaderDetail
        {
            get
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the current design associated with this inspector view model.
        /// </summary>
        /// <value>
        /// The design.
        /// </value>
        public DesignObject Design
        {
            get
            {
                // Without a design set, a shared generic design is shown, so Design never returns
                // null.
                return this.currentDesing ?? GenericDesing;
            }

            set
            {
                this.currentDesing = value;
            }
        }

        /// <summary>
        /// Gets the commands for this view model.
        /// </summary>
        /// <value>
        /// The commands.
        /// </value>
        [RaisePropertyChanged]
        public List<IContextMenuCommand> MenuCommands
        {
            get
            {
                return this.inspectorCommands;
            }

            private set
            {
                if (this.inspectorCommands != value)
                {
                    this.inspectorCommands = value;
                    this.RaiseViewModelPropertyChanged("MenuCommands");
                }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorItemViewModel" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="context">The context.</param>
        protected InspectorItemViewModel(object model, BaseTemplateEditorContext context)
            : base(model, context.ViewFrame)
        {
            // The model-less constructor skips this, leaving the generic design until UpdateDesign
            // is called.
            this.UpdateDesign();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InspectorItemViewModel"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        protected InspectorItemViewModel(BaseTemplateEditorContext context)
            : base(context.ViewFrame)
        {
        }

        /// <summary>
        /// Updates the object.
        /// </summary>
        public virtual void UpdateObject()
        {
            // The menu is rebuilt on the UI thread because MenuCommands is bound to the view.
            DispatchHelper.MarshalIfNeeded(Application.Current.Dispatcher, this.UpdateMenu);
        }

        /// <summary>
        /// Updates the menu for this view model.
        /// </summary>
        private void UpdateMenu()
        {
            // The old commands are cleaned before being replaced with an empty list, which then
            // serves as the token for this refresh.
            Helper.CleanCommands(this.MenuCommands);
            this.MenuCommands = new List<IContextMenuCommand>();

            // The hash code of the new list identifies this request, so a slower earlier refresh
            // cannot overwrite a newer one.
            System.Threading.ThreadPool.QueueUserWorkItem(UpdateCommands, this.MenuCommands.GetHashCode());
        }

        private void UpdateCommands(Object args)
        {
            IEnumerable<IContextMenuCommand> commands;
            try
            {
                if (this.Model == null)
                {
                    return;
                }

                // Fetching the commands is done on a pool thread; the result is applied back on
                // the UI thread.
                commands = this.Frame.DomainObjectService.GetCommandTriggersCommands(this.Model, this, null, CommandTriggers.ContextMenu, true);
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() =>
                {
                    if (this.Model != null)
                    {
                        // The list is replaced only if it is still the one this request created
                        // and the view model still has a model.
                        if (this.MenuCommands != null && this.MenuCommands.GetHashCode() == (Int32)args)
                        {
                            this.MenuCommands = commands.ToList();
                        }
                    }
                }));
            }
            catch (Exception)
            {
                ((BaseTemplateEditorContext)this.Context).Editor.OnInspectorException(this);
            }
        }

        /// <summary>
        /// Gets the object update triggers.
        /// </summary>
        /// <returns>A list of triggers.</returns>
        private IEnumerable<string> GetObjectUpdateTriggers()
        {
            // Evaluated once and cached, so UpdateObjectTriggers is read only on the first
            // property change.
            return this.updateObjectTriggers ?? (this.updateObjectTriggers = this.UpdateObjectTriggers);
        }

        /// <summary>
        /// Updates the design associated with this inspector view model.
        /// </summary>
        public void UpdateDesign()
        {
            this.OnUpdateDesign();
            this.RaiseViewModelPropertyChanged("Design");
        }

        /// <summary>
        /// Called when [update design].
        /// </summary>
        protected virtual void OnUpdateDesign()
        {
            this.Design = new DesignObject(this.Frame, this.Context.GetGraphicDesign(this.Model));
        }

        /// <summary>
        /// This method is a generic way for the cleaning the managed resources that uses the specific implementation.
        /// </summary>
        protected override void CleanUpmanagedResources()
        {
            this.Design = null;
            Helper.CleanCommands(this.MenuCommands);
            this.MenuCommands = null;

            base.CleanUpmanagedResources();
        }

        protected override void OnModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only property names listed as triggers rebuild the context menu.
            if (this.GetObjectUpdateTriggers().Contains(e.PropertyName))
            {
                this.UpdateObject();
            }

            base.OnModelPropertyChanged(sender, e);
        }

        /// <summary>
        /// Gets the help context that is associated with the specified <paramref name="item" /> at the expected level of detail (<paramref name="invokeContext" />).
        /// </summary>
        /// <param name="item">The model element that is the subject and context for which contextual help is sought.</param>
        /// <param name="invokeContext">The action the user is undertaking (that is, context for the help) and the level of detail expected.</param>
        /// <returns>
        /// A value of type <see cref="T:JaldeMex.ProcessExpert.ClientEssentials.UIFramework.HelpContext" /> that identifies how a specific help provider directs the help function to access the
        /// component with a specified help topic.
        /// </returns>
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            if (this.Context.Editor is InterfaceEditorViewModel)
            {
                // Inspectors inside the interface editor share one help topic; all other editors
                // use the properties pane topic.
                return new HelpContext("GT.InterfaceEditor", false, string.Empty);
            }

            return new HelpContext("GT.CE.PropertiesPane", false, string.Empty);
        }

        /// <summary>
        /// Determines whether this provider should handle the requested item at the desired level of help detail.
        /// </summary>
        /// <param name="item">The item that is the subject of the help query.  Typically, this will be the result of a service invocation.</param>
        /// <param name="invokeContext">Indicates the context of the query (for example, usually whether a quick tip or workspace help is expected).</param>
        /// <returns>
        ///   <value>
        ///     <c>true</c> if this provider can handle the request; otherwise, <c>false</c>.
        ///   </value>
        /// </returns>
        public virtual bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Only requests with no specific help item are handled here.
            return item.HelpItem == null;
        }
    }
}
