/*
 * Serves as the base for service rows in the project grid. It holds the project item and, during
 * construction, builds a property definition collection with Identifier and Description rows.
 * Derived view models append their own rows after this constructor finishes. A
 * ServicePropertiesViewModel is created lazily, the first time the row is expanded. Rename is
 * refused and delete is allowed. Contextual help claims any ServiceBaseViewModel, but the topic
 * itself is left to overrides.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Controls;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.ProjectWorkArea.Explorer;
using JaldeMex.ProcessExpert.Utilities;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace JaldeMex.ProcessExpert.Vjc.Client
{
    public class ServiceBaseViewModel : GridItemViewModelBase<ProjectTreeItemViewModel>, IContextualHelpProvider
    {
        private readonly ProjectItem projectItem;
        private PropertyDefinitionCollection properties;
        /// <summary>
        /// This stays null until the first expansion.
        /// </summary>
        private ServicePropertiesViewModel propertiesViewModel;

        [RaisePropertyChanged]
        public ServicePropertiesViewModel PropertiesViewModel
        {
            get { return propertiesViewModel; }
            set
            {
                // The change notification is raised only when the reference actually changes.
                if (propertiesViewModel != value)
                {
                    propertiesViewModel = value;
                    RaiseViewModelPropertyChanged("PropertiesViewModel");
                }
            }
        }

        private bool isExpanded = false;

        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (value != isExpanded)
                {
                    isExpanded = value;
                    // The properties view model is created on the first expansion only. Collapsing
                    // keeps it, and expanding again reuses it.
                    if (value && PropertiesViewModel == null)
                    {
                        PropertiesViewModel = new ServicePropertiesViewModel(this);
                        RaiseViewModelPropertyChanged("PropertiesViewModel");
                    }
                    RaiseViewModelPropertyChanged("IsExpanded");
                }
            }
        }

        public ServiceBaseViewModel(ProjectItem projectItem, ProjectTreeItemViewModel parent, IViewFrame viewFrame)
            : base(projectItem, parent, viewFrame)
        {
            this.projectItem = projectItem;
            // This runs inside the base constructor, before the derived constructor bodies, so the
            // rows built here must not depend on fields that a derived class sets.
            InitializeProperties();
        }

        #region Remove/Delete/Rename

        public override Tuple<bool, bool> CanRename()
        {
            // Both flags are false, so rename is refused.
            return new Tuple<bool, bool>(false, false);
        }

        public override DeleteConfirmationData CanDelete()
        {
            // Delete is always allowed and its option is always shown.
            return new DeleteConfirmationData { CanDelete = true, IsVisible = true };
        }

        public override string ConfirmationMessage()
        {
            // The message is filled in with DisplayTypeName, which derived classes override, for
            // example with the Port text resource.
            return String.Format(CultureInfo.CurrentUICulture, TextResources.DeleteConfirmationMessage, DisplayTypeName);
        }

        public override string ConfirmationTitle()
        {
            // The title is the item's Identifier, a colon, and then the localized delete action
            // text.
            return String.Format(CultureInfo.CurrentUICulture, "{0}: {1}", Identifier,
                TextResources.ActionDelete);
        }

        #endregion Remove/Delete/Rename

        #region Properties

        public string Description
        {
            get { return projectItem.Description; }
            set
            {
                // An unchanged value sends no command. The returned command is not observed
                // further, so no busy state or fault handling follows.
                if (projectItem.Description != value)
                {
                    var command = UpdateProperty(() => Description, CommandInvokingEnvironments.UI, value);
                }
            }
        }

        public PropertyDefinitionCollection Properties
        {
            get { return properties; }
            private set
            {
                // The collection is replaced only by InitializeProperties, and the change is
                // raised so that any bound grid picks up the new collection.
                properties = value;
                RaiseViewModelPropertyChanged(() => Properties);
            }
        }

        internal void OwnerOnClosing(object sender, CancellableEventArgs cancellableEventArgs)
        {
            // Copies the model's current identifier back onto this view model's Identifier when
            // the owner closes.
            Identifier = projectItem.Identifier;
        }

        private void InitializeProperties()
        {
            // A fresh collection starts with the General rows, and derived classes add their
            // groups after them.
            Properties = new PropertyDefinitionCollection();
            GetServiceBaseProperties();
        }

        public void GetServiceBaseProperties()
        {
            // Both rows bind by path to this view model, so an edit of Description goes through
            // its setter above.
            Properties.Add(new BasePropertyDefinition
            {
                Binding = new System.Windows.Data.Binding()
                {
                    Source = this,
                    Path = new PropertyPath("Identifier")
                }
                ,
                DisplayName = "Identifier",
                GroupName = "General"
            });
            Properties.Add(new BasePropertyDefinition
            {
                Binding = new System.Windows.Data.Binding()
                {
                    Source = this,
                    Path = new PropertyPath("Description")
                }
                ,
                DisplayName = "Description",
                GroupName = "General"
            });
        }
        #endregion
        public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // Returning null gives no help topic here, and derived classes override this to supply
            // one.
            return null;
        }

        public virtual bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
        {
            // This matches any ServiceBaseViewModel, including every derived service view model.
            return item.HelpItem is ServiceBaseViewModel;
        }
    }
}
