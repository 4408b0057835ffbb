/*
 * Abstract base for exposed port members. It adds the model's direction, a binding-creation check
 * left to subclasses, and a test for a connection marker among the children.
 */
using System.Collections.Generic;
using System.Linq;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels.Contracts;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class GraphExposedPortMemberViewModel : GraphComplexViewModel, IConnected, IDirectionableViewModel, IGraphBindingSourceProvider
    {
        public abstract bool CanCreateBinding();

        public new Templatization.ExposedPortMember Model
        {
            get
            {
                return (Templatization.ExposedPortMember)base.Model;
            }
        }

        public DirectionType Direction
        {
            get
            {
                return Model.Direction;
            }
        }

        protected GraphExposedPortMemberViewModel(Templatization.ExposedPortMember model, IViewFrame frame, IList<object> args)
            : base(model, frame, args)
        {
        }

        public bool HasConnected()
        {
            // Looks only at direct children that are property view models. It matches the
            // identifier $IsConnected exactly and case-sensitively, and nested children are not
            // searched.
            return CollectionAdapter.Collection.OfType<GraphPropertyViewModel>().Any(item => item.Identifier.Equals("$IsConnected"));
        }
    }
}
