// Namespaces the templatization work area (part 028) names in using directives without using any of
// their types yet; each holds a marker so that the using directives resolve.

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Properties
{
    /// <summary>
    /// C# reports an error for a using directive whose namespace contains no type, so each
    /// namespace here gets one empty class; the class needs no members to satisfy the directive,
    /// and adding any would make it more than a marker.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.ViewModels
{
    /// <summary>
    /// Every block below has the same shape, and the shared class name is never ambiguous because
    /// each class is qualified by its own namespace.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.ElementsViewModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.ToolPresentation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Actions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.AuxillaryViews
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Comparers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components.ElementToolbar
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components.IgParsing
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Components.Visitors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls.Cursors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls.VisualDesign
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Controls.YFiles
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Drawings.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.GraphModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Helpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Managers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Messages
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.BreadCrumb
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Views.Templatizer
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Dialog
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Source.ViewModels.Editor.Toolbox
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.SubHelpService.SubModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CanvasViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CategoryItems
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Comparers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.CompositeEditors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts.Templatization
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Errors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.FacetEditors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.PartNavigator
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.Properties.PinDef
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.Properties.VariableDef.Binding
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Inspector.RepositoryNavigator
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.TreeViewModelCreators
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Xaml
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.AdaptedFramework.CommandDefinition.CommandCategories
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.AdaptedFramework.CommandDefinition.CommandInfos
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Base.Branding
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Base.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Branding.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Objects
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Core.Unity
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CanvasFoundation.GraphStructure
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Application.Customize
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Base
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Branding
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Commands.Window
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.CommonService
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Controls.RadControlBase
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.DataModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Designs
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Framework.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Presentation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Presentation.FacetedEditor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Repository
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Repository.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Tools.Validation.Rules
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Behaviors.GraphBinding
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.ClientNotification
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.CommandDefinition.CommandExecutionContexts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.GraphEditor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.GraphEditor.Design.Contracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.LocalizationResources
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Logging
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.MessageBox.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Messaging
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.TreeViewHelpers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UIFramework.WorkspaceFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.UiFramework
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Utilities.Copy
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Utilities.StandardQueries
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.Workspaces.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ClientEssentials.WorkspacesUIFramework.ViewModels.WorkspaceContent
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommandDefinition.CommandInfos
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommandDefinition.CommandServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Common
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Common.CommandInformation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Common.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommonResources.Controls.DragEndPort
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommonResources.ObjectModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommonResources.Repository.Commands.Components
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommonResources.Resources.Images
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommonResources.StringResourcesManager
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Communication
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Communication.Contracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Communication.DataSerialization
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Communication.Messaging.Request
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Communication.Messaging.Response
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Communication.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CommunicationRest.Json
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.ComponentModel
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Components
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Configuration
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Contract.Utils
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Contracts.Managed
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Bindings
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.DomainObject
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Information
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Information.References
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Storage
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Support
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Types
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Core.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.CoreServices.UIService
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Common.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Containers
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Contract.Identifier
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Contract.ModelElements
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.Contracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Data.EventArgs
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.ApplicationDataIO
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Architecture
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Collections
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Collections.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Core.DomainObjectService.Contracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Core.Mef
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Data.Geometry
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.DataContracts.Flags
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.DomainServices
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.EventInformation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Framework.Enums
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Framework.Modeling
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Framework.Modeling.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Framework.Modeling.Mapping
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Framework.Tree.Components
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Framework.Tree.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Framework.Tree.Model
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Iterators
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Model.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Model.TypeSystem.Operations.Definitions.Data
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Properties
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationEssentials.UIFramework.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.FoundationUtils.Utilities.CachingBase.Contracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.GraphExplorerControl.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Identity.BaseElements
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Messaging
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Presentation.Contract.Input
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Repository.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Repository.Contracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Repository.WorkArea.Utils
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.RepositoryWorkArea.Source
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.RepositoryWorkArea.View
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Browser
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.ClientOnly
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Contract
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Contract.AdditionalConfiguration
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Contract.Managed
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Contract.Resources
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Dialogs.EditSlot
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Dialogs.FunctionLayout
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Dialogs.Generic
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Dialogs.Rename
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Factories
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Helpers.Type
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Rules
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Services
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Templates
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.TemplatizationGraph.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Templatization.Validation
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Context.Settings
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Contracts
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Dialogs
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Editors.FacetEditor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Editors.InterfaceEditor
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Entities
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Events
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Factories
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.P_IDWA
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Properties
{
    internal static class NamespaceMarker
    {
    }
}




namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Search
{
    internal static class NamespaceMarker
    {
    }
}



namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Views
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Views.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.Views.RulesTable
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.UI
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.UtilLib.Context
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.UtilLib.Interfaces.External
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Algorithms
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Attributes
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Commands
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.CustomCollections
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Customize
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Directory
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.IO
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.MVVM.InteractionManagement
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Specs
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.Tree
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.View.Interfaces
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Utilities.WPF.Behaviors
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.WorkspaceElementMetaDataExplorer.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Workspaces.Extensions
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Workspaces.Utilities
{
    internal static class NamespaceMarker
    {
    }
}

namespace JaldeMex.ProcessExpert.Workspaces.ViewModels
{
    internal static class NamespaceMarker
    {
    }
}

namespace Templatization.Contract
{
    /// <summary>
    /// This namespace is top-level rather than under JaldeMex.ProcessExpert, so it is a different
    /// namespace from JaldeMex.ProcessExpert.Templatization.Contract, which has its own marker
    /// above.
    /// </summary>
    internal static class NamespaceMarker
    {
    }
}
