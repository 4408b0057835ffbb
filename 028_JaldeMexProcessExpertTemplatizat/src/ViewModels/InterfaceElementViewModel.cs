/*
 * Edits one elementary on a port of a base template and turns each property change into a command
 * on the editor context. Until an elementary exists, every edit to identifier, type, direction or
 * description goes through the Identifier setter, which issues CreateElementary with all the
 * values gathered so far. The CreateInvocation callback then finds the new elementary on the port
 * with the same role and marks the view model as created. After that, edits become property
 * updates or direction commands, and UpdateProperty re-reads the model by key.
 */
using System;
using System.Linq;
using System.Windows.Input;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Context;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Templatization.Commands;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Core.Enums;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
   public partial class InterfaceElementViewModel : ObservableViewModelBase, IContextualizedObjectWithValidation
   {
      /// <summary>
      /// Set when the model already had a non-empty identifier at construction; it chooses between
      /// the create path and the update path in every setter.
      /// </summary>
      private bool isExisting;
      /// <summary>
      /// Set only by CreateInvocation once the created elementary has been found; together with
      /// isExisting it stops the setters from issuing further create commands.
      /// </summary>
      private bool isElementaryCreated;
      /// <summary>
      /// Decides whether GetFlow derives the flow type from the A-side or the B-side rules.
      /// </summary>
      private bool isRoleA;
      /// <summary>
      /// The port role used to find the owning port again after a command succeeds.
      /// </summary>
      private RoleType portRole;
      /// <summary>
      /// Holds the type chosen before creation, because the Type getter reads the model while this
      /// field feeds CreateElementary.
      /// </summary>
      private CanonicalType type;
      private string identifier;
      private string description;
      /// <summary>
      /// Stored direction, which is the inverse of what the Direction property shows.
      /// </summary>
      private DirectionType direction;
      private bool setCellEditOnLoad;



      public Elementary Model { get; set; }

      public BaseTemplateEditorContext Context { get; set; }

      TemplatizationContext IContextualizedObject.Context => Context;

      public BaseTemplate BaseTemplate { get; set; }

      public bool IsModified { get; set; }

      /// <summary>
      /// The setter stores the value and clears earlier identifier validation errors. It then
      /// either creates the elementary with the current type, flow, identifier and description, or
      /// updates the existing member's identifier.
      /// </summary>
      public string Identifier
      {
         get { return identifier; }
         set
         {
            this.identifier = value;
            this.RemoveValidationErrors("Identifier");
            if (!IsExisting && !isElementaryCreated)
            {
               var flow = GetFlow();
               Context.Execute(new CreateElementary
               {
                  Aggregate = BaseTemplate,
                  Type = this.type,
                  Identifier = this.identifier,
                  Flow = flow,
                  Description = this.description,
               }, CreateInvocation, TemplatizationContext.GetCommandHandler(this, false, "Identifier"));
            }
            else
            {
               Context.UpdateMemberProperty(Model.Owner, Model, "Identifier",
               value, BaseTemplate, UpdateProperty, TemplatizationContext.GetCommandHandler(this, false, "Identifier"));
               IsModified = true;
            }
         }
      }

      /// <summary>
      /// The getter always reads the model, so a type set before creation appears only after
      /// CreateInvocation replaces the model.
      /// </summary>
      public CanonicalType Type
      {
         get { return Model.Type; }
         set
         {
            this.type = value;
            // Before creation, reassigning Identifier re-issues the create command so it carries
            // the new type.
            if (!IsExisting && !isElementaryCreated) { Identifier = this.identifier; }
            else if (value != Model.Type)
            {
               Context.UpdateMemberProperty(Model.Owner, Model, "Type",
                  value, BaseTemplate, UpdateProperty, TemplatizationContext.GetCommandHandler(this, false, "Type"));
               IsModified = true;
            }
         }
      }

      public InspectorInterfacePinDirection Direction
      {
         get
         {
            return this.GetCurrentDirection();
         }
         set
         {
            if (value != GetCurrentDirection())
            {
               // The stored value is the inverse of the displayed one: choosing Producer stores
               // DirectionType.Consumer, in line with GetCurrentDirection.
               this.direction = value == InspectorInterfacePinDirection.Producer ? DirectionType.Consumer : DirectionType.Producer;
               if (!IsExisting && !isElementaryCreated) { Identifier = this.identifier; }
               else
               {
                  // Model.Owner is cast to Port, so the existing path needs the elementary to
                  // belong to a port.
                  this.Context.Execute(new UpdatePortElementaryDirection
                  {
                     Aggregate = BaseTemplate,
                     NewDirection = this.direction,
                     Port = (Port)Model.Owner,
                     Target = Model,
                  });
                  var ownerBlockVM = Context.Editor.Graph.Factories.GetEntityViewModel(Model.Owner);
                  var elementaryVM = Context.Editor.Graph.Factories.GetEntityViewModel(Model);
                  // The graph binding is reversed only when both the owner block and the
                  // elementary already have view models in the graph.
                  if (ownerBlockVM != null && elementaryVM != null)
                  {
                     //Inverted Direction Binding Update
                     Context.Editor.Graph.Binder.ReversePortDirection(ownerBlockVM, elementaryVM);
                  }
               }
               IsModified = true;
            }
         }
      }

      public InspectorInterfacePinMode Mode
      {
         get
         {
            return this.GetCurrentMode();
         }
         set
         {
            // Every value other than Direct asks for the non-direct mode; the getter reads
            // GetCurrentMode rather than the model.
            var mode = value == InspectorInterfacePinMode.Direct;
            this.Context.Execute(new UpdatePortElementaryMode
            {
               Aggregate = BaseTemplate,
               ToDirectMode = mode,
               Port = (Port)Model.Owner,
               Target = Model,
            });
            IsModified = true;
         }
      }

      public string Description
      {
         get { return description; }
         set
         {
            description = value;
            // Before creation this re-runs the create path; afterwards an update is sent only if
            // the text differs from the model.
            if (!IsExisting && !isElementaryCreated) { Identifier = this.identifier; }
            else if (value != Model.Description)
            {
               Context.UpdateMemberProperty(Model.Owner, Model, "Description",
                  value, BaseTemplate, UpdateProperty, TemplatizationContext.GetCommandHandler(this, false, "Description"));
               IsModified = true;
            }
         }
      }

      public bool IsExisting
      {
         get
         {
            return isExisting;
         }
         set
         {
            isExisting = value;
            RaiseViewModelPropertyChanged("IsExisting");
         }
      }

      [RaisePropertyChanged]
      public bool SetCellEditOnLoad
      {
         get
         {
            return setCellEditOnLoad;
         }
         set
         {
            if (setCellEditOnLoad != value)
            {
               setCellEditOnLoad = value;
               RaiseViewModelPropertyChanged("SetCellEditOnLoad");
            }
         }
      }

      /// <summary>
      /// When the model has no identifier, the view model counts as new and modified, and the
      /// constructor issues a create command at once through the Identifier setter.
      /// </summary>
      public InterfaceElementViewModel(Elementary model, BaseTemplate baseTemplate,
         RoleType roleType, BaseTemplateEditorContext context)
      {
         Model = model;
         this.identifier = model.Identifier;
         this.description = Model.Description;
         BaseTemplate = baseTemplate;
         Context = context;
         this.portRole = roleType;
         isRoleA = roleType == RoleType.A;
         direction = Model.Direction;
         IsExisting = !String.IsNullOrEmpty(model.Identifier);
         IsModified = String.IsNullOrEmpty(model.Identifier);
         if (!IsExisting) { Identifier = this.identifier; }
      }

      #region Flow Type Utils

      /// <summary>
      /// With a model present, a stored Producer shows as Consumer and any other stored direction
      /// shows as Producer. Without a model, Consumer is shown.
      /// </summary>
      private InspectorInterfacePinDirection GetCurrentDirection()
      {
         //port with direction = 0 refers to a produced message
         if (Model != null)
         {
            //existing instance
            return this.direction != DirectionType.Producer ?
               InspectorInterfacePinDirection.Producer : InspectorInterfacePinDirection.Consumer;
         }
         else return InspectorInterfacePinDirection.Consumer;
      }

      private InspectorInterfacePinMode GetCurrentMode()
      {
         return InspectorInterfacePinMode.Direct;
      }

      /// <summary>
      /// Role A uses GetFlowFromA and any other role uses GetFlowFromB. Both combine the displayed
      /// direction with the displayed mode.
      /// </summary>
      private FlowType GetFlow()
      {
         if (!this.isRoleA) return GetFlowFromB();
         return this.GetFlowFromA();
      }

      /// <summary>
      /// For example, a role A pin shown as Producer in Direct mode gives ConsumerDirectFromA,
      /// because the displayed direction is the inverse of the stored one.
      /// </summary>
      private FlowType GetFlowFromA()
      {
         if (this.Direction == InspectorInterfacePinDirection.Producer)
         {
            if (this.Mode == InspectorInterfacePinMode.Direct) return FlowType.ConsumerDirectFromA;
            else return FlowType.ConsumerPatternFromA;
         }
         else
         {
            if (this.Mode == InspectorInterfacePinMode.Direct) return FlowType.ProducerDirectFromA;
            return FlowType.ProducerPatternFromA;
         }
      }

      private FlowType GetFlowFromB()
      {
         if (this.Direction == InspectorInterfacePinDirection.Producer)
         {
            if (this.Mode == InspectorInterfacePinMode.Direct) return FlowType.ProducerDirectFromA;
            else return FlowType.ConsumerPatternFromB;
         }
         else
         {
            if (this.Mode == InspectorInterfacePinMode.Direct) return FlowType.ConsumerDirectFromA;
            return FlowType.ProducerPatternFromB;
         }
      }
      #endregion Flow Type Utils

      #region Command Utils

      /// <summary>
      /// Handles the result of CreateElementary; failed results leave the view model unchanged, so
      /// the next edit tries the create again.
      /// </summary>
      void CreateInvocation(CommandInvocation invocation, params object[] e)
      {
         if (invocation.Result.IsSuccess)
         {
            Elementary elem = null;
            // Looks up the new elementary by identifier in the port of the same role; if it is not
            // found, the view model stays uncreated.
            var port = BaseTemplate.Elements.OfType<Port>().FirstOrDefault(x => x.Role == portRole);
            if (port != null)
            {
               elem = port.Members.OfType<Elementary>().FirstOrDefault(x => x.Identifier == this.identifier);
            }
            if (elem == null) return;

            this.Model = elem;
            isElementaryCreated = true;

            // Raised so the bindings read the values of the newly found model.
            this.RaiseViewModelPropertyChanged("Identifier");
            this.RaiseViewModelPropertyChanged("Type");
            this.RaiseViewModelPropertyChanged("Description");
         }
      }

      /// <summary>
      /// After a successful update, re-reads the elementary by key from the port with the same
      /// role, so the view model holds the current member instance.
      /// </summary>
      void UpdateProperty(CommandInvocation invocation, params object[] e)
      {
         if (invocation.Result.IsSuccess)
         {
            var port = BaseTemplate.Elements.OfType<Port>().Where(x => x.Role == portRole).FirstOrDefault();
            this.Model = port.Members.OfType<Elementary>().FirstOrDefault(x => x.Key == this.Model.Key);

            this.RaiseViewModelPropertyChanged("Identifier");
            this.RaiseViewModelPropertyChanged("Type");
            this.RaiseViewModelPropertyChanged("Description");
         }
      }



      #endregion Command Utils

      /// <summary>
      /// Forwards a command result for a property to the base validation, so it can attach or
      /// report errors under that property's name.
      /// </summary>
      public void Validate(FoundationEssentials.DataContracts.Result commandResult, string propertyName)
      {
         ValidateObject(commandResult, propertyName);
      }

      /// <summary>
      /// Clears the validation errors recorded for the given property.
      /// </summary>
      public void Purge(string propertyName)
      {
         RemoveValidationErrors(propertyName);
      }
   }
}
