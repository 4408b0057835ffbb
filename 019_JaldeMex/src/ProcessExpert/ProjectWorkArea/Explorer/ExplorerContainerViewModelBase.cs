using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Xml.Serialization;
using JaldeMex.ProcessExpert.Core.ObjectContracts;
using JaldeMex.ProcessExpert.CommonDragDropServices;
using JaldeMex.ProcessExpert.CommonResources.Resources;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.FoundationEssentials.Commands;
using JaldeMex.ProcessExpert.FoundationEssentials.DataContracts;
using JaldeMex.ProcessExpert.Project;
using JaldeMex.ProcessExpert.Project.Commands;
using JaldeMex.ProcessExpert.ProjectWorkArea.Interfaces;
using JaldeMex.ProcessExpert.ProjectWorkArea.Resources;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.Explorer.ViewModels;

namespace JaldeMex.ProcessExpert.ProjectWorkArea.Explorer
{
   /// <summary>
   /// ExplorerContainerViewModelBase class
   /// </summary>
   public abstract class ExplorerContainerViewModelBase : BaseContainerViewModel, IDragSource, IRefinable, ICommandExecution, IContextualHelpItem, IContextualHelpProvider
   {
      #region fields
      #endregion fields

      #region properties

      /// <summary>
      /// Project.
      /// </summary>
      protected Project.Project Project { get; private set; }

      /// <summary>
      /// Container refine view model.
      /// </summary>
      public WrapContainerViewModel ContainerRefineViewModel { get; protected set; }

      #endregion properties

      #region constructors

      /// <summary>
      /// Initializes a new instance of ExplorerContainerViewModelBase class.
      /// </summary>
      /// <param name="container">Container.</param>
      /// <param name="parent">Parent.</param>
      /// <param name="viewFrame">The viewframe.</param>
      protected ExplorerContainerViewModelBase(Container container, IViewModel parent, IViewFrame viewFrame)
         : base(parent, container, viewFrame)
      {
         // The cast yields null when the parent is not a ContainerExplorerViewModel;
         // InitializeWrap then passes that null on as the owner of the refinement view.
         this.ParentViewModel = parent as ContainerExplorerViewModel;
         // Every container is assumed to have a parent project, because the next line dereferences
         // it without a check.
         Project = container.ParentProject;
         // The project holds a reference back to this node through this handler until
         // CleanUpmanagedResources detaches it, so each node must be cleaned up or it stays alive
         // as long as the project.
         Project.PropertyChanged += OnProjectRenamed;
      }
      #endregion constructors

      #region IGeneratable members
      #region properties
      /// <summary>
      /// Set the internal sorting order. This is used to sort some resources like shapes, that will otherwise
      /// not get sorted with the normal sort status.
      /// </summary>
      public virtual int InternalOrder { get; set; }
      #endregion properties
      #endregion IGeneratable members

      #region ICommandExecution members
      #region properties

      /// <summary>
      /// Facets added under ProjectParameterFacets container.
      /// </summary>
      [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "This collection is binded with xaml.")]
      public IList<ProjectFacet> SelectedFacets { get; set; }

      #endregion properties
      #endregion ICommandExecution members

      #region IDragSource members

      #region methods

      /// <summary>
      /// Handles the drag from the drag source
      /// </summary>
      /// <param name="dragDropInformation">The drag drop info which includes the domain object and instance that was dragged and the original eventArgs.</param>
      /// <returns></returns>
      public IDataObject GetData(DragDropInformation dragDropInformation)
      {
         return null;
      }
      #endregion methods
      #endregion IDragSource members

      #region ICheckConsistency members

      /// <summary>
      /// Check inconsistency command invocation.
      /// </summary>
      /// <param name="innerCommand">Check Inconsistency command.</param>
      /// <returns>Check inconsistency result.</returns>
      public virtual Result CheckConsistency(UserCommand innerCommand)
      {
         // ActionName is set before Execute so that captions and summaries written while the
         // command runs name the check and not an earlier action.
         ActionName = ProjectTextResources.CheckInconsistency;
         return Execute(innerCommand);
      }
      #endregion ICheckConsistency members

      #region methods

