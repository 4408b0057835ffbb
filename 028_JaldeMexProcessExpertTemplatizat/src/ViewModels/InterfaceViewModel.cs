/*
 * Sets the graph editor rules for an interface template: which bindings may be drawn between
 * ports, transforms and arguments, which sources may start a binding, which moves are allowed, and
 * whether an elementary is bound in direct mode. The decisions rely on the graph's binding state
 * and on the port side (A or B) compared with a transform's FromBtoA flag.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.GraphEditor;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;
using JaldeMex.ProcessExpert.Templatization;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization.Templates;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.Resources.Base;
using JaldeMex.ProcessExpert.Data;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework.GraphEditor.Design.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
   public class InterfaceViewModel : BaseTemplateViewModel
   {
      public InterfaceViewModel(Interface model, IViewFrame frame) : base(model, frame) { }

      /// <summary>
      /// A destination that is already bound, or whose direction is not Producer, is always
      /// rejected. Past that check, an undecided (null) result becomes true, so only the argument
      /// path can still return false. For example, a port-child source bound to a non-transform
      /// block leaves the result null and is therefore allowed.
      /// </summary>
      public override bool CanCreateBinding(GraphBindingCreationArgs args)
      {
         bool? result = null;
         if (((IBindableObject)args.Destination).HasBindings || ((IDirectionableViewModel)args.Destination).Direction != DirectionType.Producer)
         {
            result = false;
         }
         else
         {
            if (args.Source is GraphArgumentViewModel)
            {
               result = CanCreateBindingOfArgumentElement(args);

            }
            else
            {
               GraphTransformViewModel transformationVM = ((GraphMemberViewModel)args.Destination).GraphBlock as GraphTransformViewModel;
               if (transformationVM != null && CanConnectTransform(args, transformationVM))
               {
                  result = true;
               }
            }

            result = result.HasValue ? result : true;
         }
         

         return result.Value;
      }

      /// <summary>
      /// Returns true when the target block is a transform that CanConnectTransform accepts. It
      /// returns false only when the target is a port and the argument's transform is already bound
      /// toward the opposite side. All other cases return null, which the caller treats as allowed.
      /// </summary>
      private bool? CanCreateBindingOfArgumentElement(GraphBindingCreationArgs args)
      {
         bool? result = null;
         GraphTransformViewModel targetTransformation = ((GraphMemberViewModel)args.Destination).GraphBlock as GraphTransformViewModel;
         if (targetTransformation != null)
         {
            if (CanConnectTransform(args, targetTransformation))
            {
               result = true;
            }
         }
         else
         {
            GraphPortViewModel targetGraphPort = ((GraphMemberViewModel)args.Destination).GraphBlock as GraphPortViewModel;
            if(targetGraphPort != null)
            {                      
               // The source's block is cast straight to a transform, so an argument must sit on a
               // transform block.
               GraphTransformViewModel transformationOrigin = (GraphTransformViewModel)((GraphArgumentViewModel)args.Source).GraphBlock;
               if (CheckTransformBinding(transformationOrigin, targetGraphPort))
               {
                  result = false;
               }
            }
         }

          return result;
      }

      /// <summary>
      /// True when the transform already has bindings and its FromBtoA flag does not match the
      /// port's side: B→A with a B port, or A→B with an A port.
      /// </summary>
      private bool CheckTransformBinding(GraphTransformViewModel transformationOrigin, GraphPortViewModel graphPortViewModel)
      {
         return transformationOrigin.HasBindings() && ((transformationOrigin.FromBtoA && !graphPortViewModel.IsPortA) ||
                                            (!transformationOrigin.FromBtoA && graphPortViewModel.IsPortA));
      }

      /// <summary>
      /// Needs a port-child source and at least one bound member in the transform. The port side
      /// must then match the transform direction: an A-side source with FromBtoA, or a B-side
      /// source with A→B.
      /// </summary>
      private bool CanConnectTransform(GraphBindingCreationArgs args, GraphTransformViewModel graphTransformViewModel)
      {
         var members = graphTransformViewModel.CollectionAdapter.Collection.OfType<IBindableObject>().Where(m => m.HasBindings).Select(m => m.GetBindings());
         
         bool result = false;
         IPortChild portSource = args.Source as IPortChild;
         if (portSource != null && members.Any())
         {
            if ((portSource.IsPortA && graphTransformViewModel.FromBtoA) ||
               ((!portSource.IsPortA && !graphTransformViewModel.FromBtoA)))
            {
               result = true;
            }
         }

         return result;
      }

      /// <summary>
      /// An elementary can start a binding only when it is not a Producer and its owning port's
      /// cardinality is not exactly 1. Other sources are refused if they are Nested, and otherwise
      /// the base decides.
      /// </summary>
      public override bool CanCreateBindingFrom(GraphBindingCreationArgs args)
      {
         Elementary elem = args.Source.Model as Elementary;
         bool result = false;
         if (elem != null)
         {
            result = !(elem.Direction == DirectionType.Producer) && !(((Port)elem.Owner).Cardinality.Value == (uint)1);
         }
         else
         {
            result = !(args.Source.Model is Nested) && base.CanCreateBindingFrom(args);
         }

         return result;

      }

      /// <summary>
      /// Only reordering among siblings is allowed: both entities must be members of the same owner
      /// and of the same runtime type before the base check applies.
      /// </summary>
      public override bool CanMove(Entity source, Entity target, out string invalidMessage)
      {
         Member sourceMember = source as Member;
         Member targetMember = target as Member;

         bool canMove = false;
         if (sourceMember != null && targetMember != null &&
             sourceMember.Owner == targetMember.Owner && source.GetType() == target.GetType())
         {
            canMove = base.CanMove(source, target, out invalidMessage);
         }
         else
         {
            invalidMessage = Strings.DropNotPossible;
            canMove = false;
         }

         return canMove;
      }

      /// <summary>
      /// Direct mode needs exactly one binding, so zero or several always give false. With one
      /// binding, a Producer is direct when that binding's source is an Elementary, and a Consumer
      /// is direct when its destination is one.
      /// </summary>
      public bool IsDirectMode(Pin elementary)
      {
         GraphObject elemVM = this.Context.Graph.Factories.GetEntityViewModel(elementary);
         List<IGraphBinding> bindings = this.Context.Graph.Factories.GetBindings(elemVM).ToList();
         bool isDirect = false;
         if (bindings.Count != 1)
         {
            isDirect = false;
         }
         else
         {
            isDirect = (elementary.Direction == DirectionType.Producer &&
                  bindings.First().Source is Elementary) ||
                           (elementary.Direction == DirectionType.Consumer &&
                  bindings.First().Destination is Elementary);
         }


         return isDirect;
      }
   }
}
