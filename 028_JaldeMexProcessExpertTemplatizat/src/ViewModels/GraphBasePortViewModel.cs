/*
 * Abstract view model for template ports. It exposes the BasePort's cardinality, interface, role
 * and rule read-only, plus a port name that depends on the role.
 */
using System.Globalization;
using JaldeMex.ProcessExpert.ClientEssentials.UIFramework;
using JaldeMex.ProcessExpert.Core.Enums;
using JaldeMex.ProcessExpert.Templatization;

namespace JaldeMex.ProcessExpert.TemplatizationWorkArea.ViewModels
{
    public abstract class GraphBasePortViewModel : GraphBlockViewModel, IRulableViewModel
    {
        public new BasePort Model
        {
            get
            {
                return (BasePort)base.Model;
            }
        }

        public Cardinality Cardinality
        {
            get
            {
                return Model.Cardinality;
            }
        }

        public Interface Interface
        {
            get
            {
                return Model.Interface;
            }
        }

        public string RoleIdentifier
        {
            get
            {
                // The Provider role uses the interface's PortA name; every other role uses PortB.
                return Model.Role == RoleType.Provider ? Model.Interface.PortA : Model.Interface.PortB;
            }
        }

        public RoleType Role
        {
            get
            {
                return Model.Role;
            }
        }

        /// <summary>
        /// Passes the model's Always rule through unchanged.
        /// </summary>
        public RuleType Always
        {
            get
            {
                return Model.Always;
            }
        }

        protected GraphBasePortViewModel(BasePort model, IViewFrame frame)
            : base(model, frame)
        {
        }

        protected override string GetIdentifierWithType()
        {
            // Formats with the current culture, so an identifier In with interface identifier Data
            // gives In (Data). Model.Interface must be set.
            return string.Format(CultureInfo.CurrentCulture, "{0} ({1})", Identifier, Model.Interface.Identifier);
        }
    }
}