      /// <summary>
      /// Initializes the wrapping child view and creates the WrapParameters.
      /// </summary>
      /// <param name="wrapParameters">WrapParameters.</param>
      /// <returns>Result.</returns>
      protected Result InitializeWrapParameters(WrapParameters wrapParameters)
      {
         Container container = (Container)Model;
         // The tab identifier is built with the invariant culture, e.g. "Pump1: Refine", so it
         // stays the same whatever the user's locale.
         string identifier = string.Format(CultureInfo.InvariantCulture, "{0}: {1}", Identifier, ProjectTextResources.Refine);
         string message = string.Format(CultureInfo.InvariantCulture, TextResources.SaveRefinementOf, container.Identifier);

         wrapParameters.EntityModel = CommonHelper.FindSystem(Frame);
         wrapParameters.Model = container;
         wrapParameters.Identifier = identifier;
         wrapParameters.Title = container.Identifier;
         wrapParameters.Description = ProjectTextResources.Refine;
         wrapParameters.IconResourceKey = IconResourceKey;
         // This internal frame name is a fixed string, so anything that looks the frame up by name
         // has to match it exactly.
         wrapParameters.FrameInternalName = "RefinmentWorkArea";
         wrapParameters.QuestionMessageSaveOnClose = message;
         wrapParameters.IsClosable = true;
         // The lock targets the container and names the refine purpose, so the frame holds the
         // model while the refinement area is open.
         wrapParameters.AcquireModelFrameLock = new AcquireRefinementFrameLock { Target = container, Purpose = ProjectTextResources.Refine };

         return new Result();
      }

      /// <summary>
      /// Initializes the refine child view.
      /// </summary>
      /// <param name="parameters">WrapParameters.</param>
      /// <returns>Result.</returns>
      public virtual Result InitializeWrap(WrapParameters parameters)
      {
         // The parameters must be filled in before Create is called, because Create takes them as
         // they stand. The result of InitializeWrapParameters is returned even though the view is
         // created regardless.
         Result result = InitializeWrapParameters(parameters);
         WrapContainerViewModel.Create<WrapContainerViewModel>(this.ParentViewModel, parameters);
         return result;
      }

      /// <summary>
      ///updates the title bar text of Refinement area,when raise a notificationupdateTitleBar 
      /// </summary>
      protected void UpdateTitleBarText()
      {
         // No refinement area is open yet, so there is no title to update;
         // ConstructDomainIdentifier also dereferences ContainerRefineViewModel.
         if (ContainerRefineViewModel == null)
         {
            return;
         }
         this.ContainerRefineViewModel.TitleBarText = ConstructDomainIdentifier();
      }

      /// <summary>
      /// Constructs a domain specific identifier that can be used as title bar text for the refinement area.
      /// </summary>
      /// <returns>a string in a domain specific syntax.</returns>
      protected virtual string ConstructDomainIdentifier()
      {
         // With the current UI culture this gives, for example, "Entity : Project 'P1.Tank2'
         // offline", combining the entity, the project name and this container's identifier.
         return string.Format(CultureInfo.CurrentUICulture, "{0} : {1} '{2}.{3}' {4}", ContainerRefineViewModel.EntityIdentifier, ProjectTextResources.Project, Project.Identifier, ((IIdentifiable)Model).Identifier, ProjectTextResources.RefineOfflineText);
      }
      /// <summary>
      /// handles project renamed event.
      /// </summary>
      /// <param name="sender">input param</param>
      /// <param name="e">input param</param>
      private void OnProjectRenamed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
      {
         // Only a change to the identifier property counts as a rename. The comparison ignores
         // case, and a null PropertyName, which signals that all properties changed, would throw
         // here.
         if (e.PropertyName.Equals(TextResources.SWIdentifier, StringComparison.OrdinalIgnoreCase))
         {
            UpdateTitleBarText();
         }
      }

      #endregion methods

      #region overrides
      /// <summary>
      /// Releases managed resources.
      /// </summary>
      protected override void CleanUpmanagedResources()
      {
         // Project is set once in the constructor, so this guard only matters if cleanup runs on a
         // node whose project was null.
         if (Project != null)
         {
            Project.PropertyChanged -= OnProjectRenamed;
         }
         base.CleanUpmanagedResources();
      }
      #endregion overrides

      #region IContextualHelpItem Members
      /// <summary>
      /// Gets the object to be matched with HelpContext.Item.
      /// </summary>
      /// <returns></returns>
      public object GetTarget()
      {
         return this;
      }

      #endregion

      #region IContextualHelpProvider Members

      /// <summary>
      /// Gets or sets the help context for the item
      /// </summary>
      /// <param name="item">The scoped object under which the item is activated</param>
      /// <param name="invokeContext">Invocation context. This includes the scoping context and context id.</param>
      /// <returns>
      /// if no help exists null is returned by the provider
      /// </returns>
      public virtual HelpContext GetHelpContext(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
      {
         return null;
      }

      /// <summary>
      /// verify if this instance can provide the help for the correct object and context
      /// </summary>
      /// <param name="item"></param>
      /// <param name="invokeContext"></param>
      /// <returns></returns>
      public bool CanHandle(ContextualHelpData item, ContextualHelpInvokeContext invokeContext)
      {
         // This matches any container node, not just this instance, so every subclass claims help
         // for every container item.
         return item.HelpItem is ExplorerContainerViewModelBase;
      }
      #endregion
   }
}
